/*
 * Represents one link from a document to another document, held as a child item of
 * DocumentRelatedDocumentsCollection. Rows read by that collection go through
 * GetDocumentRelatedDocument and Fetch, which fill the fields, record whether the row came from
 * the relating result set and mark the item as already stored. On save, DoInsertUpdate and
 * DoDeleteUpdate first copy the owning Document's DocumentID into ParentID, because
 * GetParametersCollection builds its parameters from ParentID and ID. A validation rule, checked
 * through the parent collection, rejects a non-relating link from a document to itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{ 
    [Serializable()]
    public class DocumentRelatedDocument : BacchusBusinessBase, IRelationship
    {
       
        #region Business/Rules

        /// <summary>
        /// Set only by GetDocumentRelatedDocument; items made by NewDocumentRelatedDocument keep
        /// false.
        /// </summary>
        bool mRelating = false;
        /// <summary>
        /// Derived from the row's ItemCount when fetched; otherwise set through the property, as
        /// the collection's copy does.
        /// </summary>
        bool mHasAttachedFiles = false;

        #endregion //Business/Rules

        #region Methodes

        private DocumentRelatedDocument()
        { 
            MarkAsChild();
        }

        /// <summary>
        /// ID here is the related document's ID; the owner's ID is kept separately in ParentID.
        /// </summary>
        private DocumentRelatedDocument(int ID):this()
        {
            SetID(ID);
        }

        #endregion //Methodes

        #region Properties

        /// <summary>
        /// The owning document's ID, read from ParentID. Fetch fills it from the row, and the
        /// update methods set it from the parent Document.
        /// </summary>
        public int DocumentID
        {
            get { return ParentID; }
        }

       
        #region documentType

        private string mDocumentType = string.Empty;

        [VisibilityAttribute(VisibilityTargets.Client)]
        public string DocumentType
        {
            get { return mDocumentType; }
            set { mDocumentType = value; }
        }

        #endregion //documentType

        #region documentNumber

        private string mDocumentNumber = string.Empty;

        [VisibilityAttribute(VisibilityTargets.Client)]
        public string DocumentNumber
        {
            get { return mDocumentNumber; }
            set { mDocumentNumber = value; }
        }

        #endregion //documentNumber

        #region documentTitle

        private string mDocumentTitle = string.Empty;

        [VisibilityAttribute(VisibilityTargets.Client)]
        public string DocumentTitle
        {
            get { return mDocumentTitle; }
            set { mDocumentTitle = value; }
        }

        #endregion //documentTitle

        #region Navigational

        public bool Relating
        {
            get { return mRelating; }
        }

        public bool HasAttachedFiles
        {
            get { return mHasAttachedFiles; }
            set { mHasAttachedFiles = value; }
        } 

        #endregion //Navigational

        #endregion //Properties

        #region Methodes

        /// <summary>
        /// False when the item is not inside a DocumentRelatedDocumentsCollection, so the
        /// self-relation rule cannot fire for a detached item.
        /// </summary>
        private bool IsSameDocument()
        {
            DocumentRelatedDocumentsCollection rds = Parent as DocumentRelatedDocumentsCollection;
            return rds != null && rds.IsSameDocument(ID);
        }

        /// <summary>
        /// Two items are equal when they share both ID and Relating. For example, two items for
        /// document 7, one relating and one not, are different, so a collection can hold both.
        /// Anything that is not a DocumentRelatedDocument, null included, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DocumentRelatedDocument)
            {
                DocumentRelatedDocument rhs = obj as DocumentRelatedDocument;
                return rhs.Relating == Relating && rhs.ID == this.ID;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Methods

        #region Factory Methods

        internal static DocumentRelatedDocument NewDocumentRelatedDocument(int relatedDocumentID)
        {
            return new DocumentRelatedDocument(relatedDocumentID);
        }

        /// <summary>
        /// relating is stored before Fetch runs, and Fetch does not touch it.
        /// </summary>
        internal static DocumentRelatedDocument GetDocumentRelatedDocument(SafeDataReader reader, bool relating)
        {
            DocumentRelatedDocument child = new DocumentRelatedDocument();
            child.mRelating = relating;
            child.Fetch(reader);
            return child;
        }

        #endregion //Factory Methods

        #region Data Access Portal
        
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("ParentID"));
            mDocumentNumber = reader.GetString("DocumentNumber");
            mDocumentType = reader.GetString("DocumentType");
            mDocumentTitle = reader.GetString("DocumentTitle");
            // ItemCount only feeds the flag: 3 gives true, 0 gives false.
            int attachedFilesCount = reader.GetInt32("ItemCount");
            mHasAttachedFiles = attachedFilesCount > 0;

            // mOID takes the same value as ID. MarkOld records that the row already exists, so a
            // later save is not treated as an insert of a new item.
            mOID = ID;
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // get parent ID first
            this.SetParentID((args.Parent as Document).DocumentID);

            // Inserts only when CountDocumentRelatedDocuments returns 0 for this DocumentID and
            // related ID, so a link already stored is not written twice. ParentID must be set just
            // above, because @DocumentID is read from it. The scalar is cast straight to int, so
            // the procedure must return an int.
            if ((int)helper.ExecuteScalar(args.Transaction, "CountDocumentRelatedDocuments", GetParametersCollection(BusinessBaseUpdateType.Insert)) == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
        }


        /// <summary>
        /// Sets ParentID from the parent Document for the same reason as DoInsertUpdate, before the
        /// inherited delete builds its parameters.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // get parent ID first
            this.SetParentID((args.Parent as Document).DocumentID);
            base.DoDeleteUpdate(helper, args);
        }


        /// <summary>
        /// Returns null when there is no parent server object; otherwise looks this item up by ID
        /// in that Document's related documents collection.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            return parentServerObject == null ? null : (parentServerObject as Document).DocumentRelatedDocumentsCollection.ItemByID(this.ID);
        }

        protected override void CheckSimpleRules()
        {
            // The rule key includes the ID (RelatedToSelf42 for ID 42), so each item gets its own
            // entry. The rule is broken only when the item is not relating and its ID equals the
            // parent document's DocumentID.
            BrokenRules.Assert(string.Format("RelatedToSelf{0}", ID), 
                "You cannot relate a document to itself", 
                "RelatedDocument",
                !Relating && IsSameDocument());
        }

        #endregion  //Data Access Portal

        #region Parameters

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList list = new ArrayList();
            list.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1, "Sql"));
            list.Add(ConnectionFactory.GetParameter("@RelatedDocumentID", this.ID, -1, "Sql"));
            return list.ToArray(typeof(IDataParameter)) as IDataParameter[];
        }

        #endregion //Parameters

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            // define the properties to be used as criteria
            public int mID = -1;
        
            public Criteria(
                int ID) : base(typeof(DocumentRelatedDocument))
            {
                this.mID = ID;
            }
        }
        
        /// <summary>
        /// Builds criteria from this item's own ID, the related document's ID.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        #endregion //Criteria

        protected override void ReFetch()
        {
            // DocumentRelatedDocuments never modified;
        }

        /// <summary>
        /// Uses the document number rather than the title as the display name.
        /// </summary>
        public override String FriendlyName
        {
            get { return mDocumentNumber; }

        }


        #region IRelationship Implementation
        public string Description
        {
            get
            {
                return DocumentNumber;
            }
        }

        /// <summary>
        /// In the relationship, the owning document is the source and the related document's ID is
        /// the target.
        /// </summary>
        public int TargetID
        {
            get {
                return ID;
            }
        }

        public int SourceID
        {
            get
            {
                return DocumentID;
            }
        }

        public string DocumentTypeDescription
        {
            get
            {
                return mDocumentType;
            }
        }

        public string DocumentDescription
        {
            get
            {
                return mDocumentTitle;
            }
        }

        #endregion
    }
}
