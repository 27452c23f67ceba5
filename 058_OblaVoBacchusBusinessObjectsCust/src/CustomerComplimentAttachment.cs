/*
 * Holds the attachment owned by a customer compliment, made of inherited settings such as name,
 * storage type and target location plus a collection of attachment items. Fetch reads the settings
 * from the compliment's own row and then loads the items for that compliment. On update the
 * attachment writes no row of its own: it points at the parent's server object and updates only
 * its items.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    [Serializable]
    public class CustomerComplimentAttachment : Attachment
    {
        /// <summary>
        /// Created at construction so AttachmentItems is never null on a new attachment; LoadItems
        /// replaces it for a fetched one.
        /// </summary>
        [AutoObserve, AutoDispose]
        protected CustomerComplimentAttachmentItemsCollection mCustomerComplimentAttachmentItemsCollection = CustomerComplimentAttachmentItemsCollection.NewCustomerComplimentAttachmentItemsCollection();

        protected CustomerComplimentAttachment () : base()
        {
            MarkAsChild();
            RegisterToObjects();
        }

        /// <summary>
        /// Returns the compliment-specific collection through the base AttachmentItemsCollection
        /// type.
        /// </summary>
        public override AttachmentItemsCollection AttachmentItems
        {
            get { return mCustomerComplimentAttachmentItemsCollection; }
        }

        public bool HasAttachmentItems
        {
            get { return AttachmentItems != null  && AttachmentItems.Count > 0; }
        }

        [Serializable]
        class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(CustomerComplimentAttachment))
            {
            }
        }

        
        /// <summary>
        /// Copies the settings field by field from another attachment and lets the item collection
        /// apply that attachment's items; it changes this instance rather than replacing it.
        /// </summary>
        public void ApplyAttachment(CustomerComplimentAttachment selectedAttachment)
        {
            mName = selectedAttachment.Name;
            mStorageType = selectedAttachment.StorageType;
            mStorageOptionsDefinition = selectedAttachment.StorageOptionsDefinition;
            mTargetLocation = selectedAttachment.TargetLocation;
            mTargetFolderName = selectedAttachment.mTargetFolderName;
            mRemoveFiles = selectedAttachment.RemoveFiles;

            mCustomerComplimentAttachmentItemsCollection.ApplyAttachmentItems(selectedAttachment.mCustomerComplimentAttachmentItemsCollection);
        }
		internal static CustomerComplimentAttachment NewCustomerComplimentAttachment()
		{
            return new CustomerComplimentAttachment();
		}

        internal static CustomerComplimentAttachment GetCustomerComplimentAttachment(SafeDataReader reader, CustomerCompliment compliment)
        {

            CustomerComplimentAttachment cca = new CustomerComplimentAttachment();
            cca.Fetch(reader, compliment);
            return cca;
        }

        /// <summary>
        /// The ID and Attachment columns come from the compliment row, so the attachment takes its
        /// ID from the compliment's ID column.
        /// </summary>
        protected void Fetch(SafeDataReader reader, CustomerCompliment compliment)
        {

            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("AttachmentName");
            mStorageType = (FileStorageType) reader.GetInt32("AttachmentStorageType");
            mTargetLocation = reader.GetString("AttachmentTargetLocation");
            mTargetFolderName = reader.GetString("AttachmentTargetFolderName");
            mRemoveFiles = reader.GetBoolean("AttachmentRemoveFiles");

            // Items are loaded before MarkOld, so the attachment is marked old only once it is
            // fully loaded.
            LoadItems(compliment);
            MarkOld();

        }

        protected override void DoDataPortalUpdate(UpdateEventArgs updateArgs)
        {
            // Points the server object at the parent's, since the attachment values are saved as
            // parameters of the compliment.
            updateArgs.ServerObject = updateArgs.ParentServerObject;

            if (mCustomerComplimentAttachmentItemsCollection != null)
            {
                mCustomerComplimentAttachmentItemsCollection.Update(updateArgs.Parent, updateArgs);
            }

        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        protected override void ReFetch()
        {
        }

          public override string FriendlyName
		{
            get { return mName; }
		}

        protected internal void SetConcurrencyError()
        {
            base.SetAttachmentItemsCollectionConcurrencyRule();
        }

        #region Initialise/Load/Save/Destroy

        protected virtual void InitialiseItems()
        {
            mCustomerComplimentAttachmentItemsCollection = CustomerComplimentAttachmentItemsCollection.NewCustomerComplimentAttachmentItemsCollection();
        }

        /// <summary>
        /// RegisterToObjects runs again after the collection is replaced, so the new collection is
        /// registered as well.
        /// </summary>
        protected virtual void LoadItems(CustomerCompliment parent)
        {
            mCustomerComplimentAttachmentItemsCollection = CustomerComplimentAttachmentItemsCollection.GetCustomerComplimentAttachmentItemsCollection(parent);
            RegisterToObjects();
        }


        #endregion

        /// <summary>
        /// Gives CustomerCompliment.CopyValuesTo access to the protected CopyValuesTo.
        /// </summary>
        internal void CopyTo(CustomerComplimentAttachment updated)
        {
            CopyValuesTo(updated);
        }
    }
}
