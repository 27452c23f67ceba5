using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    #region DocumentChangeAttachment
    /// <summary>
    /// Encapsulate a Document Change Attachment.
    /// </summary>
    [Serializable()]
    public class DocumentChangeAttachment : DocumentAttachment
    {

        #region Constructors/Destructors/Statics/Factory Methods

        /// <summary>
        /// Private - use methodss below.
        /// </summary>
        private DocumentChangeAttachment() 
        {
            MarkAsChild();
        }

        /// <summary>
        /// Private - use methodss below.
        /// </summary>
        private DocumentChangeAttachment(int ID) : this() 
        {
        }

        /// <summary>
        /// Create a new instance of DocumentChangeAttachment
        /// </summary>
        /// <returns></returns>
        internal static DocumentChangeAttachment NewDocumentChangeAttachment()
        {
            // The new ID is passed in, but this constructor does not store it.
            return new DocumentChangeAttachment(Session2.NewID);          
        }

        /// <summary>
        /// Create an instance of DocumentChangeAttachment from the given reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        internal static DocumentChangeAttachment GetDocumentChangeAttachment(SafeDataReader reader, 
                                                      bool textBased,
                                                      Document parent)
        {
            DocumentChangeAttachment docChangeAttachment = new DocumentChangeAttachment();
            docChangeAttachment.Fetch(reader, textBased, parent);
            return docChangeAttachment;
        }

        #endregion Constructors/Destructors/Statics/Factory Methods

        #region Server-side methods

        /// <summary>
        /// Initialise the items
        /// </summary>
        protected override void InitialiseItems()
        {
            // Change attachments keep their items in the change-specific collection type, using
            // the field declared by the base attachment.
            mDocumentAttachmentItemsCollection = DocumentChangeAttachmentItemsCollection.NewDocumentChangeAttachmentItemsCollection();
        }

        /// <summary>
        /// Load up the items
        /// </summary>
        /// <param name="parent"></param>
        protected override void LoadItems(Document parent)
        {
            mDocumentAttachmentItemsCollection = DocumentChangeAttachmentItemsCollection.GetDocumentChangeAttachmentItemsCollection(parent);
        }

        #endregion Server-side methods

        #region Properties

        /// <summary>
        /// The Column used for the attachment name
        /// </summary>
        protected override string NameColumn
        {
            get { return "ChangeAttachmentName"; }
        }

        /// <summary>
        /// The Column used for Attachment storage type
        /// </summary>
        protected override string StorageTypeColumn
        {
            get { return "ChangeAttachmentStorageType"; }
        }

        /// <summary>
        /// The Column used for Target Location
        /// </summary>
        protected override string TargetLocationColumn
        {
            get { return "ChangeAttachmentTargetLocation"; }
        }

        /// <summary>
        /// The Column used for Target Folder Name
        /// </summary>
        protected override string TargetFolderNameColumn
        {
            get { return "ChangeAttachmentTargetFolderName"; }
        }

        /// <summary>
        /// The Column used for Remove Attachment on export
        /// </summary>
        protected override string RemoveFilesColumn
        {
            get { return "ChangeAttachmentRemoveFiles"; }
        }

        /// <summary>
        /// The Column used for the attachment name
        /// </summary>
        protected override int NameIndex
        {
            // These are ordinal positions in the shared document row. They must stay in line with
            // the stored procedure's column order.
            get { return 39; }
        }

        /// <summary>
        /// The Column used for Attachment storage type
        /// </summary>
        protected override int StorageTypeIndex
        {
            get { return 40; }

        }

        /// <summary>
        /// The Column used for Target Location
        /// </summary>
        protected override int TargetLocationIndex
        {
            get { return 41; }
        }

        /// <summary>
        /// The Column used for Target Folder Name
        /// </summary>
        protected override int TargetFolderNameIndex
        {
            get { return 42; }
        }

        /// <summary>
        /// The Column used for Remove Attachment on export
        /// </summary>
        protected override int RemoveFilesIndex
        {
            get { return 43; }
        }

        /// <summary>
        /// The Module type of this BO
        /// </summary>
        public override CommonTypes.Attachment.Module Module
        {
            get { return CommonTypes.Attachment.Module.QDocumentation; }
        }

        /// <summary>
        /// The Object type of this BO
        /// </summary>
        public override CommonTypes.Attachment.ObjectType ObjectType
        {
            get { return CommonTypes.Attachment.ObjectType.DocumentChange; }
        }

        #endregion Properties

        #region Protected Overrides

        /// <summary>
        /// Whatever the base read from the row, a change attachment's storage definition is always
        /// set to UserSpecified (its files are not placed by the document type defaults).
        /// </summary>
        protected override void Fetch(SafeDataReader reader,
                                      bool textBased,
                                      Document document)
        {
            base.Fetch(reader, textBased, document);
            // This has to follow base.Fetch, or the base would overwrite it.
            this.mStorageOptionsDefinition = StorageOptionsDefinition.UserSpecified;
        }
        #endregion Protected Overrides

    }
    #endregion

    #region DocumentAttachmentFileData
    /// <summary>
    /// Provide access to files in db for a Document Change Attachment.
    /// </summary>
    [Serializable()]
    public class DocumentChangeAttachmentFileData : AttachmentFileData
    {
        #region Protected Overrides

        /// <summary>
        /// Friendly Name
        /// </summary>
        public override string FriendlyName
        {
            get { return "DocumentChangeAttachmentItemUpdated"; }
        }

        /// <summary>
        /// Sproc Name
        /// </summary>
        public override string SprocName
        {
            get { return "SelectDocumentChangeAttachmentItemFileDataByPK"; }
        }

        /// <summary>
        /// The Object Type
        /// </summary>
        protected override CommonTypes.Attachment.ObjectType AttachmentItemObjectType
        {
            get { return CommonTypes.Attachment.ObjectType.DocumentChange; }
        }

        /// <summary>
        /// The Module
        /// </summary>
        protected override CommonTypes.Attachment.Module AttachmentItemModule
        {
            get { return CommonTypes.Attachment.Module.QDocumentation; }
        }
        #endregion Public Overrides

        #region Factory Methods
        /// <summary>
        /// Gets a list of attachment data based on a list of only IDs.
        /// </summary>
        /// <param name="fetchList"></param>
        /// <param name="contentReceiver"></param>
        /// <returns></returns>
        public static DocumentChangeAttachmentFileData GetAttachmentFileData(System.Collections.ArrayList fetchList,
                                                                       IContentReceiver contentReceiver)
        {
            // The criteria type decides which class the data portal builds, so the result is cast
            // back to this type.
            return Session2.Instance().GetObject(new DocumentChangeCriteria(fetchList, contentReceiver)) as DocumentChangeAttachmentFileData;
        }

        #endregion Factory Methods

        #region Server-Side methods
        #endregion Server-Side methods

        #region Criteria

        /// <summary> 
        /// CSLA Criteria 
        /// </summary> 
        [Serializable()]
        private class DocumentChangeCriteria : Criteria
        {
            /// <summary> 
            /// Default constructor. 
            /// </summary> 
            public DocumentChangeCriteria(System.Collections.ArrayList fetchList, IContentReceiver contentReceiver) : base(fetchList, contentReceiver, typeof(DocumentChangeAttachmentFileData)) { }
        } 
        #endregion Criteria
    }
    #endregion DocumentAttachmentFileData
}
