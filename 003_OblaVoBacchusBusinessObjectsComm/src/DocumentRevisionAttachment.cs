using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// DocumentRevisionAttachment business object specialized from Attachment class
    /// </summary>   
    [Serializable()]
    public class DocumentRevisionAttachment : Attachment
    {
        #region Business Methods

        /// <summary>
        /// The attachment items of this attachment
        /// </summary>
        [AutoDispose]
        [AutoObserve]
		protected DocumentRevisionAttachmentItemsCollection mDocumentRevisionAttachmentItemsCollection = DocumentRevisionAttachmentItemsCollection.NewDocumentRevisionAttachmentItemsCollection();

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachment"/> class
        /// </summary> 
        private DocumentRevisionAttachment()
        { 
            // Registers for the observed members marked on this class, such as the items
            // collection.
            RegisterToObjects();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachment"/> class
        /// </summary>			
        private DocumentRevisionAttachment(int id) : this()
		{	
			SetID(id);
		}
        #endregion

        #region IAttachment Members

        public override AttachmentItemsCollection AttachmentItems
        {
            get { return mDocumentRevisionAttachmentItemsCollection; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DocumentRevisionAttachment"/> class
        /// </summary>		
        public static DocumentRevisionAttachment NewDocumentRevisionAttachment()
        { 
            // The new attachment gets a session ID before it is saved.
            return new DocumentRevisionAttachment(Session2.NewID);
        }

        /// <summary>
        /// Gets an instance of a <see cref="DocumentRevisionAttachment"/> class from the Data Source
        /// </summary>
        /// <param name="revisionID">the revision ID of the attachment</param>
        public static DocumentRevisionAttachment GetDocumentRevisionAttachment(int revisionID)
        {
            // Fetched by revision ID, so the revision ID is the attachment ID.
            return Session2.Instance().GetObject(new DefaultCriteria(revisionID, typeof(DocumentRevisionAttachment)))
                as DocumentRevisionAttachment;
        }        

        #endregion

        #region Data Access

        /// <summary>
        /// Encapsulates the fetching mechanism for the <see cref="DocumentRevisionAttachment"/>
        /// </summary>
        /// <param name="reader">the <see cref="SafeDataReader"/> instance with all the column name values</param>        
        protected override void Fetch(CSLA.Data.SafeDataReader reader, bool textBased)
        {
            // The integer columns are cast straight to the enums, and a value that matches no
            // member is kept as it is.
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("AttachmentName");
            mStorageType = (FileStorageType) reader.GetInt32("AttachmentStorageType");
            mTargetLocation = reader.GetString("AttachmentTargetLocation");
            mTargetFolderName = reader.GetString("AttachmentTargetFolderName");
            mRemoveFiles = reader.GetBoolean("AttachmentRemoveFiles");
            mStorageOptionsDefinition = (StorageOptionsDefinition)reader.GetInt32("AttachmentStorageOptionsDefinition");

            // Marked old before the items are loaded, so the attachment itself is not inserted
            // again.
            MarkOld();

            // The items are loaded with this object's ID, which is the one set above; the
            // collection made at field start is replaced here.
            mDocumentRevisionAttachmentItemsCollection = DocumentRevisionAttachmentItemsCollection.GetDocumentRevisionAttachmentItemsCollection(this);
            // Registers again because the items collection has been replaced.
            RegisterToObjects();
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new DefaultCriteria(ID, typeof(DocumentRevisionAttachment));
        }

        /// <summary>
        /// Reloads by the current ID.
        /// </summary>
        protected override void ReFetch()
        {
            Fetch(ID);
        }

        public override string FriendlyName
        {
            get { return mName;  }
        }

        protected override string FetchSProcName
        {
            get { return "SelectDocumentRevisionAttachmentByRevisionID"; }
        }

        #endregion
    }
}
