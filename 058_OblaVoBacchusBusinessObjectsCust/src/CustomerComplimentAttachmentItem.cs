using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Class to represent a compliment attachment item
	/// </summary>
	[Serializable()]
	public class CustomerComplimentAttachmentItem : AttachmentItem
	{
		#region Constructor
		/// <summary>
		/// Empty constructor
		/// </summary>
		/// <returns>The <see cref="CustomerComplimentAttachmentItem"/> created</returns>
		protected CustomerComplimentAttachmentItem()    // Prevent direct creation
		{
			// Marked as a child so it is saved through its parent compliment attachment rather
			// than on its own.
			MarkAsChild();
		}

        /// <summary>
        /// Constructor to create an empty attachment item with the specified ID
        /// </summary>
        /// <param name="ID">ID of the compliment attachment item</param>
        /// <returns>The <see cref="CustomerComplimentAttachmentItem"/> created</returns>
        private CustomerComplimentAttachmentItem(int ID)    // Prevent direct creation
            : this()
        {
            // The ID is set before any caller can read it, so every item built through this
            // constructor has a known identity from creation.
            SetID(ID);
        }
		#endregion

		#region Public methods and properties
		/// <summary>
		/// Returns the parent ID value
		/// </summary>
		public int ComplimentID
		{
			get { return this.ParentID; }
		}
		#endregion

		#region Factory methods
		/// <summary>
		/// Factory method to create a new attachment item.
		/// Call this method from its corresponding parent object's AddNewAttachmentItem method
		/// </summary>
		/// <param name="attachmentItem">An <see cref="AttachmentItem"/> containing all the 
		/// values and properties to initialise this attachment item with
		/// </param>
		/// <param name="type"><see cref="FileStorageType"/> indicating the type of 
		/// storage to set for this attachment item
		/// </param>
		/// <returns>The <see cref="CustomerComplimentAttachmentItem"/> created</returns>
		internal static CustomerComplimentAttachmentItem NewCustomerComplimentAttachmentItem(
			CustomerComplimentAttachmentItem attachmentItem, FileStorageType type)
		{
			CustomerComplimentAttachmentItem item = null;
			// With file streaming the copy keeps the source item's ID, so the stored file data
			// stays tied to the same record; other storage types get a fresh session ID.
			if (type == FileStorageType.FileStreaming)
			{
                item = new CustomerComplimentAttachmentItem(attachmentItem.ID);
			}
			else
			{
				item = new CustomerComplimentAttachmentItem(Session2.NewID);
			}

			// Fields are copied straight into the backing members, so no property setters or dirty
			// notifications run during the copy.
			item.mFileSize = attachmentItem.FileSize;
			item.mIsEmbedded = attachmentItem.IsEmbedded;
			item.mIsIndex = attachmentItem.IsIndex;
			item.mDisplayFileName = attachmentItem.DisplayFileName;
			item.mRelativePath = attachmentItem.RelativePath;

			item.mModifiedDate.Text = attachmentItem.ModifiedDate;
			item.mExtension = attachmentItem.Extension;
			// For a managed folder the source path is only remembered as the place to copy from;
			// for other storage types it becomes the item's own absolute path.
			if (type == FileStorageType.ManagedFolder)
			{
				item.mSourceLocation = attachmentItem.AbsolutePath;
			}
			else
			{
				item.AbsolutePath = attachmentItem.AbsolutePath;
			}

			return item;
		}
		
		/// <summary>
		/// Factory method to create a new attachment item.
		/// </summary>		
		/// <returns>The <see cref="CustomerComplimentAttachmentItem"/> created</returns>
        internal static CustomerComplimentAttachmentItem NewCustomerComplimentAttachmentItem()
        {
            return new CustomerComplimentAttachmentItem(Session2.NewID);
		}		

		/// <summary>
		/// Factory method to load a <see cref="CustomerComplimentAttachmentItem"/> from the given data reader
		/// </summary>
		/// <param name="reader">The <see cref="SafeDataReader"/> holding the <b>CustomerComplimentAttachmentItem</b>'s details</param>
		/// <returns>The <see cref="CustomerComplimentAttachmentItem"/> holding the values from the data reader provided</returns>
        internal static CustomerComplimentAttachmentItem GetCustomerComplimentAttachmentItem(SafeDataReader reader)
		{
            CustomerComplimentAttachmentItem item = new CustomerComplimentAttachmentItem();
			item.Fetch(reader);
			return item;
		}
		#endregion

		#region Data access methods
		/// <summary>
		/// Loads a <see cref="CustomerComplimentAttachmentItem"/> from the data reader
		/// </summary>
        protected void Fetch(SafeDataReader reader)
		{
			// Column names must match what the select procedure returns; a missing column makes
			// the reader throw here.
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("ComplimentID"));
			
			mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
			mDisplayFileName = reader.GetString("DisplayFileName");
			mFileSize = reader.GetInt64("FileSize");

			mExtension = reader.GetString("Extension");
			// The current EmptyIsMin setting of the existing date is passed on, so an empty
			// database value is read the same way the field already treats empties.
			mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
			
			mIsIndex = reader.GetBoolean("IsIndex");
			mIsEmbedded = reader.GetBoolean("IsEmbedded");
			
            // Copies the first 8 bytes of the row version into VersionString; it is later used for
            // the concurrency check against the server copy.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
			mOID = ID;

			// Marking as old last means the assignments above do not leave the item flagged as new
			// or dirty.
			MarkOld();
		}		

		#endregion

		#region Overrides
		/// <summary>
		/// Retrieve a <see cref="CustomerComplimentAttachmentItem"/> from the appropriate 
		/// server object
		/// </summary>
		/// <param name="parentServerObject">The parent object from which the 
		/// <see cref="CustomerComplimentAttachmentItem"/> is to be retrieved</param>
		/// <returns></returns>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Without a server parent there is nothing to compare against, so null is returned
			// instead of trying the cast.
			if (parentServerObject != null)
			{
				// Assumes the server parent is a CustomerCompliment; any other type gives a null
				// from the cast and then a NullReferenceException.
				return (parentServerObject as CustomerCompliment).CustomerComplimentAttachment.AttachmentItems.ItemByID(ID);
			}
			else
			{
				return null;
			}
		}		

		/// <summary>
		/// Gets the colleciton of parameters for insert, update or delete commands
		/// </summary>
		/// <param name="updateType">Indicates which collection is to be retrieved.</param>
		/// <returns>An array containing the requested parameters</returns>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes use only the base parameters; the field list below applies to inserts and
			// updates.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			ArrayList al = new ArrayList();
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// @ID is only sent on update, because inserts get their key from the procedure.
				al.Add(ConnectionFactory.GetParameter("@ID", ID));
			}

			al.Add(ConnectionFactory.GetParameter("@ComplimentID", ComplimentID));
		    // PersistedPath is sent rather than mAbsolutePath, so the stored path depends on the
		    // storage type and not only on the path that was read.
		    al.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty));
			al.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty));
			al.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty));
			al.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize));
			al.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty));
			al.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null));
			al.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null));

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// @UseFileData is update only; it tells the procedure whether to keep the current
				// file data or replace it with @FileData.
				al.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData, null));
			}
			al.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null));
			al.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null));
			
			return (IDataParameter[])al.ToArray(typeof(IDataParameter));
		}		

		/// <summary>
		/// Creates a new criteria object, used to retrieve a CustomerComplimentAttachmentItem
		/// </summary>
		/// <returns>The criteria created that will be used to fetch
		/// the necessary data from the database</returns>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}		

		/// <summary>
		/// Method called to fetch the latest data from the database for the 
		/// CustomerComplimentAttachmentItem
		/// </summary>
		protected override void ReFetch()
		{			
		}		

		/// <summary>
		/// Friendly name for this object
		/// </summary>
		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}
		#endregion

		#region Helper classes
		/// <summary>
		/// Class to use to hold criteria for retrieving a <see cref="CustomerComplimentAttachmentItem"/>
		/// </summary>
		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			/// <summary>
			/// The unique ID of the attachment item used in the retrieval of this object
			/// </summary>
			public int mID = -1;

			/// <summary>
			/// Creates a new instance of the <see cref="Criteria"/> class
			/// </summary>
			/// <param name="ID">Unique ID of the attachment item to retrieve</param>
			public Criteria(int ID)
                : base(typeof(CustomerComplimentAttachmentItem))
			{
				mID = ID;
			}
		}
		#endregion
	}
}
