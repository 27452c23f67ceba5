/*
 * Represents one attachment whose settings are kept in columns of its parent's row: name, storage
 * type, target location, target folder and whether files are removed. Its files are held in an
 * AttachmentItemsCollection. It loads either by column position (FetchViaIndex) or by column name
 * with an optional prefix (Fetch). Its values are written back by adding parameters, with the same
 * prefix, to the parent's own parameter list. Saving it saves only its items, and every factory
 * requires a stored-procedure provider.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Collections.Generic;

    using Csla;
    using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Exceptions;
using System.Linq;


    [Serializable()]
    public class SingleAttachment : Attachment, ISupportAttachmentItems
    {
        #region Factory Methods

        /// <summary>
        /// Goes in front of each column and parameter name and is empty by default. With prefix
        /// "Review", the name is read from "ReviewAttachmentName".
        /// </summary>
        private string mColumnPrefix;

        private SingleAttachment() {
            MarkAsChild();
            RegisterAndSubscribe();
            SetID(NewID);
        }

        public override AttachmentItemsCollection AttachmentItems {
            get { return mAttachmentItems; }
        }

        public static SingleAttachment NewSingleAttachment(IAttachmentSProcProvider sprocNames) {

			return NewSingleAttachment(sprocNames, "");
        }

        public static SingleAttachment NewSingleAttachment(IAttachmentSProcProvider sprocNames, string columnPrefix)
        {
            if (sprocNames == null) {
                throw new ArgumentNullException("sprocNames");
            }

            SingleAttachment aReturn = new SingleAttachment();
            aReturn.mSProcNames = sprocNames;
            aReturn.mColumnPrefix = columnPrefix;
            // Gives the same provider to the existing items collection. The Get factories skip
            // this step because Fetch and FetchViaIndex build that collection with the provider.
            aReturn.mAttachmentItems.SProcNames = aReturn.mSProcNames;

            return aReturn;
        }

        public static SingleAttachment GetSingleAttachment(SafeDataReader reader, int startIndex, IAttachmentSProcProvider sprocNames) {
            return GetSingleAttachment(reader, startIndex, sprocNames, "");
        }

        public static SingleAttachment GetSingleAttachment(SafeDataReader reader, int startIndex, IAttachmentSProcProvider sprocNames, string columnPrefix)
        {
            if (sprocNames == null) {
                throw new ArgumentNullException("sprocNames");
            }

            SingleAttachment aReturn = new SingleAttachment();
            aReturn.mSProcNames = sprocNames;
            aReturn.mColumnPrefix = columnPrefix;
            aReturn.FetchViaIndex(reader, startIndex);

            return aReturn;
        }

        public static SingleAttachment GetSingleAttachment(SafeDataReader reader, IAttachmentSProcProvider sprocNames)
        {
            return GetSingleAttachment(reader, sprocNames, "");
        }

        public static SingleAttachment GetSingleAttachment(SafeDataReader reader, IAttachmentSProcProvider sprocNames, string columnPrefix)
        {
            if (sprocNames == null) {
                throw new ArgumentNullException("sprocNames");
            }

            SingleAttachment aReturn = new SingleAttachment();
            aReturn.mSProcNames = sprocNames;
            aReturn.mColumnPrefix = columnPrefix;
            aReturn.Fetch(reader, true);

            return aReturn;
        }

        #endregion

        #region DataPortal

        protected internal override void DoDataPortalUpdate(UpdateEventArgs updateArgs) {

            // The parent's server object stands in for this object's, since the attachment's own
            // values are saved with the parent.
            updateArgs.ServerObject = updateArgs.ParentServerObject;

            // Mark as old, so that csla framework doesn't call Child_Insert
            MarkOld();

            if (mAttachmentItems != null) {
                mAttachmentItems.Update(updateArgs.Parent, updateArgs);

            }
        }

        #endregion

        #region Data Access

        internal void FetchViaIndex(SafeDataReader reader, int startIndex) {

            // The ID always comes from column 0, whatever startIndex is, and the five attachment
            // columns follow in order from startIndex. With startIndex 3, the name is column 3,
            // storage type 4, location 5, folder 6 and remove-files 7.
            SetID(reader.GetInt32(0));

            mName = reader.GetString(startIndex++);
           
            FileStorageType storageType = (FileStorageType)reader.GetInt32(startIndex++);

            // A storage type that is not valid stops the load with InvalidDataException instead of
            // being kept.
            if (ValidStorageType(storageType))
            {
                mStorageType = storageType;
            }
            else
            {
                throw new InvalidDataException(string.Format(Strings.SInvalidFileStorageType, storageType));
            }
            mTargetLocation = reader.GetString(startIndex++);
            mTargetFolderName = reader.GetString(startIndex++);
            // There is no increment here because this is the last column read.
            mRemoveFiles = reader.GetBoolean(startIndex);

            // Loaded attachments always count as having user-specified storage options.
            mStorageOptionsDefinition = StorageOptionsDefinition.UserSpecified;

            // Items are fetched through the provider, with this attachment passed as their owner.
            mAttachmentItems = AttachmentItemsCollection.GetAttachmentItemsCollection(this, mSProcNames);
            RegisterAndSubscribe();
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {          
            // Unlike the other columns, the ID column takes no prefix.
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString(String.Format("{0}AttachmentName", mColumnPrefix));

            FileStorageType storageType = (FileStorageType)reader.GetInt32(String.Format("{0}AttachmentStorageType", mColumnPrefix));

            if (ValidStorageType(storageType))
            {
                mStorageType = storageType;
            }
            else
            {
                throw new InvalidDataException(string.Format(Strings.SInvalidFileStorageType, storageType));
            }

            mTargetLocation = reader.GetString(String.Format("{0}AttachmentTargetLocation", mColumnPrefix));
            mTargetFolderName = reader.GetString(String.Format("{0}AttachmentTargetFolderName", mColumnPrefix));
            mRemoveFiles = reader.GetBoolean(String.Format("{0}AttachmentRemoveFiles", mColumnPrefix));

            

            mStorageOptionsDefinition = StorageOptionsDefinition.UserSpecified;

            mAttachmentItems = AttachmentItemsCollection.GetAttachmentItemsCollection(this, mSProcNames);
            RegisterAndSubscribe();
        }
       
        public void AddAttachmentParameters(ArrayList existingParameters) {

            // The name is trimmed before saving. Parameter names use the same prefix as Fetch, so
            // the values go back to the columns they were read from.
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("{0}AttachmentName", mColumnPrefix), mName.Trim(), String.Empty, "Sql"));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("{0}AttachmentStorageType", mColumnPrefix), mStorageType, -1 , "Sql"));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("{0}AttachmentTargetLocation", mColumnPrefix), mTargetLocation, String.Empty, "Sql")); 
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("{0}AttachmentTargetFolderName", mColumnPrefix), mTargetFolderName, String.Empty, "Sql"));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("{0}AttachmentRemoveFiles", mColumnPrefix), mRemoveFiles, false, "Sql"));
     }

        /// <summary>
        /// Uses the type name with a dot, not the column prefix. A typeName of "Document" adds
        /// "Document.AttachmentName" and four more fields.
        /// </summary>
        public static void AddToSelectProperties(string typeName, FieldCollection list) {

            list.Add(String.Format("{0}.AttachmentName", typeName));
            list.Add(String.Format("{0}.AttachmentStorageType", typeName));
            list.Add(String.Format("{0}.AttachmentTargetLocation", typeName));
            list.Add(String.Format("{0}.AttachmentTargetFolderName", typeName));
            list.Add(String.Format("{0}.AttachmentRemoveFiles", typeName));
        }

        /// <summary>
        /// Two attachments match when their friendly names are equal, they have the same number of
        /// items, and each current item finds an item in the other with the same display file name
        /// and file size.
        /// </summary>
        public bool AttachmentEquals(SingleAttachment comparedAttachment) {
            List<AttachmentItem> currentAttachmentItems = AttachmentItems.ToList();
            List<AttachmentItem> newAttachmentItems = comparedAttachment.AttachmentItems.ToList();

            // Full check
            if (currentAttachmentItems.Count != newAttachmentItems.Count || !this.FriendlyName.Equals(comparedAttachment.FriendlyName)) {
                return false;
            }


            foreach (var attachmentItem in currentAttachmentItems) {
                // Each current item is looked up on its own, so one item in the other list can
                // match several current items. Only the first item with that display name is
                // compared for size.
                var attachmentMatch = newAttachmentItems.FirstOrDefault(a => a.DisplayFileName.Equals(attachmentItem.DisplayFileName));

                if (attachmentMatch == null || !attachmentMatch.FileSize.Equals(attachmentItem.FileSize)) {
                    return false;
                }
            }

            return true;
        }
   }
        #endregion
}
