/*
 * Holds the document-to-document links of one document as DocumentRelatedDocument children, loaded
 * by the owner's DocumentID. The static getter wraps that ID in Criteria for Session2.
 * DataPortal_Fetch reads two result sets from one stored procedure, building non-relating items
 * from the first and relating items from the second. Because DocumentRelatedDocument.Equals
 * compares both ID and Relating, the duplicate checks in Add and Contains(item) treat the same
 * document ID in both sets as two items. IsSameDocument lets each child compare its ID with the
 * owning Document for the self-link rule.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class DocumentRelatedDocumentsCollection : BacchusBusinessCollectionBase
    {

        #region Constructors

        /// <summary>
        /// Private, so only the factories create it; MarkAsChild ties the list to its owning
        /// document.
        /// </summary>
        private DocumentRelatedDocumentsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        public DocumentRelatedDocument this[int index]
        {
            get
            {
                return (this.List[index] as DocumentRelatedDocument);
            }
        }

        /// <summary>
        /// Copies each source item's ID, number, title, type and attachment flag into a new item.
        /// Relating is not copied, so every copy is non-relating. If the source holds document 7
        /// both relating and not, the second copy equals the first and Add drops it.
        /// </summary>
        public void Add(DocumentRelatedDocumentsCollection existingDocuments)
        { 
            foreach (DocumentRelatedDocument d in existingDocuments)
            {
                DocumentRelatedDocument rd = AddNewDocumentDocument(d.ID);
                rd.DocumentNumber = d.DocumentNumber;
                rd.DocumentTitle = d.DocumentTitle;
                rd.DocumentType = d.DocumentType;
                rd.HasAttachedFiles = d.HasAttachedFiles;
            }
        }

        public void Add(DocumentRelatedDocument item)
        {
            // Drops the item silently when an equal item, with the same ID and Relating, is
            // already present.
            if (!Contains(item)) List.Add(item);
        }

        public DocumentRelatedDocument AddNewDocumentDocument()
        {
            // -1 serves as the ID of a document not yet chosen.
            return AddNewDocumentDocument(-1);
        }

        public DocumentRelatedDocument AddNewDocumentDocument(int relatedDocumentID)
        {
            DocumentRelatedDocument rc = DocumentRelatedDocument.NewDocumentRelatedDocument(relatedDocumentID);
            // If an equal item is already listed, Add leaves the list unchanged and the returned
            // item is not part of it. For example, a second call with -1 returns an item that was
            // never added.
            Add(rc);
            return rc;
        }

        public DocumentRelatedDocument AddNewDocumentDocument(RODocument document)
        {
            // Number, title and type come from the read-only document, so the new link carries
            // them before it is ever saved.
            DocumentRelatedDocument rt = DocumentRelatedDocument.NewDocumentRelatedDocument(document.DocumentID);
            rt.DocumentNumber = document.Number;
            rt.DocumentTitle = document.Title;
            rt.DocumentType = document.DocumentTypeDescription;
            Add(rt);
            return rt;
        }

        public void Remove(DocumentRelatedDocument item)
        {
            if (Contains(item)) this.List.Remove(item);
        }

        /// <summary>
        /// Removes the first item with a matching ID, whatever its Relating value; a second item
        /// with the same ID stays.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (DocumentRelatedDocument rd in List)
            {
                if (rd.ID.Equals(ID))
                {
                    Remove(rd);
                    // Stopping here is required: the list has just changed, and its enumerator
                    // cannot continue.
                    break;
                }
            }
        }

        /// <summary>
        /// False when the collection's Parent is not a Document, null included; otherwise true only
        /// when ID equals the owner's DocumentID.
        /// </summary>
        internal bool IsSameDocument(int ID)
        {
            Document parent = Parent as Document;
            return parent != null && parent.DocumentID == ID;
        }

        /// <summary>
        /// Delegates to the inherited CopyTo and returns its result unchanged.
        /// </summary>
        internal bool UpdateDocumentRelatedDocuments(DocumentRelatedDocumentsCollection relatedDocuments)
        {
            return CopyTo(relatedDocuments);
        }

        public bool Contains(DocumentRelatedDocument item)
        {
            foreach (DocumentRelatedDocument rd in List)
            {
                if (rd.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on ID alone, so it finds an item whether it is relating or not.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (DocumentRelatedDocument rd in List)
            {
                if (rd.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as Contains(item), but run over deletedList rather than the live list.
        /// </summary>
        public bool ContainsDeleted(DocumentRelatedDocument item)
        {
            foreach (DocumentRelatedDocument rd in deletedList)
            {
                if (rd.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (DocumentRelatedDocument rd in deletedList)
            {
                if (rd.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        internal static DocumentRelatedDocumentsCollection NewDocumentRelatedDocumentsCollection()
        {
            return new DocumentRelatedDocumentsCollection();
        }

        internal static DocumentRelatedDocumentsCollection GetDocumentRelatedDocumentsCollection(Document parent)
        {
            // The result is cast with as, so anything returned that is not this type comes back as
            // null.
            return Session2.Instance().GetList(new Criteria(parent.DocumentID)) as DocumentRelatedDocumentsCollection;
        }

        #region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 stands only until the constructor stores the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(
               int parentID) : base(typeof(DocumentRelatedDocumentsCollection))
            {
                this.mParentID = parentID;
            }
        }

        /// <summary>
        /// Expects the Criteria defined here; any other type makes the cast yield null, and reading
        /// mParentID then throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria dataPortalCriteria = criteria as Criteria;
            Fetch(dataPortalCriteria.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.DocumentID);
        }

        private void Fetch(int parentID)
        {
            // The connection is opened here and closed in the outer finally, so it is released
            // even when reading throws.
            using (IDbConnection connection = CreateConnection())
            {
                // open the connection
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader reader = new SafeDataReader(
                                                        helper.ExecuteReader(
                                                           connection,
                                                           "SelectDocumentRelatedRelatingDocumentsByDocumentIDOnDocumentID",
                                                           parentID
                                                        )
                                                    )
                          )
                    {
                        try
                        {
                            // Note: We do not call IsNew = false for the child collection items
                            while (reader.Read())
                            {
                                // Rows of the first result set become non-relating items.
                                List.Add(DocumentRelatedDocument.GetDocumentRelatedDocument(reader, false));
                            }
                            // Moves to the second result set. The procedure must return both sets
                            // in this order, because the Relating flag depends only on which loop
                            // reads the row.
                            reader.NextResult();
                            while (reader.Read())
                            {
                                // Rows of the second result set become relating items.
                                List.Add(DocumentRelatedDocument.GetDocumentRelatedDocument(reader, true));
                            }
                            
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }

                }
                finally
                {
                    // close the connection since it could be pooled
                    connection.Close();
                }
            }
        }

        #endregion //Data Access

    }
}
