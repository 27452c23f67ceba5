using System;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Collection of read-only instances of <see cref="RODocument"/>. Overrides the
    /// <see cref="BacchusReadOnlyCollectionBase.Fetch"/> method in order to deal to its
    /// internal collection with the specific elements.
    /// </summary>
    [Serializable]
    public class DocumentLookupList : BacchusLookupCollectionBase
    {
        #region Factory Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentLookupList"/> class.
        /// </summary>
        private DocumentLookupList()
        { }

        /// <summary>
        /// Gets a <see cref="RODocument"/> from a specified index in the list object
        /// </summary>
        /// <param name="index">the index value</param>
        public RODocument this[int index]
        {
            get { return List[index] as RODocument; }
        }

        /// <summary>
        /// Creates a new empty collection of <see cref="RODocument"/> objects.
        /// </summary>
        public static DocumentLookupList NewDocumentLookupList ()
        { 
            return new DocumentLookupList();   
        }

        /// <summary>
        /// Gets a collection of all instances of RODocument
        /// </summary>
        public static DocumentLookupList GetDocumentLookupList()
        {
            return (DocumentLookupList)Session2.Instance().GetList(
                new DefaultCriteria(typeof(DocumentLookupList)));
        }

        /// <summary>
        /// Gets a collection of the instances of RODocument for the specified document
        /// </summary>
        public static DocumentLookupList GetDocumentLookupListForDocument(int documentID)
        {
            // Filters by document ID only; unlike GetDocumentLookupList(Condition), this adds no
            // status filter.
            Conjunction conjunction = new Conjunction();
            conjunction.Add("Document.Revision.DocumentID", '=', documentID);

            return Session2.Instance().GetList(new DynamicCriteria(conjunction, typeof(DocumentLookupList))) as DocumentLookupList;
        }

        /// <summary>
        /// Add as filter a condition on the Status equals Active
        /// </summary>
        private static CompoundCondition PrepareFetchConditionForActiveStatusOnly(Condition condition)
        {
            // Adds the status condition in place when the condition given is a Conjunction, so
            // that caller object changes too.
            Conjunction res;

            if (condition is Conjunction)
                res = condition as Conjunction;
            else
            {
                // A null condition is wrapped into the new conjunction as given.
                res = new Conjunction();
                res.Add(condition);
            }

            // Status ID 2 is the one this list treats as active, as the summary above states.
            res.Add("Document.Revision.StatusID", '=', 2);
            return res;
        }

        /// <summary>
        /// This method will retrieve the Documents that pass the conditions and are currently active i.e. are not deleted
        /// </summary>
        /// <param name="condition">the filter condition</param>
        public static DocumentLookupList GetDocumentLookupList(Condition condition)
        {
            return Session2.Instance().GetList(new DynamicCriteria(PrepareFetchConditionForActiveStatusOnly(condition),
                typeof(DocumentLookupList))) as DocumentLookupList;
        }

        /// <summary>
        /// Paging passes the condition as given and adds no status filter.
        /// </summary>
        public static IAsyncResult BeginPageDocumentLookupList(Condition condition, ListPagedCallback listPaged,
            AsyncCallback callback, object state)
        {
            return Session2.Instance().BeginPageList(new DynamicCriteria(condition,
                typeof(DocumentLookupList)), listPaged, callback, state);
        }

        public static void EndPageDocumentLookupList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }

        public static void PageDocumentLookupList(Condition condition, ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(new DynamicCriteria(condition,
                typeof(DocumentLookupList)), listPaged, state);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads a collection of <see cref="RODocument"/> objects. The connection opens
        /// a SafeDataReader and passes it as input to the overload method
        /// </summary>
        /// <param name="conn">the database connection</param>
        protected override void Fetch(System.Data.IDbConnection conn)
        {
            // Runs the FetchSprocName procedure without parameters and passes its rows on as
            // text-based; the using block closes the reader.
            using (SafeDataReader reader = new SafeDataReader(AdoHelper.
                CreateHelper(Provider).ExecuteReader(conn, FetchSprocName)))
            {
                Fetch(reader, true);
            }
        }

         /// <summary>
         /// A flat list, so it is never loaded as a tree.
         /// </summary>
         public override bool IsHierarchical
        {
            get { return false;  }
        }

        protected override FieldCollection GetSelectFields()
        {
            return RODocument.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return RODocument.GetRODocument(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "Document"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectDocuments"; }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Building an entry from an updated root object is not supported here and always
            // throws.
            throw new NotImplementedException("Method is not implemented in this class");
        }

        /// <summary>
        /// A new list is built on every read, so changes made by a caller do not stay.
        /// </summary>
        public override System.Collections.ArrayList DisplayableColumns
        {
            get
            {
                System.Collections.ArrayList res = new System.Collections.ArrayList();
                res.Add("Number");
                res.Add("Title");
                res.Add("DocumentTypeDescription");
                return res;
            }
        }

        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new DocumentLookupList();
        }
      
        #endregion

    }
}
