/*
 * Builds an XPO filter for document revisions from the match conditions in the state definition.
 * GetCriteria reads each condition through the private properties at the bottom and adds an
 * operand for document type, status, the current user's department and an explicit related
 * department. The lookup helper resolves the type and department ids into id sets. When no operand
 * is added, the result is null.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Garnoro.BusinessObjects.XPO.Security;
using System;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security
{
    /// <summary>
    /// Translator to handle conditional filtering for DocumentRevision objects
    /// </summary>
    public sealed class RevisionConditionalTranslator
        : XpoConditionalTranslatorBase<IDocumentsConditionalLookup>
    {
        #region Element paths

        /// <summary>
        /// These names are compared with each condition's PropertyName; only StatusField is also
        /// used as a criteria path.
        /// </summary>
        private const string DocumentRelatedDepartmentField = "DocumentRelatedDepartmentID";
        private const string DocumentTypeField = "DocumentTypeID";
        private const string StatusField = "StatusID";

        #endregion

        // ctor
        public RevisionConditionalTranslator(string stateDefinition, IDocumentsConditionalLookup conditionalLookupHelper)
            : base(stateDefinition, conditionalLookupHelper)
        { }

        // factory
        protected override CriteriaOperator GetCriteria()
        {
            #region Match DocumentRelatedDepartmentID

            // A GroupOperator built without arguments combines its operands with And, so a
            // revision must meet every condition added below.
            var filters = new GroupOperator();

            // A type id that is not found in the lookup adds no operand, so this step then lets
            // revisions of every type pass.
            if (MatchDocumentTypeID.HasValue)
            {
                var docType = (from d in LookupHelper.DocumentTypes
                               where d.ID == MatchDocumentTypeID.Value
                               select d)
                                .FirstOrDefault();
                if (docType != null)
                    filters.Operands.Add(
                        new InOperator("Document.DocumentType.ID",
                            docType.GetIds()));
            }

            // Compares the StatusField path directly with the configured id.
            if (MatchStatusID.HasValue)
            {
                // Match Document status
                filters.Operands.Add(new BinaryOperator(StatusField, MatchStatusID));
            }

            if(MatchUserDepartmentOnDocumentRelatedDepartment)
            {
                // Herarchically match user's entire department id list
                int userDeptId = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserDepartmentID();

                var dept = (from d in LookupHelper.Departments
                            where d.ID == userDeptId
                            select d)
                            .FirstOrDefault();
                // The user's department and any sub-departments from GetIds() are matched; the
                // document passes if any one related department falls in that set.
                // If the user's department is not in the lookup, nothing is matched.
                if (dept != null)
                    filters.Operands.Add(
                        new ContainsOperator("Document.RelatedDepartments",
                        new InOperator("Department.ID", dept.GetIds()))
                        );
                else
                    filters.Operands.Add(NothingMatches);
            }

            // This can apply together with the user-department match; both Contains operands are
            // then ANDed and must each find a matching related department.
            if(MatchDocumentRelatedDepartment.HasValue)
            {
                // Hierarchically match the given department's entire id list
                int matchDeptId = MatchDocumentRelatedDepartment.Value;

                var dept = (from d in LookupHelper.Departments
                            where d.ID == matchDeptId
                            select d)
                            .FirstOrDefault();
                // Unlike the user-department case, an unknown department id adds no operand here.
                if (dept != null)
                    filters.Operands.Add(
                        new ContainsOperator("Document.RelatedDepartments",
                        new InOperator("Department.ID", dept.GetIds()))
                        );
            }

            // Returning null instead of an empty group signals that no condition applies.
            return (filters.Operands.Count > 0) ?
                    filters :
                    null;

            #endregion
        }

        #region Find Field MatchValues

        private int? MatchDocumentTypeID
        { get { return GetMatchConditionID(DocumentTypeField); } }

        private int? MatchStatusID
        { get { return GetMatchConditionID(StatusField); } }

        /// <summary>
        /// True when any condition on the related-department field sets MatchDepartmentID, whatever
        /// id that condition holds.
        /// </summary>
        private bool MatchUserDepartmentOnDocumentRelatedDepartment
        {
            get 
            {
                return StateDefinition.MatchConditions.Any(c =>
                        c.PropertyName.Equals(DocumentRelatedDepartmentField)
                        && c.MatchDepartmentID);
            }
        }

        private int? MatchDocumentRelatedDepartment
        { get { return GetMatchConditionID(DocumentRelatedDepartmentField); } }

        #endregion

    }
}
