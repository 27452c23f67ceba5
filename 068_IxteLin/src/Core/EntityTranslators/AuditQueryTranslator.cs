/*
 * Turns an AuditQuery contract into a filter tree of conditions over Audit fields. Each field that
 * is set adds one part to the top-level Conjunction. The keyword and status-list alternatives are
 * grouped inside nested Disjunctions, and the scope pair is grouped inside a nested Conjunction.
 * An auditor name is resolved to a person ID through the ReferenceListItemResolver before use, and
 * date matching is built by DateConditionBuilder. A query with no fields set gives a Conjunction
 * with no parts.
 */
namespace IxteLin.Core.EntityTranslators
{
    using System;
    using System.Linq;
    using OblaVo.Filters.Conditions;
    using IxteLin.Core.Utils;
    using IxteLin.Core.Utils.ManagedLists;
    using IxteLin.Contracts.Data;
    using IxteLin.Contracts.Fault;

    public class AuditQueryTranslator
    {
        public static Conjunction ContractToObject(AuditQuery query, ReferenceListItemResolver resolver)
        {
            Conjunction crit = new Conjunction();

            // A null or empty Keywords adds nothing. Otherwise the same text is tested with
            // Contains against the number, the title and the overview.
            if (!string.IsNullOrEmpty(query.Keywords)) {
                Disjunction keywordPart = new Disjunction();

                keywordPart.Add(new SimpleCondition("Audit.Number", Operator.Contains, query.Keywords));
                keywordPart.Add(new SimpleCondition("Audit.Title", Operator.Contains, query.Keywords));
                keywordPart.Add(new SimpleCondition("Audit.Overview", Operator.Contains, query.Keywords));
   
                crit.Add(keywordPart);
            }

            if (query.CalendarCategoryID.HasValue)
            {
                crit.Add(new SimpleCondition("Audit.AuditCategoryID", Operator.Equal, query.CalendarCategoryID));
            }

            // StatusID and StatusIDs are independent of each other. StatusID 3 together with
            // StatusIDs {1,2} adds an equal-to-3 condition next to the 1-or-2 group.
            if (query.StatusID.HasValue)
            {
                crit.Add(new SimpleCondition("Audit.StatusID", Operator.Equal, query.StatusID.Value));
            }

            // A null or empty StatusIDs adds nothing, so the tree never holds an empty status
            // Disjunction.
            if (query.StatusIDs != null && query.StatusIDs.Any())
            {
                Disjunction statusPart = new Disjunction();
                foreach(var id in query.StatusIDs)
                {
                    statusPart.Add(new SimpleCondition("Audit.StatusID", Operator.Equal, id));
                }
                crit.Add(statusPart);
            }


            if (!string.IsNullOrEmpty(query.AuditorName))
            {
                // The name is looked up in the PersonsCorrectiveAction managed list. A result of
                // -1 is treated as no match and reported through Global.Throw with EntityNotFound.
                int auditorID = resolver.GetID(ManagedListType.PersonsCorrectiveAction, query.AuditorName);
                if (auditorID == -1)
                {
                    Global.Throw(string.Format("The person '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.AuditorName), ServiceFaultCode.EntityNotFound);
                }

                crit.Add(new SimpleCondition("Audit.Auditor.PersonID", Operator.Equal, auditorID));
            }

            if (query.ScheduledDate != null)
            {
                crit.Add(DateConditionBuilder.BuildDateCondition(query.ScheduledDate, "Audit.ScheduledStartDate"));
            }

            // Scope filtering needs both ScopeItemType and ScopeItemID; if only one of them is
            // given, no scope condition is added.
            if (query.ScopeItemType != null && query.ScopeItemID != null)
            {
                Conjunction ScopeConjunction = new Conjunction();
                ScopeConjunction.Add(new SimpleCondition("Audit.AuditScopeItem.ItemID", Operator.Equal, query.ScopeItemID.Value));
                ScopeConjunction.Add(new SimpleCondition("Audit.AuditScopeItem.Type", Operator.Equal, query.ScopeItemType.Value));

                crit.Add(ScopeConjunction);
            }

            return crit;
        }
    }

}
