/*
 * Applies the same three match rules as the incident translator, but the filter runs on stage
 * actions, so every property path walks IncidentStage.Incident to reach the parent incident's
 * source type and raised-against department. Matched operands are combined with Or, a missing user
 * department yields NothingMatches, and an empty result becomes null.
 */
using System.Linq;

using DevExpress.Data.Filtering;

using Garnoro.BusinessObjects.XPO.Security;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Xpo.Common;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    public sealed class IncidentStageActionConditionalTranslator : XpoConditionalTranslatorBase<IIncidentConditionalLookup>
    {
        public IncidentStageActionConditionalTranslator(string stateDefinition, IIncidentConditionalLookup conditionalLookupHelper)
            : base(stateDefinition, conditionalLookupHelper)
        {
        }

        protected override CriteriaOperator GetCriteria()
        {
            // Any one added operand is enough for an action to match.
            var criteriaOperator = new GroupOperator(GroupOperatorType.Or);

            if (MatchSourceTypeID.HasValue)
            {
                var sourceType = LookupHelper.IncidentSourceType.FirstOrDefault(t => t.ID == MatchSourceTypeID.Value);
                // The path goes action, stage, incident; changing navigation on
                // IncidentStageAction means changing these strings too.
                if (sourceType != null) criteriaOperator.Operands.Add(new InOperator("IncidentStage.Incident.IncidentSourceType.ID", sourceType.GetIds()));
            }

            if (MatchUserDepartment)
            {
                var department = LookupHelper.Departments.FirstOrDefault(d => d.ID == IdentityUtils.GetCurrentUserDepartmentID());
                // A user whose department is absent from the lookup gets NothingMatches rather
                // than no operand.
                if (department != null) criteriaOperator.Operands.Add(new InOperator("IncidentStage.Incident.RaisedAgainstDepartment.ID", department.GetIds()));
                else criteriaOperator.Operands.Add(NothingMatches);
            }

            if (MatchRecordDepartmentID.HasValue)
            {
                var department = LookupHelper.Departments.FirstOrDefault(d => d.ID == MatchRecordDepartmentID.Value);
                // Like the source type branch, an unknown record department id adds nothing.
                if (department != null) criteriaOperator.Operands.Add(new InOperator("IncidentStage.Incident.RaisedAgainstDepartment.ID", department.GetIds()));
            }

            // Returns null instead of a group with zero operands.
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
                // Matches when any condition on RaisedAgainstDepartmentID has MatchDepartmentID
                // set, whatever id it also carries.
                return StateDefinition.MatchConditions.Any(c => c.PropertyName.Equals(RaisedAgainstDepartment) && c.MatchDepartmentID);
            }
        }

        private int? MatchRecordDepartmentID
        {
            get { return GetMatchConditionID(RaisedAgainstDepartment); }
        }

        /// <summary>
        /// Condition field names, distinct from the dotted object paths above.
        /// </summary>
        private const string SourceTypeField = "IncidentSourceTypeID";
        private const string RaisedAgainstDepartment = "RaisedAgainstDepartmentID";
    }
}
