/*
 * Builds default parameter values from an audit into a dictionary the caller supplies: the audit
 * ID, title and number, today's date, the lead auditor, an incident source taken from the audit
 * category, and the audit's primary scope item. PrepareDefaultDataParams runs the helpers in a
 * fixed order. Several helpers skip keys the caller already set, so pre-seeded values win.
 * AddStandards separately adds standard IDs for one checklist question.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using OblaVo.Bacchus.Security.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Summary description for AuditIncidentUtils.
    /// </summary>
    public class AuditIncidentUtils
    {
        #region params methods
        /// <summary>
        /// The unguarded helpers use IDictionary.Add, which throws ArgumentException on an existing
        /// key. A dictionary that already holds, say, AuditID or RaisedDate fails here.
        /// </summary>
        public static void PrepareDefaultDataParams(Audit audit, ListDictionary dataParams)
        {
            AddAuditDetails(audit, dataParams);
            AddRaisedDate(dataParams);
            AddLeadAuditor(audit, dataParams);
            AddIncidentSourceCalculatedFromAuditCategory(audit, dataParams);
            AddSecurableCommands(dataParams);          
            AddPrimaryScopeItem(audit, dataParams);
        }

        private static void AddRaisedDate(IDictionary dataParams)
        {
            // Only the date part of the local current time is kept, so the time of day is
            // midnight.
            dataParams.Add("RaisedDate", DateTime.Now.Date);
        }

        private static void AddIncidentSourceCalculatedFromAuditCategory(Audit audit, IDictionary dataParams)
        {
            // An IncidentSource or IncidentSourceTypeID supplied by the caller takes precedence
            // over the audit category description.
            if (!dataParams.Contains("IncidentSource") &&
                !dataParams.Contains("IncidentSourceTypeID"))
            {
                dataParams.Add("IncidentSource", audit.AuditCategoryDescription);  
            }
        }

        private static void AddSecurableCommands(IDictionary dataParams)
        {
        }

        private static void AddLeadAuditor(Audit audit, IDictionary dataParams)
        {
            if (dataParams == null) throw new ArgumentNullException("dataParams");

            // A RaisingPersonID supplied by the caller is kept, and a lead auditor ID below zero
            // adds nothing.
            if (!dataParams.Contains("RaisingPersonID") &&
                audit.LeadAuditorPersonID > -1)
            {
                dataParams.Add("RaisingPersonID", audit.LeadAuditorPersonID);
            }
        }

        private static void AddAuditDetails(Audit audit, IDictionary dataParams)
        {
            dataParams.Add("AuditID", audit.ID);
            dataParams.Add("AuditDescription", audit.Title);
            dataParams.Add("AuditNumber", audit.Number);
        }

        private static void AddPrimaryScopeItem(Audit audit, IDictionary dataParams)
        {
            // A MainScopeID of -1 adds nothing, and so does a MainScopeType that has no case
            // below.
            if (audit.MainScopeID != -1)
            {
                switch (audit.MainScopeType)
                {
                    case ScopeItemType.AreaOfStandard:
                        // Only this case defers to the caller. It is skipped when either key
                        // exists, for example after AddStandards has put AreaOfStandardID into the
                        // same dictionary.
                        if (!dataParams.Contains("AreaOfStandardPrimaryScopeItem") &&
                            !dataParams.Contains("AreaOfStandardID"))
                            dataParams.Add("AreaOfStandardPrimaryScopeItem", audit.MainScopeID);
                        break;
                    case ScopeItemType.Department:
                        dataParams.Add("DepartmentPrimaryScopeItem", audit.MainScopeID);
                        break;
                    case ScopeItemType.Process:
                        dataParams.Add("ProcessPrimaryScopeItem", audit.MainScopeID); 
                        break;
                    case ScopeItemType.ProductService:
                        dataParams.Add("ProductServicePrimaryScopeItem", audit.MainScopeID);
                        break;                   
                    // Supplier and document scopes also add the scope item text under a second key
                    // next to the ID.
                    case ScopeItemType.Supplier:
                        dataParams.Add("SupplierPrimaryScopeItem", audit.MainScopeID);
                        dataParams.Add("RaisedAgainstSupplierPath", audit.MainScopeItem);
                        break;
                    case ScopeItemType.Document:
                        dataParams.Add("DocumentPrimaryScopeItem", audit.MainScopeID);
                        dataParams.Add("RaisedAgainstRevisionTitle", audit.MainScopeItem);
                        break;
                  
                }
            }
        }
        #endregion

        public static void AddStandards(AuditChecklistQuestion question, ListDictionary dataParams)
        {
            // A null question, or one with an ID of zero or below, adds nothing.
            if (question == null || question.ID <= 0)
                return;

            List<QuestionAreaOfStandard> questionStandards = question.AreaOfStandardsCollection.Cast<QuestionAreaOfStandard>().ToList();
            int n = questionStandards.Count();
            // One standard goes under AreaOfStandardID as a single int. Two or more go under
            // RelatedStandards as a List<int>, so IDs 4 and 9 give [4, 9]. No standards add no
            // key.
            if (n == 1)
            {
                dataParams.Add("AreaOfStandardID", questionStandards.First().ID);
            }
            else if (n > 1)
            {
                List<int> relatedStandardIds = new List<int>();
                relatedStandardIds.AddRange(questionStandards.Select(s => s.ID));
                dataParams.Add("RelatedStandards", relatedStandardIds);
            }
        }
    }
}
