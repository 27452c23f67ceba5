using System;
using System.Data;
using System.Diagnostics;

using CSLA;
using CSLA.Data;
using CSLA.Server;

using GotDotNet.ApplicationBlocks;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;



namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Provides an editable collection of AttachmentItem objects and establishes common
    /// CSLA business collection functionality
    /// </summary>
    [Serializable]
    public class AttachmentItemsCollection2 : AttachmentItemsCollection
    {
        #region Private Fields

        IAttachmentSProcProvider mSProcNames;
        #endregion

        #region Constructors
        private AttachmentItemsCollection2()
        {
            AllowSort = true;
            AllowFind = true;

            // A child collection; it is saved through its owning object.
            MarkAsChild();
        }
        #endregion

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="index">The index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        public new AttachmentItem this[int index]
        {
            get
            {
                return (AttachmentItem)List[index];
            }
        }

        /// <summary>
        /// Adds a new attachment item to the attachment collection.
        /// </summary>
        /// <returns>new attachment item</returns>
        public override AttachmentItem AddNewAttachmentItem()
        {
            // Empty values and DateTime.MinValue stand for "not known yet"; the caller fills them
            // in.
            return AddNewAttachmentItem(string.Empty, string.Empty, string.Empty, 0, DateTime.MinValue);
        }



        public bool Contains(int ID)
        {
            foreach (AttachmentItem ai in List)
            {
                if (ai.ID == ID)
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsDeleted(AttachmentItem item)
        {
            foreach (AttachmentItem ai in deletedList)
            {
                if (ai.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AttachmentItem ai in deletedList)
            {
                if (ai.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the item with the specified ID from the collection. 
        /// </summary>
        /// <param name="ID"></param>
        public void Remove(int ID)
        {
            foreach (AttachmentItem ai in List)
            {
                if (ai.ID == ID)
                {
                    // Only the first item with this ID is removed.
                    base.Remove(ai);
                    return;
                }
            }
        }


        protected override void HandleParentSet()
        {
            // Requires a parent implementing ISupportAttachmentItems; a single-attachment parent
            // fails this cast.
            mSProcNames = ((ISupportAttachmentItems)Parent).SProcNames;
        }

        internal IAttachmentSProcProvider SProcNames
        {
            set { mSProcNames = value; }
        }


        #region data portal methods

        internal static AttachmentItemsCollection2 NewAttachmentItemsCollection()
        {
            return new AttachmentItemsCollection2();
        }

        internal static AttachmentItemsCollection2 GetAttachmentItemsCollection(BacchusBusinessBase parent, IAttachmentSProcProvider sprocNames)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            if (sprocNames == null) throw new ArgumentNullException("sprocNames");

            // Both arguments are checked first because the criteria carries the procedure names
            // used by the fetch.
            return Session2.Instance().GetList(new Criteria(parent.ID, sprocNames)) as AttachmentItemsCollection2;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            this.mSProcNames = crit.SProcNames;
            this.Fetch(crit.ParentID);
        }

        protected virtual void Fetch(BacchusBusinessBase parent)
        {
            Fetch(parent.ID);
        }

        protected virtual void Fetch(int parentID)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(cn, mSProcNames.FetchAttachmentItemsByID, parentID)))
                    {
                        try
                        {
                            //populate collection
                            while (reader.Read())
                                List.Add(AttachmentItem2.GetAttachmentItem2(mSProcNames, reader));

                            // The checksum is taken after every row has loaded so it covers the
                            // whole saved set.
                            CalculateChecksum();
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Gets the server-side version of this object's parent.
        /// </summary>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                ISupportAttachmentItems parentObject = parentServerObject as ISupportAttachmentItems;
                if (parentObject != null)
                    return ((ISupportAttachmentItems)parentServerObject).AttachmentItems;

                ISupportSingleAttachment singleAttParentObject = parentServerObject as ISupportSingleAttachment;
                if (singleAttParentObject != null)
                {
                    return ((ISupportSingleAttachment)parentServerObject).Attachment.AttachmentItems;
                }
                // Any other parent type is a usage error; outside debugging the method still
                // returns null.
                Trace.Assert(false, "parent must implement ISupportAttachmentItems or ISupportSingleAttachment");
            }
            return null;
        }

        /// <summary>
        /// used to determine whether the object has been edited in the GUI, as well as in another thread
        /// </summary>
        /// <param name="parentObject">the current parent object</param>
        /// <param name="serverCollection">the server side version of the object being updated</param>
        protected override void CheckConcurrency(BacchusBusinessBase parentObject,
                            BacchusBusinessCollectionBase serverCollection)
        {
            AttachmentItemsCollection2 attachmentItems = serverCollection as AttachmentItemsCollection2;
            if (attachmentItems != null)
            {
                if (attachmentItems.mChecksum != mChecksum)
                {
                    ((ISupportAttachmentItems)parentObject).SetConcurrencyError();
                }
            }
        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            AttachmentItemsCollection2 totalRebateItemsCollection = coll as AttachmentItemsCollection2;
            mChecksum = totalRebateItemsCollection.mChecksum;
        }
        #endregion


        public override AttachmentItem AddNewAttachmentItem(string sourcePath, string fileName,
                                                                                        string relativePath, long fileSize, DateTime modifiedDate)
        {
            AttachmentItem2 item = AttachmentItem2.NewAttachmentItem2();
            item.SourceLocation = sourcePath;
            item.DisplayFileName = fileName;
            item.RelativePath = relativePath;
            item.FileSize = fileSize;
            // The "g" format gives a short date and time, so seconds are dropped from the stored
            // modified date.
            item.ModifiedDate = modifiedDate.ToString("g");

            //pass in the set of sproc names
            item.SProcNames = mSProcNames;

            Add(item);
            return item;
        }

        [Serializable]
        private class Criteria : DefaultCriteria
        {
            public IAttachmentSProcProvider SProcNames;

            public Criteria(int parentID, IAttachmentSProcProvider sprocNames) : base(parentID, typeof(AttachmentItemsCollection2))
            {
                this.SProcNames = sprocNames;
            }
        }
    }
}
