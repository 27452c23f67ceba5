/*
 * Models a change request's attachment as a child object: a header row read from a reader, plus a
 * collection of attachment items that holds the actual files. Fetch reads the header columns, then
 * LoadItems replaces the default empty collection with items queried for the owning change
 * request. Saving writes nothing for the header itself; DoDataPortalUpdate points the server
 * object at the parent change request and passes the update on to the item collection. The two
 * Handle… methods delete stored physical files for large-file items after changes. For deleted
 * items they do this through the collection, and for every remaining item they do it directly.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestAttachment : Common.Attachment, ILargeAttachment
    {
        /// <summary>
        /// Starts as an empty collection so that a newly created attachment has items to add to.
        /// LoadItems replaces it when the attachment is fetched from a reader.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        protected ChangeRequestAttachmentItemsCollection mChangeRequestAttachmentItemsCollection = ChangeRequestAttachmentItemsCollection.NewChangeRequestAttachmentItemsCollection();

        /// <summary>
        /// Private, so instances come only from the two factory methods below.
        /// </summary>
        private ChangeRequestAttachment()
        {
            MarkAsChild();
            RegisterToObjects();
        }

        #region Business Object Properties

        [Visibility(VisibilityTargets.Client)]
        public override AttachmentItemsCollection AttachmentItems
        {
            get
            {
                return mChangeRequestAttachmentItemsCollection;
            }
        }

        public bool HasAttachmentItems
        {
            get
            {
                // False both when the collection is null and when it is empty.
                return AttachmentItems != null && AttachmentItems.Count > 0;
            }
        }

        public override CommonTypes.Attachment.Module Module
        {
            get
            {
                return CommonTypes.Attachment.Module.ChangeRequest;
            }
        }

        public override CommonTypes.Attachment.ObjectType ObjectType
        {
            get
            {
                return CommonTypes.Attachment.ObjectType.ChangeRequestAttachment;
            }
        }

        #endregion

        #region Business Object Methods

        /// <summary>
        /// Delegates to the collection, which tracks the items removed during its last Update. Does
        /// nothing if the collection is null.
        /// </summary>
        public void HandleDeletedIndividualLargeAttachmentPhysicalFile()
        {
            if (mChangeRequestAttachmentItemsCollection == null)
            {
                return;
            }

            mChangeRequestAttachmentItemsCollection.HandleDeletedIndividualLargeAttachmentPhysicalFile();
        }

        /// <summary>
        /// Unlike the method above, this walks the items still in the collection. For each one
        /// flagged IsLargeFileAttachment, it passes this attachment's ID, Module and ObjectType, so
        /// the item can find its stored file.
        /// </summary>
        public void HandleDeleteLargeAttachmentPhysicalFile()
        {
            if (mChangeRequestAttachmentItemsCollection == null)
            {
                return;
            }

            foreach (ChangeRequestAttachmentItem attachmentItem in mChangeRequestAttachmentItemsCollection)
            {
                if (attachmentItem.IsLargeFileAttachment)
                {
                    // Items without the large-file flag are skipped here, so their files are left
                    // untouched by this method.
                    attachmentItem.DeleteLargeAttachmentPhysicalFile(ID, Module, ObjectType);
                }
            }
        }

        #endregion

        internal static ChangeRequestAttachment NewChangeRequestAttachment()
        {
            return new ChangeRequestAttachment();
        }

        internal static ChangeRequestAttachment GetChangeRequestAttachment(SafeDataReader reader, ChangeRequest request)
        {
            // The object is built through the private constructor first, so MarkAsChild and
            // RegisterToObjects have already run when Fetch fills it.
            ChangeRequestAttachment projectAttachment = new ChangeRequestAttachment();
            projectAttachment.Fetch(reader, request);

            return projectAttachment;
        }

        #region Internal/Protected Methods

        /// <summary>
        /// The reader must be positioned on a row that has all six Attachment… and ID columns.
        /// LoadItems runs a second query for the items by the request's ID before MarkOld. The
        /// attachment is therefore marked as loaded only after its items are in place.
        /// </summary>
        protected void Fetch(SafeDataReader reader, ChangeRequest request)
        {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("AttachmentName");
            // The stored integer is cast directly to FileStorageType. A value with no matching
            // enum member still casts, without an error.
            mStorageType = (FileStorageType)reader.GetInt32("AttachmentStorageType");
            mTargetLocation = reader.GetString("AttachmentTargetLocation");
            mTargetFolderName = reader.GetString("AttachmentTargetFolderName");
            mRemoveFiles = reader.GetBoolean("AttachmentRemoveFiles");
         
            LoadItems(request);
            MarkOld();
        }

        #endregion

        #region Data Access - Update

        /// <summary>
        /// The attachment has no row of its own to write here. Only the item collection is updated,
        /// using the parent passed in the update arguments.
        /// </summary>
        protected override void DoDataPortalUpdate(UpdateEventArgs updateArgs)
        {
            // set server object to the change request object.
            updateArgs.ServerObject = updateArgs.ParentServerObject;

            // update the attachment items
            if (mChangeRequestAttachmentItemsCollection != null)
            {
                mChangeRequestAttachmentItemsCollection.Update(updateArgs.Parent, updateArgs);
            }
        }

        #endregion

        #region Business Methods

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        protected override void ReFetch()
        {
            // no need to do anything here.
        }

        public override string FriendlyName
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// Called by the item collection's CheckConcurrency when its checksum differs from the
        /// server copy. It raises the concurrency rule on the attachment items collection.
        /// </summary>
        protected internal void SetConcurrencyError()
        {
            SetAttachmentItemsCollectionConcurrencyRule();
        }

        protected virtual void InitialiseItems()
        {
            mChangeRequestAttachmentItemsCollection = ChangeRequestAttachmentItemsCollection.NewChangeRequestAttachmentItemsCollection();
        }

        /// <summary>
        /// RegisterToObjects is repeated because the field now refers to a different collection
        /// than the one present when the constructor registered.
        /// </summary>
        protected virtual void LoadItems(ChangeRequest parent)
        {
            mChangeRequestAttachmentItemsCollection = ChangeRequestAttachmentItemsCollection.GetChangeRequestAttachmentItemsCollection(parent);
            RegisterToObjects();
        }

        #endregion

        #region Copy

        /// <summary>
        /// Forwards to the base CopyValuesTo with the target instance.
        /// </summary>
        internal void CopyTo(ChangeRequestAttachment updated)
        {
            CopyValuesTo(updated);
        }

        #endregion

        #region Criteria

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(ChangeRequestAttachment))
            {
            }
        }

        #endregion
    }
}
