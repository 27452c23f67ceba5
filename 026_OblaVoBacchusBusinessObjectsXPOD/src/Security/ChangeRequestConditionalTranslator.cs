/*
 * Turns a security state definition into an XPO filter over change requests. GetCriteria checks
 * each supported match condition, read from the state definition by the private properties below,
 * and adds one operand for each condition that applies. Every path starts at
 * RaisedAgainstRevision. The operands are ANDed, and with none the method returns null.
 */
using System;
using System.Linq;
using Garnoro.BusinessObjects.XPO.Security;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security
{
    public sealed class ChangeRequestConditionalTranslator : XpoConditionalTranslatorBase<IDocumentsConditionalLookup>
    {
        private const string DocumentRelatedDepartmentField = "DocumentRelatedDepartmentID";
        private const string DocumentTypeField = "DocumentTypeID";
        private const string StatusField = "StatusID";

        public ChangeRequestConditionalTranslator(string stateDefinition, IDocumentsConditionalLookup conditionalLookupHelper)
            : base(stateDefinition, conditionalLookupHelper)
        {
        }

        protected override CriteriaOperator GetCriteria()
        {
            GroupOperator criteria = new GroupOperator();

            // An unknown type id adds no operand, so the filter is not narrowed by type; otherwise
            // the In list comes from the matched type's GetIds.
            if (MatchDocumentTypeID.HasValue)
            {
                var docType = LookupHelper.DocumentTypes.FirstOrDefault(d => d.ID == MatchDocumentTypeID.Value);
                if (docType != null)
                    criteria.Operands.Add(new InOperator("RaisedAgainstRevision.Document.DocumentType.ID", docType.GetIds()));
            }

            //Filter by status
            if (MatchStatusID.HasValue)
            {
                // Example: a StatusID condition of 2 adds RaisedAgainstRevision.StatusID = 2 to
                // the group.
                criteria.Operands.Add(new BinaryOperator("RaisedAgainstRevision.StatusID", MatchStatusID.Value));
            }

            // This check uses the signed-in user's department rather than a fixed id. It can apply
            // together with the fixed-department check below, and then both must hold.
            if (MatchUserDepartmentOnDocumentRelatedDepartment)
            {
                int userDeptId = IdentityUtils.GetCurrentUserDepartmentID();
                var userDept = LookupHelper.Departments.FirstOrDefault(d => d.ID == userDeptId);
                // If the user's department is not in the lookup, nothing is matched.
                if (userDept != null)
                    criteria.Operands.Add(
                        new ContainsOperator("RaisedAgainstRevision.Document.RelatedDepartments",
                                            new InOperator("Department.ID", userDept.GetIds())));
                else
                    criteria.Operands.Add(NothingMatches);
            }

            // Unlike the user-department case, a department id missing from the lookup adds
            // nothing here, so the filter is not narrowed by department.
            if (MatchDocumentRelatedDepartment.HasValue)
            {
                var documentsDepartment = LookupHelper.Departments.FirstOrDefault(d => d.ID == MatchDocumentRelatedDepartment.Value);
                if (documentsDepartment != null)
                    criteria.Operands.Add(
                        new ContainsOperator("RaisedAgainstRevision.Document.RelatedDepartments",
                                            new InOperator("Department.ID", documentsDepartment.GetIds())));
            }

            return criteria.Operands.Count > 0 ? criteria : null;
        }

        int? MatchDocumentTypeID
        {
            get
            {
                return GetMatchConditionID(DocumentTypeField);
            }
        }

        int? MatchStatusID
        {
            get
            {
                return GetMatchConditionID(StatusField);
            }
        }

        /// <summary>
        /// True when any match condition on DocumentRelatedDepartmentID has MatchDepartmentID set.
        /// The ID-based property below reads the same field.
        /// </summary>
        bool MatchUserDepartmentOnDocumentRelatedDepartment
        {
            get
            {
                return this.StateDefinition.MatchConditions.Any(c => c.PropertyName.Equals(DocumentRelatedDepartmentField) && c.MatchDepartmentID);
            }
        }

        int? MatchDocumentRelatedDepartment
        {
            get
            {
                return GetMatchConditionID(DocumentRelatedDepartmentField);
            }
        }
    }
}
