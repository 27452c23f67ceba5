using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// The files of an <see cref="Attachment"/>. The checksum of the IsIndex flags taken at fetch
    /// time tells, on save, whether another user changed the items meanwhile.
    /// </summary>
    [Serializable]
    public class AttachmentItemsCollection : BacchusBusinessListBase<AttachmentItemsCollection, AttachmentItem>
    {
        /// <summary>
        /// Stays empty until CalculateChecksum runs, so a new collection has an empty checksum.
        /// </summary>
        protected string mChecksum = string.Empty;
        private IAttachmentSProcProvider mSProcNames;
        [NotUndoable]
        private bool mValidating;

        protected AttachmentItemsCollection()
        {
        }

        internal static AttachmentItemsCollection NewAttachmentItemsCollection()
        {
            return new AttachmentItemsCollection();
        }

        /// <summary>
        /// Loads the items of the parent attachment with the procedure names given.
        /// </summary>
        internal static AttachmentItemsCollection GetAttachmentItemsCollection(IBacchusGenericBusinessBase parent, IAttachmentSProcProvider sprocNames)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            if (sprocNames == null) throw new ArgumentNullException("sprocNames");

            AttachmentItemsCollection items = new AttachmentItemsCollection();
            // This must be set before Fetch, because FetchSprocName reads the procedure names.
            items.mSProcNames = sprocNames;
            items.Fetch(parent.ID);
            return items;
        }

        internal IAttachmentSProcProvider SProcNames
        {
            set { mSProcNames = value; }
        }

        protected override void HandleParentSet()
        {
            ISupportAttachmentItems owner = Parent as ISupportAttachmentItems;
            // The current names are kept when the parent is of another type or has none.
            if (owner != null && owner.SProcNames != null)
                mSProcNames = owner.SProcNames;
        }

        public AttachmentItem AddNewAttachmentItem()
        {
            return AddNewAttachmentItem(string.Empty, string.Empty, string.Empty, 0, DateTime.MinValue);
        }

        public AttachmentItem AddNewAttachmentItem(string sourcePath, string fileName, string relativePath, long fileSize, DateTime modifiedDate)
        {
            AttachmentItem item = AttachmentItem.NewAttachmentItem();
            item.SourceLocation = sourcePath;
            item.DisplayFileName = fileName;
            item.RelativePath = relativePath;
            item.FileSize = fileSize;
            // "g" is the culture's short date and time. The parameterless overload passes
            // DateTime.MinValue, which gives the first day of year 1 at midnight.
            item.ModifiedDate = modifiedDate.ToString("g");
            // New items share the collection's procedure names so they can save themselves.
            item.SProcNames = mSProcNames;
            Add(item);
            return item;
        }

        public void CalculateChecksum()
        {
            mChecksum = ConcurrencyUtils.GenerateMD5Checksum(this, "IsIndex");
        }

        /// <summary>
        /// Called when the attachment's storage type changes: display paths are worked out again.
        /// </summary>
        internal void InvalidateItemPaths()
        {
            foreach (AttachmentItem item in this)
                item.mDisplayPathIsValid = false;
        }

        /// <summary>
        /// Clears IsIndex on every item but the new index.
        /// </summary>
        internal void ValidateIndex(AttachmentItem newIndex)
        {
            // Re-entry guard: clearing IsIndex below may lead back here, and the guard stops the
            // loop.
            if (mValidating)
                return;
            mValidating = true;
            try
            {
                foreach (AttachmentItem item in this)
                {
                    // The new index is found by reference, so it keeps its flag even when another
                    // item compares equal to it.
                    if (!ReferenceEquals(item, newIndex) && item.IsIndex)
                        item.IsIndex = false;
                }
            }
            finally
            {
                mValidating = false;
            }
        }

        #region Data Access

        protected override string FetchSprocName
        {
            get { return mSProcNames.FetchAttachmentItemsByID; }
        }

        protected override void Fetch(SafeDataReader reader)
        {
            base.Fetch(reader);
            // The checksum is taken after all rows are loaded, so it covers the IsIndex values as
            // fetched.
            CalculateChecksum();
        }

        protected override AttachmentItem PopulateChildObject(SafeDataReader reader)
        {
            AttachmentItem item = AttachmentItem.GetAttachmentItem(reader);
            item.SProcNames = mSProcNames;
            return item;
        }

        protected override AttachmentItemsCollection GetServerCollection(IBacchusGenericBusinessBase parentServerObject)
        {
            ISupportAttachmentItems owner = parentServerObject as ISupportAttachmentItems;
            return owner != null ? owner.AttachmentItems : null;
        }

        protected override void CheckConcurrency(IBacchusGenericBusinessBase parentObject, AttachmentItemsCollection serverCollection)
        {
            // Any difference from the server copy's checksum marks the parent. The cast requires
            // the parent to implement ISupportAttachmentItems.
            if (serverCollection.mChecksum != mChecksum)
                ((ISupportAttachmentItems)parentObject).SetConcurrencyError();
        }

        protected override void CopyChecksum(AttachmentItemsCollection coll)
        {
            // Takes over the other collection's checksum so the next concurrency check compares
            // against it.
            mChecksum = coll.mChecksum;
        }

        #endregion
    }
}
