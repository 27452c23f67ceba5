/*
 * Exposes audits over the service: creating one, fetching one by ID, searching by query for full
 * records or only IDs, and building a link to an audit. Each operation validates its mandatory
 * parameters, opens a ServiceSession from the token, and runs under a named performance counter.
 * Single-audit operations load the business object first and treat an ID of -1 as not found. Only
 * after that do they verify the view permission against that audit's security info. Both searches
 * share GetAuditList, which translates the query contract into criteria using a fresh
 * ReferenceListItemResolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;

using CSLA;
using CSLA.BrokenRules;

using OblaVo.Bacchus.BusinessObjects.Audits;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;

using IxteLin.Contracts.Service;
using IxteLin.Core;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(Namespace = "http://webservices.example/IxteLin/v1.2/", IncludeExceptionDetailInFaults = true)]
    [ErrorHandlerBehavior()]
    public class Audit : ServiceBase, IAudit
    {
        #region RaiseNewAudit

        /// <summary>
        /// Builds a new Audit business object, checks create permission against it, copies the
        /// contract in, and saves. A failed save is not thrown to the caller. Instead, the
        /// exception message becomes a single Error broken rule on an otherwise empty Audit
        /// contract.
        /// </summary>
        public Contracts.Data.Audit CreateNewAudit(string token, Contracts.Data.Audit newAudit)
        {
            using (new PerformanceCounterHelper("Audit.RaiseNewAudit", 10))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token, newAudit }, new List<string> { "token", "newAudit" });

                // Manage Service Session.
                using (ServiceSession session = new ServiceSession(token))
                {
                    OblaVo.Bacchus.BusinessObjects.Audits.Audit item = OblaVo.Bacchus.BusinessObjects.Audits.Audit.NewAudit();
                    // Permission is checked before any contract data is copied. A refusal here
                    // happens outside the try block, so it is not turned into a broken rule.
                    session.VerifyPermission(SecurableCommandID.Audit_Create, item.ExtendedSecurityInfo);

                    AuditTranslator.UpdateObjectFromContract(ref item, newAudit);

                    OblaVo.Bacchus.BusinessObjects.Audits.Audit saved = null;
                    List<Contracts.Data.BrokenRule> brokenRules = new List<Contracts.Data.BrokenRule>();

                    try
                    {
                        // The direct cast sits inside the try, so a Save result of another type is
                        // also reported as a broken rule rather than thrown.
                        saved = (OblaVo.Bacchus.BusinessObjects.Audits.Audit) item.Save();
                    }
                    catch (Exception ex)
                    {
                        brokenRules.Add(new Contracts.Data.BrokenRule { Description = ex.Message, Severity = Contracts.Data.BrokenRuleSeverity.Error });
                    }

                    // On success the contract is built from the saved object.
                    // BrokenRulesCollection is set only when the save failed.
                    Contracts.Data.Audit returnAudit = saved != null ? AuditTranslator.ObjectToContract(saved) : new Contracts.Data.Audit();
                    if (brokenRules.Count > 0)
                        returnAudit.BrokenRulesCollection = brokenRules.ToArray();

                    return returnAudit;
                }
            }
        }

        #endregion

        #region GetAudit

        public Contracts.Data.Audit GetAudit(string token, int auditID)
        {
            using (new PerformanceCounterHelper("Audit.GetAudit", 8))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token, auditID }, new List<string> { "token", "auditID" });

                // Manage Service Session.
                using (ServiceSession session = new ServiceSession(token))
                {
                    OblaVo.Bacchus.BusinessObjects.Audits.Audit retrievedItem = OblaVo.Bacchus.BusinessObjects.Audits.Audit.GetAudit(auditID);

                    // An ID of -1 on the loaded object is treated as no match and reported with
                    // the NotFound fault code. This happens before the view permission is checked.
                    if (retrievedItem.ID == -1)
                        Global.Throw(string.Format("Audit '{0}' could not be found", auditID), Contracts.Fault.ServiceFaultCode.NotFound);

                    session.VerifyPermission(SecurableCommandID.Audit_View, retrievedItem.ExtendedSecurityInfo);

                    return AuditTranslator.ObjectToContract(retrievedItem);
                }
            }
        }

        #endregion

        #region GetAudits

        public Contracts.Data.Audit[] GetAudits(string token, Contracts.Data.AuditQuery query)
        {
            // Validate that mandatory parameters are not null
            ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

            // The weight starts at 7 and adds one per optional criterion set, up to 15. StatusIDs
            // counts only when it is non-null and non-empty, so an empty array adds nothing. With
            // only AuditorName and StatusIDs = [3] set, the weight is 9.
            int counterCriteriaUsed = 7;
            if (null != query.AuditorName) counterCriteriaUsed++;
            if (null != query.CalendarCategoryID) counterCriteriaUsed++;
            if (null != query.Keywords) counterCriteriaUsed++;
            if (null != query.ScheduledDate) counterCriteriaUsed++;
            if (null != query.StatusID) counterCriteriaUsed++;
            if (null != query.StatusIDs && query.StatusIDs.Any()) counterCriteriaUsed++;
            if (null != query.ScopeItemType) counterCriteriaUsed++;
            if (null != query.ScopeItemID) counterCriteriaUsed++;
            // Capture nubmer of criteria used for usage counter.
            using (new PerformanceCounterHelper("Audit.GetAudits", counterCriteriaUsed))
            {
                // Manage Service Session.
                using (new ServiceSession(token))
                {
                    // A new resolver is made per call and is used only to translate the query.
                    ReferenceListItemResolver resolver = new ReferenceListItemResolver();

                    AuditsList auditsList = GetAuditList(query, resolver);

                    List<Contracts.Data.Audit> returnList = new List<Contracts.Data.Audit> { };
                    foreach (OblaVo.Bacchus.BusinessObjects.Audits.Audit obj in auditsList)
                        returnList.Add(AuditTranslator.ObjectToContract(obj));

                    return returnList.ToArray();
                }
            }
        }

        /// <summary>
        /// Runs the same search as GetAudits but returns only the audit IDs, in the order the list
        /// yields them.
        /// </summary>
        public int[] GetAuditIDs(string token, Contracts.Data.AuditQuery query)
        {
            // Validate that mandatory parameters are not null
            ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

            // Uses the same tally as GetAudits but starts at 6, so the maximum with every
            // criterion set is 14.
            int counterCriteriaUsed = 6;
            if (null != query.AuditorName) counterCriteriaUsed++;
            if (null != query.CalendarCategoryID) counterCriteriaUsed++;
            if (null != query.Keywords) counterCriteriaUsed++;
            if (null != query.ScheduledDate) counterCriteriaUsed++;
            if (null != query.StatusID) counterCriteriaUsed++;
            if (null != query.StatusIDs && query.StatusIDs.Any()) counterCriteriaUsed++;
            if (null != query.ScopeItemType) counterCriteriaUsed++;
            if (null != query.ScopeItemID) counterCriteriaUsed++;

            // Capture nubmer of criteria used for usage counter.
            using (new PerformanceCounterHelper("Audit.GetAuditIDs", counterCriteriaUsed))
            {
                // Manage Service Session.
                using (new ServiceSession(token))
                {
                    ReferenceListItemResolver resolver = new ReferenceListItemResolver();

                    AuditsList auditsList = GetAuditList(query, resolver);

                    List<int> auditsIDList = new List<int> { };
                    foreach (OblaVo.Bacchus.BusinessObjects.Audits.Audit obj in auditsList)
                        auditsIDList.Add(obj.ID);


                    return auditsIDList.ToArray();
                }
            }
        }

        #endregion

        #region GetAuditUrlById
        /// <summary>
        /// Loads the audit only to confirm it exists and that the caller may view it. The link
        /// itself is generated from the requested auditId.
        /// </summary>
        public string GetAuditUrlById(string token, int auditId)
        {
            // Recorded under the counter name Audit.GetAuditGotoLink, not the method's own name.
            using (new PerformanceCounterHelper("Audit.GetAuditGotoLink", 8))
            {
                // Validate that mandatory parameters are not null
                ParameterValidation.ValidateParams(new List<object> { token, auditId }, new List<string> { "token", "auditId" });

                // Manage Service Session.
                using (ServiceSession session = new ServiceSession(token))
                {
                    OblaVo.Bacchus.BusinessObjects.Audits.Audit retrievedItem = OblaVo.Bacchus.BusinessObjects.Audits.Audit.GetAudit(auditId);

                    if (retrievedItem.ID == -1)
                        Global.Throw(string.Format("Audit {0} could not be found", auditId), Contracts.Fault.ServiceFaultCode.NotFound);

                    session.VerifyPermission(SecurableCommandID.Audit_View, retrievedItem?.ExtendedSecurityInfo);

                    return GotoLinkGenerator.GenerateGotoAuditLink(auditId);
                }
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Shared by GetAudits and GetAuditIDs. It translates the query contract to criteria and
        /// loads the list in one step, letting exceptions pass through.
        /// </summary>
        private static AuditsList GetAuditList(Contracts.Data.AuditQuery query, ReferenceListItemResolver resolver)
        {
            AuditsList auditsList = AuditsList.GetAuditsList(AuditQueryTranslator.ContractToObject(query, resolver));

            return auditsList;
        }

        #endregion
    }
}
