using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Filters.Conditions;
using LorbeLiaRestService.CoreServices.Exceptions;

namespace LorbeLiaRestService.Documents.Helpers
{
    /// <summary>
    ///     Generates a condition based on the query information.
    /// </summary>
    public static class DocumentConditionBuilder
    {
        /// <summary>
        /// Table and column checked for a full-text index before document bodies are added to a
        /// keyword search.
        /// </summary>
        private const string DocumentBodyColumnName = "FileData";
        private const string DocumentBodyTableName = "RevisionAttachmentItem";

        /// <summary>
        ///     Used to build a query to fetch a number of documents based on the passed parameters.
        /// </summary>
        /// <param name="status">The status of the documents to be fetched. This value is a possible required parameter.</param>
        /// <param name="documentNumber">The expression that docuemtn numbers should match. This must be an empty string to indicate no match.</param>
        /// <param name="keywords">The expression that revision keywords should match. This cannot be an empty string.</param>
        /// <returns>A usable condition for fetching DocumentCOllections.</returns>
        public static Condition GetDocumentCondition(DocumentStatus status, string documentNumber, string keywords)
        {
            var conjunction = new Conjunction();
            // The status filter is always applied; the number and keyword filters are added only
            // when their values are non-empty.
            conjunction.Add(new SimpleCondition("Document.Revision.StatusID", Operator.Equals, (int)status));
            if (!string.IsNullOrEmpty(documentNumber)) 
                conjunction.Add(new SimpleCondition("Document.Number", Operator.Contains, documentNumber.ToLowerInvariant()));
            if(!string.IsNullOrEmpty(keywords))
            {
                // A keyword match on number, title or keywords, on all words together, or on the
                // body is enough; the whole group is ANDed with the status filter.
                var disjunction = new CompoundCondition { Junction = Junction.Or };
                disjunction.Add(new SimpleCondition("Document.Number", Operator.Contains, keywords.ToLowerInvariant()));
                disjunction.Add(new SimpleCondition("Document.Revision.Title", Operator.Contains, keywords.ToLowerInvariant()));
                disjunction.Add(new SimpleCondition("Document.Revision.Keywords", Operator.Contains, keywords.ToLowerInvariant()));
                // Splitting on spaces means "pump seal" matches keywords holding both "pump" and
                // "seal" in any order.
                disjunction.Add(GetKeywordQuery(keywords));

                // The body is searched only when the setting is on and the index exists, because
                // Contains on FileData needs a full-text index.
                if (IsDocumentBodyFullTextEnabled())
                {
                    disjunction.Add(new SimpleCondition("Document.Revision.RevisionAttachmentItem.FileData", Operator.Contains, keywords.ToLowerInvariant()));
                }

                conjunction.Add(disjunction);
            }

            return conjunction;
        }

        public static Condition GetDocumentCondition( DocumentStatus status, string documentNumber )
        {
            var conjunction = new Conjunction();
            conjunction.Add( new SimpleCondition( "Document.Revision.StatusID" , Operator.Equals , ( int ) status ) );
            // Exact match on the lower-cased number; a null documentNumber throws here.
            conjunction.Add( new SimpleCondition( "Document.Number" , Operator.Equals , documentNumber.ToLowerInvariant() ) );
            return conjunction;
        }

        private static Conjunction GetKeywordQuery(string keywords)
        {
            var keywordConjunction = new Conjunction();
            // Consecutive spaces produce empty words, and each one still adds a Contains
            // condition.
            string[] keywordArray = keywords.Split(' ');
            keywordConjunction.Junction = Junction.And;
            foreach (string keyword in keywordArray)
            {
                keywordConjunction.Add(new SimpleCondition("Document.Revision.Keywords", Operator.Contains, keyword.ToLowerInvariant()));
            }

            return keywordConjunction;
        }

        /// <summary>
        /// Returns the status of the document from the string form.
        /// </summary>
        public static DocumentStatus ResolveStatusString(string status)
        {
            // Matching ignores case; any value not listed, including empty, raises an
            // invalid-parameter error, and a null status throws before the switch.
            switch (status.ToLowerInvariant())
            {
                case "active":
                    return DocumentStatus.Active;
                case "draft":
                    return DocumentStatus.Draft;
                case "inactive":
                    return DocumentStatus.Inactive;
                case "obsolete":
                    return DocumentStatus.Obsolete;
                case "draftapproved":
                    return DocumentStatus.DraftApproved;
                default:
                    throw ServiceException.InvalidParameter("Status", "Status must be supplied and can be active, draft, draftapproved, inactive or obsolete");
            }
        }

        /// <summary>
        /// Checks the status of Full Text support on the document body
        /// </summary>
        public static Boolean IsDocumentBodyFullTextEnabled()
        {
            // The setting is off unless it is present and parses as true, for example "True";
            // "yes" or "1" count as off.
            var isAllowed = System.Configuration.ConfigurationManager.AppSettings["FullTextSearchAllowed"];
            if (string.IsNullOrEmpty(isAllowed)) return false;
            bool tryAllowed;
            if (!bool.TryParse(isAllowed, out tryAllowed)) return false;
            if (!tryAllowed) return false;

            try
            {
                FullTextIndexStatus status = FullTextIndexStatus.GetFullTextIndexStatus(DocumentBodyTableName, DocumentBodyColumnName);
                return status.IsFullTextIndexEnabled;
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}
