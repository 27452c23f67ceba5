/*
 * A child business object that holds one attachment's settings together with its collection of
 * attachment items. The settings are name, storage type, target location, folder name and
 * remove-files flag. NewSingleAttachment gives a fresh session ID. The GetSingleAttachment
 * overloads read the fields from a data reader, either by position or by prefixed column name, and
 * then load the items using the stored-procedure provider given to the factory. The column prefix
 * chosen at creation shapes both the reader column names and the parameter names written by
 * AddAttachmentParameters. Saving reuses the parent's server object and passes the update on to
 * the items collection.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class SingleAttachment : Attachment, ISupportAttachmentItems
	{
		/// <summary>
		/// Supplies stored-procedure names to the items collection; every factory method throws
		/// ArgumentNullException when it is null.
		/// </summary>
		private IAttachmentSProcProvider mSProcNames;
	    /// <summary>
	    /// Put in front of "Attachment..." in column and parameter names; the shorter factory
	    /// overloads pass an empty string.
	    /// </summary>
	    private string mColumnPrefix;

		[AutoObserve]
		[AutoDispose]
		private AttachmentItemsCollection2 mAttachmentItems = AttachmentItemsCollection2.NewAttachmentItemsCollection();

		/// <summary>
		/// Marked as a child so it is saved through its parent, then registered for object
		/// notifications.
		/// </summary>
		private SingleAttachment()
		{
			MarkAsChild();
			RegisterToObjects();
		}
		private SingleAttachment(int ID) : this()
		{
			SetID(ID);
		}

		[Visibility(VisibilityTargets.ALL)]
		public override AttachmentItemsCollection AttachmentItems
		{
			get { return mAttachmentItems; }
		}

		public void SetConcurrencyError()
		{
			SetAttachmentItemsCollectionConcurrencyRule();
		}
		public IAttachmentSProcProvider SProcNames
		{
			get { return mSProcNames; }
		}

		public bool HasFiles
		{
			get { return mAttachmentItems.Count > 0; }
		}
		#region New Methods
		public static SingleAttachment NewSingleAttachment(IAttachmentSProcProvider sprocNames)
	    {
			return NewSingleAttachment(sprocNames, "");
	    }

		public static SingleAttachment NewSingleAttachment(IAttachmentSProcProvider sprocNames, string columnPrefix)
		{
			if (sprocNames == null)
			{
				throw new ArgumentNullException("sprocNames");
			}
			// A new object takes its ID from Session2.NewID, while fetched objects take it from
			// the reader.
			SingleAttachment result = new SingleAttachment(Session2.NewID);
            result.mSProcNames = sprocNames;
		    result.mColumnPrefix = columnPrefix;
            // Only the new path hands the provider to the existing items collection; the fetch
            // paths replace the collection with one loaded using mSProcNames.
            result.mAttachmentItems.SProcNames = result.mSProcNames;
			return result;
		}
		#endregion

		#region Get Methods
		public static SingleAttachment GetSingleAttachment(SafeDataReader reader, int startIndex, IAttachmentSProcProvider sprocNames)
		{
            return GetSingleAttachment(reader, startIndex, sprocNames, "");
		}

		public static SingleAttachment GetSingleAttachment(SafeDataReader reader, int startIndex, IAttachmentSProcProvider sprocNames, string columnPrefix)
		{
			if (sprocNames == null)
			{
				throw new ArgumentNullException("sprocNames");
			}
			SingleAttachment result = new SingleAttachment();
			result.mSProcNames = sprocNames;
		    result.mColumnPrefix = columnPrefix;
			result.FetchViaIndex(reader, startIndex);
			return result;
		}

		public static SingleAttachment GetSingleAttachment(SafeDataReader reader, IAttachmentSProcProvider sprocNames)
		{
            return GetSingleAttachment(reader, sprocNames, "");
		}
		public static SingleAttachment GetSingleAttachment(SafeDataReader reader, IAttachmentSProcProvider sprocNames, string columnPrefix)
		{
			if (sprocNames == null)
			{
				throw new ArgumentNullException("sprocNames");
			}
			SingleAttachment result = new SingleAttachment();
			result.mSProcNames = sprocNames;
		    result.mColumnPrefix = columnPrefix;
			result.Fetch(reader, true);
			return result;
		}

		#endregion

		#region Data Access

		/// <summary>
		/// There is no separate save of the attachment fields here: it takes the parent's server
		/// object, is marked old, and then updates its items against the parent.
		/// </summary>
		protected internal override void DoDataPortalUpdate(UpdateEventArgs updateArgs)
		{
			updateArgs.ServerObject = updateArgs.ParentServerObject;
			MarkOld();
            if (mAttachmentItems != null)
				mAttachmentItems.Update(updateArgs.Parent, updateArgs);
		}
	    
		#endregion

		#region Overridden Protected Members
		/// <summary>
		/// The ID always comes from column 0 whatever startIndex is; the five attachment columns
		/// are read one after another from startIndex, so startIndex 4 reads columns 4 to 8 as
		/// name, storage type, location, folder and remove flag.
		/// </summary>
		internal void FetchViaIndex(SafeDataReader reader, int startIndex)
		{
			SetID(reader.GetInt32(0));
			mName = reader.GetString(startIndex++);
			FileStorageType storageType = (FileStorageType)reader.GetInt32(startIndex++);
			// An unknown storage type throws InvalidDataException with a localized message, and
			// the fetch stops before the items are loaded.
			if (ValidStorageType(storageType))
			{
				mStorageType = storageType;
			}
			else
			{
				throw new InvalidDataException(string.Format(BOStrings.GetResourceString("SInvalidFileStorageType"), storageType));
			}
			mTargetLocation = reader.GetString(startIndex++);
			mTargetFolderName = reader.GetString(startIndex++);
			mRemoveFiles = reader.GetBoolean(startIndex);
			AfterFetch();
			// Items load after the fields, with this object as parent, so mSProcNames must already
			// be set, as the factories do before calling fetch.
			mAttachmentItems = AttachmentItemsCollection2.GetAttachmentItemsCollection(this, mSProcNames);
			MarkOld();
			RegisterToObjects();
		}

		/// <summary>
		/// Column names come from the prefix: with prefix "Supplier" it reads
		/// "SupplierAttachmentName" and so on, while the ID column is always the plain "ID".
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			mName = reader.GetString(string.Format("{0}AttachmentName", mColumnPrefix));
			FileStorageType storageType = (FileStorageType)reader.GetInt32(string.Format("{0}AttachmentStorageType", mColumnPrefix));
			if (ValidStorageType(storageType))
			{
				mStorageType = storageType;
			}
			else
			{
				throw new InvalidDataException(string.Format(BOStrings.GetResourceString("SInvalidFileStorageType"), storageType));
			}
			mTargetLocation = reader.GetString(string.Format("{0}AttachmentTargetLocation", mColumnPrefix));
			mTargetFolderName = reader.GetString(string.Format("{0}AttachmentTargetFolderName", mColumnPrefix));
			mRemoveFiles = reader.GetBoolean(string.Format("{0}AttachmentRemoveFiles", mColumnPrefix));
			AfterFetch();
			mAttachmentItems = AttachmentItemsCollection2.GetAttachmentItemsCollection(this, mSProcNames);
			MarkOld();
			RegisterToObjects();
		}

		protected override void ReFetch()
		{
		}

	    public override string FriendlyName
	    {
	        get { return Name; }
	    }

	    #endregion

		#region ISupportAttachmentItems Members

		public void AddAttachmentParameters(System.Collections.ArrayList existingParameters)
		{
		    existingParameters.Add(ConnectionFactory.GetParameter(String.Format("@{0}AttachmentName", mColumnPrefix), mName.Trim(), String.Empty));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("@{0}AttachmentStorageType", mColumnPrefix), mStorageType, -1));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("@{0}AttachmentTargetLocation", mColumnPrefix), mTargetLocation, String.Empty));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("@{0}AttachmentTargetFolderName", mColumnPrefix), mTargetFolderName, String.Empty));
            existingParameters.Add(ConnectionFactory.GetParameter(String.Format("@{0}AttachmentRemoveFiles", mColumnPrefix), mRemoveFiles, false));
		}

		#endregion

		/// <summary>
		/// Adds field paths in the form "typeName.AttachmentX", joined by a dot and built from the
		/// given type name rather than the column prefix.
		/// </summary>
		public static void AddToSelectProperties(string typeName, QueryBuilder.FieldCollection list)
		{
		    list.Add(String.Format("{0}.AttachmentName", typeName));
            list.Add(String.Format("{0}.AttachmentStorageType", typeName));
            list.Add(String.Format("{0}.AttachmentTargetLocation", typeName));
            list.Add(String.Format("{0}.AttachmentTargetFolderName", typeName));
            list.Add(String.Format("{0}.AttachmentRemoveFiles", typeName));
		}
		public void CopyValuesTo(Attachment updated)
		{
			base.CopyValuesTo(updated);
		}

        /// <summary>
        /// True only when every item here has an item in the other with the same DisplayFileName
        /// and the same FileSize, the counts match and the friendly names match. The count check
        /// catches extra items on the compared side: {a.txt 10} against {a.txt 10, b.txt 5} passes
        /// the loop and then fails on count. With duplicate names, only the first match found is
        /// compared.
        /// </summary>
        public bool AttachmentEquals(SingleAttachment comparedAttachment)
        {
            var attachmentItems = AttachmentItems.Cast<AttachmentItem>().ToList();
            var comparedAttachmentItems = comparedAttachment.AttachmentItems.Cast<AttachmentItem>().ToList();
            foreach (AttachmentItem attachmentItem in attachmentItems)
            {
                AttachmentItem comparedAttachmentItem =
                    comparedAttachmentItems.FirstOrDefault(a => a.DisplayFileName.Equals(attachmentItem.DisplayFileName));

                if (comparedAttachmentItem == null || !comparedAttachmentItem.FileSize.Equals(attachmentItem.FileSize))
                {
                    return false;
                }
            }

            if (attachmentItems.Count != comparedAttachmentItems.Count ||
                !FriendlyName.Equals(comparedAttachment.FriendlyName))
            {
                return false;
            }
            return true;
        }
	}
}
