/*
 * Returns a root list of document folders filtered by folder type. The synchronous factories pass
 * either a caller's condition or an empty SimpleCondition, together with the type and
 * "DocumentFolder", to UpdateCriteria, and fetch through Session2.GetList. They then store the
 * type on the result and register it on the "DocumentFolder" channel. BeginGetList and EndGetList
 * split the same steps across an asynchronous call. The GetList hooks tell the base which fields
 * to select, how to turn each row into a DocumentFolder, how to make an empty list and which fetch
 * context to use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using TFact = OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentFoldersList : GQ.FolderObjectsList {

        #region Indexer

        /// <summary>
        /// Hides the base indexer with a typed one; the as-cast gives null for items that are not
        /// DocumentFolder.
        /// </summary>
        public new DocumentFolder this[int index] {
            get {
                return List[index] as DocumentFolder;
            }
        }
        #endregion

        #region Constructors
        private DocumentFoldersList() {
        }
        #endregion

        #region Factory methods
        /// <summary>
        /// Makes an empty list without fetching anything; GetNewList calls it with ReadOnly.
        /// </summary>
        public static DocumentFoldersList NewDocumentFoldersList(OblaVo.Bacchus.BusinessObjects.Common.FolderType type) {
            DocumentFoldersList col = new DocumentFoldersList();
            col.mFolderType = type;
            col.RegisterToChannel("DocumentFolder");
            return col;
        }
        /// <summary>
        /// Starts from an empty SimpleCondition, so UpdateCriteria builds the whole filter from the
        /// type alone.
        /// </summary>
        public static DocumentFoldersList GetDocumentFoldersList(OblaVo.Bacchus.BusinessObjects.Common.FolderType type) {
            DocumentFoldersList docfldrs = CSLAUtils.Session.Session2.Instance().GetList(new GQ.BacchusRootCollectionBase2.DefaultCriteria(
                                                GQ.FolderObjectsList.UpdateCriteria(new Filters.Conditions.SimpleCondition(), type, typeof(DocumentFolder).Name),
                                                typeof(DocumentFoldersList))) as DocumentFoldersList;
            docfldrs.mFolderType = type;
            docfldrs.RegisterToChannel("DocumentFolder");
            return docfldrs;
        }
        /// <summary>
        /// Same as the type-only overload, but starts from the caller's condition instead of an
        /// empty one.
        /// </summary>
        public static DocumentFoldersList GetDocumentFoldersList(Filters.Conditions.Condition condition, OblaVo.Bacchus.BusinessObjects.Common.FolderType type) {
            DocumentFoldersList docfldrs = CSLAUtils.Session.Session2.Instance().GetList(new GQ.BacchusRootCollectionBase2.DefaultCriteria(
                                                GQ.FolderObjectsList.UpdateCriteria(condition, type, typeof(DocumentFolder).Name),
                                                typeof(DocumentFoldersList))) as DocumentFoldersList;
            docfldrs.mFolderType = type;
            docfldrs.RegisterToChannel("DocumentFolder");
            return docfldrs;
        }

        /// <summary>
        /// The async path sends a FolderCriteria carrying the type, not the DefaultCriteria used by
        /// the synchronous factories; callback and state are handed to Session2.BeginGetList.
        /// </summary>
        public static IAsyncResult BeginGetList(OblaVo.Bacchus.BusinessObjects.Common.FolderType type, Filters.Conditions.Condition searchCondition, AsyncCallback callback, object state) {
            searchCondition = GQ.FolderObjectsList.UpdateCriteria(searchCondition, type, typeof(DocumentFolder).Name);
            return CSLAUtils.Session.Session2.Instance().BeginGetList(new GQ.FolderObjectsList.FolderCriteria(type, searchCondition, typeof(DocumentFoldersList)),
                                                                callback, state);
        }
        /// <summary>
        /// mFolderType is set only when ar.AsyncState is a FolderType. Registration on the channel
        /// happens either way.
        /// </summary>
        public static DocumentFoldersList EndGetList(IAsyncResult ar) {
            DocumentFoldersList list = (DocumentFoldersList)CSLAUtils.Session.Session2.Instance().EndGetList(ar);
            if (ar.AsyncState is GQ.FolderType) {
                list.mFolderType = (OblaVo.Bacchus.BusinessObjects.Common.FolderType)ar.AsyncState;
            }
            list.RegisterToChannel("DocumentFolder");
            return list;
        }
        #endregion

        #region GetList Hooks
        protected override QueryBuilder.FieldCollection GetSelectFields() {
            return DocumentFolder.GetSelectProperties();
        }

        protected override GQ.BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader) {
            return DocumentFolder.GetDocumentFolder(reader);
        }

        /// <summary>
        /// The base uses this when it needs an empty list; it is always created as ReadOnly,
        /// whatever type this list has.
        /// </summary>
        protected override GQ.BacchusRootCollectionBase2 GetNewList() {
            return NewDocumentFoldersList(GQ.FolderType.ReadOnly);
        }

        protected override string GetFetchContext() {
            return "DocumentFolder";
        }
        #endregion
    }

}
