/*
 * Concrete child attachment that is loaded from a data reader and saved through stored procedures
 * named by an IAttachmentSProcProvider. GetAttachment2 assigns the provider before calling Fetch,
 * because Fetch passes the provider on to the item collection loader. NewAttachment2 only takes a
 * new session ID, so SProcNames must be set before any insert, update or delete, since the
 * procedure-name properties read it directly. On save, the parent ID is taken from the update
 * arguments before the base insert or modify runs, parameters are built for each update type, and
 * DoUpdateChildCollections passes the save on to the items.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class Attachment2 : Attachment, ISupportAttachmentItems
    {

        #region variable properties
        /// <summary>
        /// Supplies the stored procedure names; no constructor sets it.
        /// </summary>
        IAttachmentSProcProvider mSProcNames;
        #endregion

        #region business properties and methods

        /// <summary>
        /// Starts as a new empty collection; Fetch replaces it with the collection loaded for this
        /// attachment.
        /// </summary>
        [AutoObserve, AutoDispose] private AttachmentItemsCollection2 mAttachmentItems = AttachmentItemsCollection2.NewAttachmentItemsCollection();

        [Visibility(VisibilityTargets.DataView)]
        public override AttachmentItemsCollection AttachmentItems
        {
            get { return mAttachmentItems; }
        }

        public void SetConcurrencyError()
        {
            SetAttachmentItemsCollectionConcurrencyRule();
        }

        #endregion

        #region constructors

        private Attachment2()
        {
            // As a CSLA child, the object is saved through its parent rather than on its own.
            MarkAsChild();
            RegisterToObjects();
        }

        private Attachment2(int ID)
            : this()
        {
            SetID(ID);
        }


        #endregion

        #region factory methods

        internal static Attachment2 NewAttachment2()
        {
            
            return new Attachment2(OblaVo.CSLAUtils.Session.Session2.NewID);
            
        }

        internal static Attachment2 GetAttachment2(IAttachmentSProcProvider sProcNames, SafeDataReader reader)
        {
            
            Attachment2 newAttachment2 = new Attachment2();
            newAttachment2.mSProcNames = sProcNames;
            // The provider must already be set here, because Fetch uses mSProcNames to load the
            // items.
            newAttachment2.Fetch(reader);
            return newAttachment2;
            
        }

        #endregion

        #region data access methods

        protected virtual void Fetch(SafeDataReader reader)
        {
       
            this.SetID(reader.GetInt32("ID"));
            this.SetParentID(reader.GetInt32("ParentID"));
            mName = reader.GetString("Name");
            // The raw integer is cast without a range check; ValidStorageType then rejects any
            // value outside the accepted types by throwing InvalidDataException with a resource
            // message.
            FileStorageType storageType = (FileStorageType)reader.GetInt32("StorageType");

            if (ValidStorageType(storageType))
                mStorageType = storageType;
            else
                throw new InvalidDataException(string.Format(BOStrings.GetResourceString("SInvalidFileStorageType"), storageType));

            mTargetLocation = reader.GetString("TargetLocation");
            mTargetFolderName = reader.GetString("TargetFolderName");
            mRemoveFiles = reader.GetBoolean("RemoveFiles");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            
            // Copies 8 bytes of the Version column into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mOID = this.ID;
            // The items load only after this object's own fields are set, with this object as
            // their parent and the same provider.
            mAttachmentItems = AttachmentItemsCollection2.GetAttachmentItemsCollection(this, mSProcNames);
            // Marks the loaded object as not new and not dirty, so loading alone does not trigger
            // a save.
            MarkOld();
            RegisterToObjects();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Takes the parent ID from the save arguments, so the @ParentID parameter reflects the
            // current parent at save time.
            SetParentID(args.Parent.ID);
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID(args.Parent.ID);
            base.DoModifyUpdate(helper, args);
        }

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Returns null without a parent. Otherwise the parent must implement
            // ISupportAttachment or the cast throws, and the matching attachment is then looked up
            // by this ID.
            return parentServerObject != null ? ((ISupportAttachment)parentServerObject).GetAttachmentsCollection().ItemByID(this.ID) : null;
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mAttachmentItems != null)
                mAttachmentItems.Update(this, args);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parametersArray = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
                parametersArray.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));

            parametersArray.Add(ConnectionFactory.GetParameter("@ParentID", ParentID, -1, "Sql"));
            parametersArray.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
            parametersArray.Add(ConnectionFactory.GetParameter("@StorageType", mStorageType, -1, "Sql"));
            parametersArray.Add(ConnectionFactory.GetParameter("@TargetLocation", mTargetLocation, string.Empty, "Sql"));
            parametersArray.Add(ConnectionFactory.GetParameter("@TargetFolderName", mTargetFolderName, string.Empty, "Sql"));
            parametersArray.Add(ConnectionFactory.GetParameter("@RemoveFiles", mRemoveFiles, false, "Sql"));

            if (updateType == BusinessBaseUpdateType.Insert)
                parametersArray.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));

            return (IDataParameter[])parametersArray.ToArray(typeof(IDataParameter));
        }

        #endregion

        #region Not Implemented Methods
        /// <summary>
        /// Left empty, so a refetch request does nothing for this type.
        /// </summary>
        protected override void ReFetch()
        {
            
        }


        public override string FriendlyName
        {
            // Also used as the attachment name in the message that SetError builds.
            get { return this.Name; }
        }
        #endregion

        #region properties not needing setters

        public IAttachmentSProcProvider SProcNames
        {
            get { return mSProcNames; }
            // Also points the item collection's Parent back at this object.
            set 
            { 
                mSProcNames = value;
                mAttachmentItems.Parent = this;
            }
        }

        protected override string DeleteSProcName
        {
            // These read mSProcNames directly and fail if it has not been set.
            get { return mSProcNames.DeleteAttachmentByPK; }
        }

        protected override string InsertSProcName
        {
            get { return mSProcNames.InsertAttachment; }
        }

        protected override string UpdateSProcName
        {
            get { return mSProcNames.UpdateAttachmentByID; }
        }
        #endregion

    }
}
