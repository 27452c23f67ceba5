/*
 * Models one attachment entry owned by a person, as a child object that reads its row from a data
 * reader, is saved through the base update routines and loads its file items lazily. A fetched
 * attachment starts with its items field set to null, so the first read of the items property
 * queries the store, while a new attachment starts with an empty items collection. On insert or
 * modify the owning Person's ID is copied into ParentID before the base update runs. The child
 * items are then updated with the same update arguments, but only if they were loaded.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People {
    /// <summary>
    /// Person Attachment business object (editable child object).
    /// </summary>
    [Serializable()]
    public class PersonAttachment : Attachment {
        #region Attributes

        /// <summary>
        /// Null means the items have not been loaded yet: new objects get an empty collection here,
        /// and Fetch clears the field through FetchChildren(false).
        /// </summary>
        [AutoObserve(), AutoDispose()]
        private PersonAttachmentItemsCollection mPersonAttachmentItemsCollection = PersonAttachmentItemsCollection.NewPersonAttachmentItemsCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// MarkAsChild makes this a CSLA child object, saved through its parent collection rather
        /// than on its own.
        /// </summary>
        private PersonAttachment() {
            this.MarkAsChild();
            RegisterToObjects();
        }

        /// <summary>
        /// Used only for new attachments, whose ID comes from Session2.NewID.
        /// </summary>
        private PersonAttachment( int ID ): this()
        {
            SetID( ID );
        }
        #endregion

        #region Properties

        /// <summary>
        /// ParentID is filled from the PersonID column by Fetch and overwritten with the owning
        /// Person's ID on insert and modify.
        /// </summary>
        public int PersonID {
            get { return ParentID; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when Parent is not a PersonAttachmentsCollection, including when it is
        /// null, because the as cast then yields null.
        /// </summary>
        public void RemoveFromCollection() {
            PersonAttachmentsCollection parent = this.Parent as PersonAttachmentsCollection;
            if (parent != null) {
                parent.Remove(this);
            }
        }

        #endregion

        #region Lazy loading attributes

        /// <summary>
        /// True for new objects from construction; false after a fetch until the items property is
        /// first read.
        /// </summary>
        public bool PersonAttachmentItemsCollectionLoaded {
            get {
                return (mPersonAttachmentItemsCollection != null);
            }
        }

        /// <summary>
        /// Files held by this person attachment, loaded on first use.
        /// </summary>
        [Visibility(VisibilityTargets.Child)]
        public PersonAttachmentItemsCollection PersonAttachmentItemsCollection {
            get {
                // The first read after a fetch loads the items by this attachment's ID and passes
                // the new collection to LazyLoadManager together with the current EditLevel.
                if (mPersonAttachmentItemsCollection == null) {
                    mPersonAttachmentItemsCollection = PersonAttachmentItemsCollection.GetPersonAttachmentItemsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mPersonAttachmentItemsCollection, EditLevel);
                }
                return mPersonAttachmentItemsCollection;
            }
        }

        /// <summary>
        /// With load true the items are read at once and RegisterToObjects runs again; with false
        /// the field is nulled so that the property getter loads the items on first use.
        /// </summary>
        void FetchChildren(bool load) {
            if (load) {
                mPersonAttachmentItemsCollection = PersonAttachmentItemsCollection.GetPersonAttachmentItemsCollection(this);
                RegisterToObjects();
            }
            else {
                mPersonAttachmentItemsCollection = null;
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// New attachments get a fresh session ID and an empty item collection that already counts
        /// as loaded.
        /// </summary>
        internal static PersonAttachment NewPersonAttachment() {
            return new PersonAttachment(Session2.NewID);
        }

        internal static PersonAttachment GetPersonAttachment(SafeDataReader reader) {
            PersonAttachment returnValue = new PersonAttachment();
            returnValue.Fetch(reader);
            return returnValue;
        }

        /// <summary>
        /// Columns are read by name, so their order in the result set does not matter. Items are
        /// left unloaded, and MarkOld flags the object as already stored rather than new.
        /// </summary>
        private void Fetch(SafeDataReader reader) {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("PersonID"));
            this.mName = reader.GetString("Name");
            this.mStorageType = (FileStorageType)reader.GetInt32("StorageType");
            this.mTargetLocation = reader.GetString("TargetLocation");
            this.mTargetFolderName = reader.GetString("TargetFolderName");
            this.mRemoveFiles = reader.GetBoolean("RemoveFiles");
            // Exactly 8 bytes of the Version column are copied into the existing VersionString
            // buffer.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mOID = this.ID;
            FetchChildren(false);
            MarkOld();
            RegisterToObjects();
        }

        #region Data Access

        /// <summary>
        /// args.Parent must be a Person; any other type makes the as cast null, and reading ID then
        /// throws NullReferenceException.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args) {
            this.SetParentID((args.Parent as Person).ID);
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args) {
            this.SetParentID((args.Parent as Person).ID);
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// Looks this attachment up by ID in the parent Person's attachment collection, and returns
        /// null when no parent server object is given.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
            if (parentServerObject != null) {
                return (parentServerObject as Person).PersonAttachmentsCollection.ItemByID(this.ID);
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Items that were never loaded after a fetch are skipped, so the save does not touch them.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args) {
            if (mPersonAttachmentItemsCollection != null) {
                mPersonAttachmentItemsCollection.Update(this, args);
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
            if (updateType == BusinessBaseUpdateType.Delete) { return base.GetParametersCollection(updateType); }
            ArrayList parameterCollection = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify) {
                parameterCollection.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }
            parameterCollection.Add(ConnectionFactory.GetParameter("@SupplierID", this.PersonID, -1));
            // Only the name is trimmed before it is sent, so a null mName would throw here.
            parameterCollection.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("@StorageType", mStorageType, -1));
            parameterCollection.Add(ConnectionFactory.GetParameter("@TargetLocation", mTargetLocation, string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("@TargetFolderName", mTargetFolderName, string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("@RemoveFiles", mRemoveFiles, false));
            return (IDataParameter[])parameterCollection.ToArray(typeof(IDataParameter));
        }

        #endregion

        /// <summary>
        /// Serializable criteria carrying this attachment's ID, built by NewCriteria.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public Criteria(int ID) : base( typeof( PersonAttachment ) )
            {
                this.mID = ID;
            }
        }

        protected override CriteriaBase NewCriteria() {
            return new PersonAttachment.Criteria( ID );
        }

        protected override void ReFetch() {
            
        }

        public override string FriendlyName {
            get { return Name; }
        }

        /// <summary>
        /// Exposes the person-specific items through the base attachment type, so reading it
        /// triggers the same lazy load as the typed property.
        /// </summary>
        [Visibility(VisibilityTargets.Child)]
        public override AttachmentItemsCollection AttachmentItems {
            get { return PersonAttachmentItemsCollection; }
        }
        #endregion

    }
}
