/*
 * Turns a conditional state definition into an XPO criteria operator for records reached through
 * an Incident property, which is why the property paths start with "Incident.". Each active match
 * condition, whether source type, current user's department or a fixed record department, adds an
 * InOperator and is ANDed with the others. Lookup data comes from the IIncidentConditionalLookup
 * helper. When no condition adds an operand, null is returned instead of an empty group.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using Garnoro.BusinessObjects.XPO.Security;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    public sealed class IncidentStageConditionalTranslator : XpoConditionalTranslatorBase<IIncidentConditionalLookup>
    {
        /// <summary>
        /// These names are the PropertyName values looked for in StateDefinition.MatchConditions,
        /// not XPO property paths.
        /// </summary>
        private const string SourceTypeField = "IncidentSourceTypeID";
        private const string RaisedAgainstDepartment = "RaisedAgainstDepartmentID";
        public IncidentStageConditionalTranslator(string stateDefinition, IIncidentConditionalLookup conditionalLookupHelper) : base(stateDefinition, conditionalLookupHelper)
        {
        }

        protected override CriteriaOperator GetCriteria()
        {
            var criteriaOperator = new GroupOperator(GroupOperatorType.And);

            if (this.MatchSourceTypeID.HasValue)
            {
                // The source type is matched against the full ID set from GetIds() rather than its
                // own ID. An ID missing from the lookup drops the condition silently, with no
                // operand added.
                var sourceType = this.LookupHelper.IncidentSourceType.FirstOrDefault(t => t.ID == this.MatchSourceTypeID.Value);
                if (sourceType != null)
                    criteriaOperator.Operands.Add(new InOperator("Incident.IncidentSourceType.ID",
                        sourceType.GetIds()));
            }

            if (this.MatchUserDepartment)
            {
                // Missing user department: unlike the other branches, it adds NothingMatches
                // instead of dropping the condition, so the AND group cannot succeed on
                // department.
                var department = this.LookupHelper.Departments.FirstOrDefault(d => d.ID == IdentityUtils.GetCurrentUserDepartmentID());
                if (department != null)
                    criteriaOperator.Operands.Add(new InOperator("Incident.RaisedAgainstDepartment.ID", department.GetIds()));
                else
                    criteriaOperator.Operands.Add(NothingMatches);
            }

            // Independent of the user-department branch. If both are set, two department
            // InOperators are ANDed; for example, the user is in department 12 and the fixed
            // department is 7.
            if (this.MatchRecordDepartmentID.HasValue)
            {
                var department = this.LookupHelper.Departments.FirstOrDefault(d => d.ID == this.MatchRecordDepartmentID.Value);
                if (department != null)
                    criteriaOperator.Operands.Add(new InOperator("Incident.RaisedAgainstDepartment.ID", department.GetIds()));
            }


            // Returning null signals that the definition has no applicable conditions.
            return criteriaOperator.Operands.Count > 0 ? criteriaOperator : null;
        }

        private int? MatchSourceTypeID
        {
            get { return GetMatchConditionID(SourceTypeField); }
        }

        private bool MatchUserDepartment
        {
            // This is true when any condition on RaisedAgainstDepartmentID has MatchDepartmentID
            // set. The same property name also feeds MatchRecordDepartmentID, so one definition
            // can drive both branches.
            get { return StateDefinition.MatchConditions.Any(c => c.PropertyName.Equals(RaisedAgainstDepartment) && c.MatchDepartmentID); }
        }

        private int? MatchRecordDepartmentID
        {
            get { return GetMatchConditionID(RaisedAgainstDepartment); }

        }
    }
}
