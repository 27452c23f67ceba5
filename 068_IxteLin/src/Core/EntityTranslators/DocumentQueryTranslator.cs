namespace IxteLin.Core.EntityTranslators
{
    using OblaVo.Filters.Conditions;
    using IxteLin.Contracts.Data;

    /// <summary>
    /// Turns a document query into a search condition over the document search paths
    /// ("Document.…", translated onto Revision by DocumentSearchTranslator).
    /// </summary>
    public class DocumentQueryTranslator
    {
        /// <summary>
        /// Every criterion that is set is ANDed together; a query with no criteria gives an empty
        /// conjunction, which matches every document. The status is matched by its name, which is
        /// how a revision shows its status.
        /// </summary>
        public static Conjunction ContractToObject(DocumentQuery query)
        {
            Conjunction crit = new Conjunction();

            if (!string.IsNullOrEmpty(query.Keywords))
            {
                Disjunction keywordPart = new Disjunction();
                keywordPart.Add(new SimpleCondition("Document.Number", Operator.Contains, query.Keywords));
                keywordPart.Add(new SimpleCondition("Document.Title", Operator.Contains, query.Keywords));
                crit.Add(keywordPart);
            }

            if (query.DocumentOwnerID.HasValue)
                crit.Add(new SimpleCondition("Document.OwnerPersonID", Operator.Equal, query.DocumentOwnerID.Value));

            if (query.DocumentTypeID.HasValue)
                crit.Add(new SimpleCondition("Document.DocumentTypeID", Operator.Equal, query.DocumentTypeID.Value));

            if (query.DocumentStatus.HasValue)
                crit.Add(new SimpleCondition("Document.Status", Operator.Equal, query.DocumentStatus.Value.ToString()));

            if (query.CopyHolderID.HasValue)
                crit.Add(new SimpleCondition("Document.Revision.CopyHolder.PersonID", Operator.Equal, query.CopyHolderID.Value));

            if (query.ApproverID.HasValue)
                crit.Add(new SimpleCondition("Document.Revision.ApprovalCycle.ApprovalItem.PersonID", Operator.Equal, query.ApproverID.Value));

            return crit;
        }
    }
}
