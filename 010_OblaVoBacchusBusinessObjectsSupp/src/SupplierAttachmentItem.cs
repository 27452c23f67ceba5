/*
 * Represents one file attached under a supplier attachment as a child business object. It is
 * either created new with a session-issued ID or loaded from one data reader row, and it is saved
 * through the inherited attachment update path. Before an insert or modify it copies its parent ID
 * from the SupplierAttachment in the update arguments. It then builds the stored-procedure
 * parameters from its own fields, while delete uses the base parameters unchanged. GetServerObject
 * finds its counterpart by ID inside a parent server object's item collection.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierAttachmentItem : AttachmentItem
    {
        #region Construction and initialisation

        /// <summary>
        /// Every instance is marked as a child, so it is saved through its parent; both factories
        /// reach this constructor.
        /// </summary>
        private SupplierAttachmentItem()
            /* Require use of factories */
        {
            MarkAsChild();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the child mark is set before the ID.
        /// </summary>
        private SupplierAttachmentItem(int ID) : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// The new item keeps its new state until saved, because only Fetch calls MarkOld.
        /// </summary>
        internal static SupplierAttachmentItem
            NewSupplierAttachmentItem()
        {
            return new SupplierAttachmentItem(Session2.NewID);
        }

        /// <summary>
        /// Uses the parameterless constructor because the ID comes from the row in Fetch; the
        /// caller must already have advanced the reader with Read.
        /// </summary>
        internal static SupplierAttachmentItem
            GetSupplierAttachmentItem(SafeDataReader reader)
        {
            SupplierAttachmentItem sorder = new SupplierAttachmentItem();
            sorder.Fetch(reader);
            return sorder;
        }

        #endregion


        #region Private methods

        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            // The SupplierAttachmentID column becomes the parent ID.
            SetParentID(reader.GetInt32("SupplierAttachmentID"));
            mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
            mDisplayFileName = reader.GetString("DisplayFileName");
            mFileSize = reader.GetInt64("FileSize");
            mExtension = reader.GetString("Extension");
            // Reuses the field's existing EmptyIsMin setting when turning the database value into
            // a SmartDate.
            mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
            mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
            // Copies up to 8 bytes of the Version column into VersionString from offset 0, so that
            // buffer must hold at least 8 bytes.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // MarkOld flags the item as already stored, so a later save runs a modify rather than
            // an insert.
            mOID = ID;
            MarkOld();
        }

		
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as SupplierAttachment).ID);
            base.DoInsertUpdate(helper, args);
        }

        /// <summary>
        /// Applies the same parent refresh before a modify.
        /// </summary>
        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as SupplierAttachment).ID);
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// A null parent gives null; otherwise the item with this ID is looked up in the parent's
        /// item collection.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null) {
                return (parentServerObject as SupplierAttachment).SupplierAttachmentItemsCollection.ItemByID(ID);            
            }
            else {
                return null;
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);
            System.Collections.ArrayList paramCollection = new System.Collections.ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
                paramCollection.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            paramCollection.Add(ConnectionFactory.GetParameter("@AttachmentID", ParentID, -1));
            paramCollection.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), String.Empty));
            paramCollection.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), String.Empty));
            paramCollection.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), String.Empty));
            paramCollection.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize, -1));
            paramCollection.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), String.Empty));
            paramCollection.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue));
            paramCollection.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex));
            if (updateType == BusinessBaseUpdateType.Modify)
                paramCollection.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData));
            paramCollection.Add(ConnectionFactory.GetParameter("@FileData", mFileData));
            paramCollection.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded));
            // Convert ArrayList to Dataparameter[]
            return (IDataParameter[])paramCollection.ToArray(typeof(IDataParameter));
        }

        #endregion

        #region Properties

        public override string FriendlyName
        {
            get { return mRelativePath; }
        }

        #endregion

        #region Data access Functions



        protected override void ReFetch()
        {
        }

        #endregion

        #region Overidden Methods

        /// <summary>
        /// The criteria carries only this item's ID.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        #endregion
        #region Business related nested classes

        /// <summary>
        /// mID is -1 until the constructor sets it.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;

            

            public Criteria(int ID) : base(typeof(SupplierAttachmentItem))
            {
                mID = ID;
            }
            
        }

        #endregion
    }
}
