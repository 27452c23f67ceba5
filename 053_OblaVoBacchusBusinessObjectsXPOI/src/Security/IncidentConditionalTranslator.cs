/*
 * Turns a security state definition's match conditions into an XPO filter on an incident's source
 * type and raised-against department. GetCriteria checks three conditions in turn, a source type
 * id, the current user's department and a fixed record department, and joins every one that
 * applies with Or, using the ids the lookup helper's matching item returns from GetIds. The
 * private properties read those conditions from the base by their condition field names.
 */
using System.Linq;

using DevExpress.Data.Filtering;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Xpo.Common;
using Garnoro.BusinessObjects.XPO.Security;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    public sealed class IncidentConditionalTranslator : XpoConditionalTranslatorBase<IIncidentConditionalLookup>
    {
        public IncidentConditionalTranslator(string stateDefinition, IIncidentConditionalLookup conditionalLookupHelper)
            : base(stateDefinition, conditionalLookupHelper)
        {
        }

        protected override CriteriaOperator GetCriteria()
        {
            // Or group: a record passes if it satisfies any single operand added below.
            var criteriaOperator = new GroupOperator(GroupOperatorType.Or);

            if (MatchSourceTypeID.HasValue)
            {
                var sourceType = LookupHelper.IncidentSourceType.FirstOrDefault(t => t.ID == MatchSourceTypeID.Value);
                // A source type id missing from the lookup adds no operand, so that condition
                // drops out.
                if (sourceType != null) criteriaOperator.Operands.Add(new InOperator("IncidentSourceType.ID", sourceType.GetIds()));
            }

            if (MatchUserDepartment)
            {
                var department = LookupHelper.Departments.FirstOrDefault(d => d.ID == IdentityUtils.GetCurrentUserDepartmentID());
                // When the user's department is not in the lookup, NothingMatches is added
                // instead, so this branch still contributes an operand.
                if (department != null) criteriaOperator.Operands.Add(new InOperator("RaisedAgainstDepartment.ID", department.GetIds()));
                else criteriaOperator.Operands.Add(NothingMatches);
            }

            if (MatchRecordDepartmentID.HasValue)
            {
                var department = LookupHelper.Departments.FirstOrDefault(d => d.ID == MatchRecordDepartmentID.Value);
                if (department != null) criteriaOperator.Operands.Add(new InOperator("RaisedAgainstDepartment.ID", department.GetIds()));
            }

            // With no operands, null is returned rather than an empty Or group.
            return criteriaOperator.Operands.Count > 0 ? criteriaOperator : null;
        }

        private int? MatchSourceTypeID
        {
            get { return GetMatchConditionID(SourceTypeField); }
        }

        private bool MatchUserDepartment
        {
            get
            {
                // The same field name also feeds MatchRecordDepartmentID, so one definition can
                // add both department operands.
                return StateDefinition.MatchConditions.Any(c => c.PropertyName.Equals(RaisedAgainstDepartment) && c.MatchDepartmentID);
            }
        }

        private int? MatchRecordDepartmentID
        {
            get { return GetMatchConditionID(RaisedAgainstDepartment); }
        }

        /// <summary>
        /// Field names as they appear in the state definition's conditions, not the object paths
        /// used inside the criteria.
        /// </summary>
        private const string SourceTypeField = "IncidentSourceTypeID";
        private const string RaisedAgainstDepartment = "RaisedAgainstDepartmentID";
    }
}
