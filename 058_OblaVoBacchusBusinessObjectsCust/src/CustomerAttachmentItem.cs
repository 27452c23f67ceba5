/*
 * Models one file entry inside a customer attachment. Each entry is a child row keyed by its own
 * ID, with ParentID pointing to the owning CustomerAttachment. Fetch maps a reader row onto the
 * path, name, size, date and flag fields and marks the object old. On save, the owning
 * attachment's ID is copied into ParentID, and GetParametersCollection builds the insert or modify
 * parameters, including the file bytes. Fetch reads no file contents.
 */
using System;
using System.Data;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	#region PDB

	[Serializable()]
	public class CustomerAttachmentItem	: AttachmentItem
	{
		#region only Factory can instantiate

		/// <summary>
		/// MarkAsChild ties saving to the parent collection. Only the factories construct
		/// instances.
		/// </summary>
		private CustomerAttachmentItem()
		{
			MarkAsChild() ;
		}

		private CustomerAttachmentItem(int ID) : this()
		{
			base.SetID(ID);
		}
		#endregion

		//Instantiation
		#region Factory section

		internal static CustomerAttachmentItem NewCustomerAttachmentItem()
		{
			// A new item gets a fresh ID from Session2.NewID, so it already has an identity before
			// its first insert.
			return new CustomerAttachmentItem(Session2.NewID);
		}

		internal static CustomerAttachmentItem GetCustomerAttachmentItem(SafeDataReader reader)
		{
			CustomerAttachmentItem customerAttachmentItem = new CustomerAttachmentItem();
			customerAttachmentItem.Fetch(reader);
			return customerAttachmentItem;
		}

		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("CustomerAttachmentID"));

			mAbsolutePath = reader.GetString("AbsolutePath");
			mRelativePath = reader.GetString("RelativePath");

			mDisplayFileName = reader.GetString("DisplayFileName");
			mFileSize = reader.GetInt64("FileSize");
			mExtension = reader.GetString("Extension");
			// An empty database value is turned into a date according to the current field's
			// EmptyIsMin setting.
			mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);

			mIsIndex = reader.GetBoolean("IsIndex");
			mIsEmbedded = reader.GetBoolean("IsEmbedded");

			reader.GetBytes("Version", 0, VersionString, 0, 8);
			mOID = ID;
			// Marks the item old so that its next save is a modify.
			MarkOld();
		}

		#endregion

		#region Updates
		protected override void  DoInsertUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args)
		{
			// Requires args.Parent to be a CustomerAttachment; the parent's ID becomes
			// @AttachmentID.
			SetParentID((args.Parent as CustomerAttachment).ID);
			base.DoInsertUpdate(helper, args);
		}

		protected override void  DoModifyUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as CustomerAttachment).ID);
			base.DoModifyUpdate(helper, args);
		}

		/// <summary>
		/// Looks the item up by ID in the server-side parent's collection, which loads that
		/// collection if needed. Returns null when there is no parent.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				CustomerAttachment parent	=	parentServerObject as CustomerAttachment;
				return parent.CustomerAttachmentItemsCollection.ItemByID(ID);
			}
			else
			{
				return null;
			}
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if(updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			else
			{
				ArrayList parameters	=	new ArrayList();
			
				if(updateType == BusinessBaseUpdateType.Modify)
				{
                    parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));	
				}
				//parent field
                parameters.Add(ConnectionFactory.GetParameter("@AttachmentID", ParentID, -1, "Sql"));
                // The absolute path parameter comes from PersistedPath, not from the mAbsolutePath
                // field that Fetch fills.
                parameters.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null, "Sql"));
				if(updateType == BusinessBaseUpdateType.Modify)
				{
                    // Only a modify says whether the current file data should be written.
                    parameters.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData, null, "Sql"));
				}
                parameters.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null, "Sql"));//always needed..

                parameters.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null, "Sql"));

				return (IDataParameter[]) parameters.ToArray(typeof(IDataParameter));
			}
		}

		#endregion

		public override string FriendlyName
		{
			get
			{
				// Items are displayed by their relative path.
				return this.mRelativePath;
			}
		}
		protected override void ReFetch()
		{}
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		#region Criteria

		/// <summary>
		/// Identifies one item by ID. The -1 default is always overwritten by the constructor.
		/// </summary>
		[Serializable()]
		private class Criteria	: CriteriaBase
		{
			public int mID	=	-1;
			
			public Criteria(int ID)	: base(typeof(CustomerAttachmentItem))
			{
				mID	=	ID;
			}
		}
		#endregion

	}
	#endregion
}
