/*
 * Models one file stored under a person attachment: it is read from a data reader row and saved
 * through the base insert, modify and delete routines. On insert or modify, the owning
 * PersonAttachment's ID is copied into ParentID before the base update runs.
 * GetParametersCollection builds the stored procedure arguments, and these differ between an
 * insert and a modify.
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
    /// Person Attachment Item business object (editable child object).
    /// </summary>
    [Serializable()]
    public class PersonAttachmentItem : AttachmentItem {

        #region Constructors

        /// <summary>
        /// A child object with no ID of its own yet: new items get one from Session2.NewID through
        /// the second constructor, and fetched items get theirs from the row.
        /// </summary>
        private PersonAttachmentItem() {
            this.MarkAsChild();
        }

        private PersonAttachmentItem( int ID ): this()
        {
            SetID( ID );
        }
        #endregion

        #region Factory Methods

        internal static PersonAttachmentItem NewPersonAttachmentItem() {
            return new PersonAttachmentItem(Session2.NewID);
        }

        internal static PersonAttachmentItem GetPersonAttachmentItem(SafeDataReader reader) {
            PersonAttachmentItem returnValue = new PersonAttachmentItem();
            returnValue.Fetch(reader);
            return returnValue;
        }

        /// <summary>
        /// Columns are read by name. ModifiedDate is read with the EmptyIsMin setting of the
        /// current mModifiedDate, and MarkOld flags the item as already stored.
        /// </summary>
        private void Fetch(SafeDataReader reader) {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("PersonAttachmentID"));
            mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
            mDisplayFileName = reader.GetString("DisplayFileName");
            mFileSize = reader.GetInt64("FileSize");
            mExtension = reader.GetString("Extension");
            mModifiedDate = reader.GetSmartDate("ModifiedDate",mModifiedDate.EmptyIsMin);
            mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
            // Exactly 8 bytes of the Version column are copied into the existing VersionString
            // buffer.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mOID = this.ID;
            MarkOld();
        }

        #region Data Access

        /// <summary>
        /// args.Parent must be a PersonAttachment, or the as cast yields null and reading ID
        /// throws.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args) {
            this.SetParentID((args.Parent as PersonAttachment).ID);
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args) {
            this.SetParentID((args.Parent as PersonAttachment).ID);
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// Reading the parent's items property here loads that collection if it was still unloaded,
        /// before the search by ID.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
            if (parentServerObject != null) {
                return (parentServerObject as PersonAttachment).PersonAttachmentItemsCollection.ItemByID(this.ID);
            }
            else {
                return null;
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
            if (updateType == BusinessBaseUpdateType.Delete) { return base.GetParametersCollection(updateType); }
            ArrayList parameterCollection = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify) {
                parameterCollection.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }
            parameterCollection.Add(ConnectionFactory.GetParameter("@AttachmentID", this.ParentID, -1));
            // AbsolutePath is sent from PersistedPath, not from the mAbsolutePath field that Fetch
            // fills.
            parameterCollection.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize, -1));
            parameterCollection.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty));
            // The SmartDate's DBValue is sent rather than the date itself.
            parameterCollection.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null));
            parameterCollection.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null));
            // Only a modify passes mPersistCurrentFileData, as @UseFileData.
            if (updateType == BusinessBaseUpdateType.Modify) {
                parameterCollection.Add(ConnectionFactory.GetParameter("@UseFileData", this.mPersistCurrentFileData, null));
            }
            parameterCollection.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null));
            parameterCollection.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null));
            return (IDataParameter[])parameterCollection.ToArray(typeof(IDataParameter));
        }
        #endregion

        /// <summary>
        /// Uses the relative path as the display name.
        /// </summary>
        public override string FriendlyName {
            get { return mRelativePath; }
        }

        protected override void ReFetch() {
        }

        /// <summary>
        /// Serializable criteria carrying this item's ID, built by NewCriteria.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase {
            public int mID = -1;
            public Criteria(int ID)
                : base(typeof(PersonAttachmentItem)) {
                this.mID = ID;
            }
        }

        protected override CriteriaBase NewCriteria() {
            return new PersonAttachmentItem.Criteria(ID);
        }
        #endregion
    }
}
