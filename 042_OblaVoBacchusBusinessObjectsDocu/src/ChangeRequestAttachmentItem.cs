/*
 * Represents one file attached to a change request, as a child object inside the change request's
 * attachment item collection. New items get an ID from Session2.NewID. Loaded items are filled
 * column by column from a reader and marked old. GetParametersCollection builds the
 * stored-procedure parameters for insert and modify, and uses the base parameters for delete.
 * GetServerObject finds the matching server-side copy by navigating from the parent change request
 * to its attachment items.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestAttachmentItem : AttachmentItem
    {
        #region Constructor

        /// <summary>
        /// Protected rather than private, so that subclasses can construct it. It is used directly
        /// by the reader factory, which then calls Fetch.
        /// </summary>
        protected ChangeRequestAttachmentItem()
        {
            MarkAsChild();
        }

        private ChangeRequestAttachmentItem(int ID) : this()
        {
            SetID(ID);
        }

        #endregion

        #region Business object properties and methods

        public int ChangeRequestID
        {
            get
            {
                // The parent ID is taken from the ChangeRequestID column during Fetch, so this
                // returns the owning change request's ID.
                return ParentID;
            }
        }

        /// <summary>
        /// Read from the IsLargeFileAttachment column. The attachment and the collection check this
        /// flag to decide whether a physical file must be deleted.
        /// </summary>
        public bool IsLargeFileAttachment { get; set; }

        #endregion

        #region Factory methods

        internal static ChangeRequestAttachmentItem NewChangeRequestAttachmentItem()
        {
            return new ChangeRequestAttachmentItem(Session2.NewID);
        }

        internal static ChangeRequestAttachmentItem GetChangeRequestAttachmentItem(SafeDataReader reader)
        {
            ChangeRequestAttachmentItem attachmentItem = new ChangeRequestAttachmentItem();
            attachmentItem.Fetch(reader);
            return attachmentItem;
        }

        #endregion

        #region Data Access - Fetch

        protected void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("ChangeRequestID"));
            mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
            mDisplayFileName = reader.GetString("DisplayFileName");
            mFileSize = reader.GetInt64("FileSize");
            mExtension = reader.GetString("Extension");
            // mModifiedDate's own EmptyIsMin setting is passed in, so an empty column is read with
            // the same empty-date convention the field already uses.
            mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
            mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
            IsLargeFileAttachment = reader.GetBoolean("IsLargeFileAttachment");
            IsUploadSuccess = reader.GetBoolean("IsUploadSuccess");

            // Copies up to 8 bytes of the Version column into VersionString, starting at offset 0
            // in both.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            mOID = ID;

            // Marking the item old last means every field set above counts as loaded data rather
            // than as edits.
            MarkOld();
        }

        /// <summary>
        /// The parent is expected to be a ChangeRequest. A null parent returns null. A parent of
        /// any other type makes the `as` cast produce null, and the member access on it would then
        /// throw.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // NOTE: parent server object will be ChangeRequest.

            if (parentServerObject != null)
            {
                return (parentServerObject as ChangeRequest).ChangeRequestAttachment.AttachmentItems.ItemByID(ID);
            }
            return null;
        }

        #endregion

        #region Data Access - Insert, Update, Delete

        protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList parameters = new ArrayList();

            // specify ID only for updates
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID));
            }

            parameters.Add(ConnectionFactory.GetParameter("@ChangeRequestID", ChangeRequestID));
            // PersistedPath is sent as @AbsolutePath, rather than the mAbsolutePath field that
            // Fetch fills.
            parameters.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize));
            parameters.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null));
            parameters.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null));

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData, null));
            }

            parameters.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null));
            parameters.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null));
            parameters.Add(ConnectionFactory.GetParameter("@IsUploadSuccess", IsUploadSuccess, null));

            // ArrayList.ToArray with a type produces a typed IDataParameter array. It throws if
            // any added element is not an IDataParameter.
            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        #endregion

        #region Business Methods

        protected override CriteriaBase NewCriteria()
        {
            // The criteria carries only this item's ID.
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
            // no need to refetch anything.
        }

        public override string FriendlyName
        {
            get
            {
                return ID.ToString();
            }
        }
        #endregion

        #region Criteria

        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Defaults to -1 until the constructor assigns the real ID.
            /// </summary>
            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(ChangeRequestAttachmentItem))
            {
                mID = ID;
            }
        }

        #endregion
    }
}
