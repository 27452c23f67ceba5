/*
 * Models one customer attachment as a child row that belongs to a Customer and owns a lazily
 * loaded collection of CustomerAttachmentItem rows. A new instance starts with an empty item
 * collection. A fetched instance sets that collection to null, so the
 * CustomerAttachmentItemsCollection property loads it from the database on first access. On save,
 * the insert and modify steps copy the owning Customer's ID into ParentID before the base runs.
 * GetParametersCollection then builds the stored-procedure parameters from the fields, and
 * DoUpdateChildCollections saves the items only if they were ever loaded.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	#region PDB

	[Serializable()]
	public class CustomerAttachment	: Attachment
	{
		#region DataMember

		/// <summary>
		/// New attachments keep this empty collection; Fetch replaces it with null so that the
		/// items are loaded lazily.
		/// </summary>
		[AutoObserve(), AutoDispose()]
		CustomerAttachmentItemsCollection mCustomerAttachmentItemsCollection = CustomerAttachmentItemsCollection.NewCustomerAttachmentItemsCollection();

		#endregion

		#region Construction

		/// <summary>
		/// MarkAsChild makes this object save as part of its parent collection rather than on its
		/// own. The factories are the only callers.
		/// </summary>
		private CustomerAttachment()
		{
			MarkAsChild() ;
			RegisterToObjects();
		}

		/// <summary>
		/// Used by NewCustomerAttachment, which supplies a fresh ID from Session2.NewID.
		/// </summary>
		private CustomerAttachment(int ID) : this()
		{
			SetID(ID);
		}

		#endregion

		#region Access

		/// <summary>
		/// Alias for ParentID. Fetch fills it from the CustomerID column, and each insert or modify
		/// resets it from the owning Customer.
		/// </summary>
		public int CustomerID
		{
			get 
			{
				return ParentID;
			}
		}

		/// <summary>
		/// Does nothing when Parent is not a CustomerAttachmentsCollection, for example while the
		/// object is detached.
		/// </summary>
		public void RemoveFromCollection()
		{
			CustomerAttachmentsCollection	collection	=	this.Parent as CustomerAttachmentsCollection;
			if(collection != null)collection.Remove(this);
		}

		/// <summary>
		/// True for new instances because of the field initializer. For fetched ones it stays false
		/// until the CustomerAttachmentItemsCollection property is read.
		/// </summary>
		public bool CustomerAttachmentItemsCollectionLoaded
		{
			get
			{
				return (mCustomerAttachmentItemsCollection != null);
			}
		}

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.EDefault)]
		public CustomerAttachmentItemsCollection CustomerAttachmentItemsCollection
		{
			get
			{
				// The query runs only once. Later reads return the cached collection until
				// FetchChildren(false) clears it again.
				if(mCustomerAttachmentItemsCollection == null)
				{
					mCustomerAttachmentItemsCollection = CustomerAttachmentItemsCollection.GetCustomerAttachmentItemsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mCustomerAttachmentItemsCollection, EditLevel);
				}
				return mCustomerAttachmentItemsCollection;
			}
		}
		#endregion

		#region Children Access

		/// <summary>
		/// With true, the items are read now and RegisterToObjects is called again for the new
		/// collection. With false, the field is set to null so the property does the load later;
		/// Fetch uses this path.
		/// </summary>
		private void FetchChildren(bool load)
		{
			if(load)
			{
				mCustomerAttachmentItemsCollection = CustomerAttachmentItemsCollection.GetCustomerAttachmentItemsCollection(this);
				RegisterToObjects();
			}
			else
			{
				mCustomerAttachmentItemsCollection = null;
			}
		}

		#endregion

		#region Factory

		internal static CustomerAttachment NewCustomerAttachment()
		{
			return new CustomerAttachment(Session2.NewID);
		}

		internal static CustomerAttachment GetCustomerAttachment(SafeDataReader reader)
		{
			CustomerAttachment customerAttachment = new CustomerAttachment();
			customerAttachment.Fetch(reader);
			return customerAttachment;
		}

		#endregion

		#region Private condition

		/// <summary>
		/// Maps one reader row onto the fields, then marks the object old so that a later save runs
		/// as a modify, not an insert.
		/// </summary>
		void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("CustomerID"));
			mName = reader.GetString("Name");
			mStorageType = (FileStorageType)reader.GetInt32("StorageType");
			mTargetLocation = reader.GetString("TargetLocation");
			mTargetFolderName = reader.GetString("TargetFolderName");
			mRemoveFiles = reader.GetBoolean("RemoveFiles");
			// Copies 8 bytes of the Version column, starting at offset 0, into the VersionString
			// buffer.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			mOID = ID;
			// Leaves the items unloaded. Reading a list of attachments therefore does not run one
			// item query per row.
			FetchChildren(false);
			MarkOld();
			RegisterToObjects();
		}

		/// <summary>
		/// Requires args.Parent to be a Customer; the cast's null result would make .ID throw. The
		/// parent's ID is set before the base call so the parameters carry it.
		/// </summary>
		protected override void  DoInsertUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Customer).ID);
			base.DoInsertUpdate(helper, args);
		}

		protected override void  DoModifyUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Customer).ID);
			base.DoModifyUpdate(helper, args);
		}

		/// <summary>
		/// Finds the matching attachment by ID in the server-side Customer's collection. Returns
		/// null when there is no server parent.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				Customer parent	=	parentServerObject as Customer;
				return parent.CustomerAttachmentsCollection.ItemByID(ID);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// A null collection means the items were never loaded, so there are no item changes to
		/// save.
		/// </summary>
		protected override void  DoUpdateChildCollections(UpdateEventArgs args)
		{
			if(mCustomerAttachmentItemsCollection != null)
			{
				mCustomerAttachmentItemsCollection.Update(this, args);
			}
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes use the base parameters. Any other update type builds the full field list
			// here.
			if(updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			else
			{
				ArrayList parameters	=	new ArrayList();
			
				// Only a modify sends @ID, so a modify sends seven parameters and any other type
				// sends six.
				if(updateType == BusinessBaseUpdateType.Modify)
				{
                    parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
				}
				//parent field
                parameters.Add(ConnectionFactory.GetParameter("@SupplierID", CustomerID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@StorageType", mStorageType, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@TargetLocation", mTargetLocation, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@TargetFolderName", mTargetFolderName, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@RemoveFiles", mRemoveFiles, false, "Sql"));
				return (IDataParameter[]) parameters.ToArray(typeof(IDataParameter));
			}
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(this.ID);
		}

		protected override void ReFetch()
		{}
		#endregion

		#region Overrides

		public override string FriendlyName
		{
			get
			{
				return this.Name;
			}
		}

		public override AttachmentItemsCollection AttachmentItems
		{
			get
			{
				return this.CustomerAttachmentItemsCollection;
			}
		}

		#endregion

		#region Criteria

		/// <summary>
		/// Identifies one attachment by ID. The -1 default is always overwritten by the
		/// constructor.
		/// </summary>
		[Serializable()]private class Criteria	: CriteriaBase
		{
			public int mID	=	-1;
			
			public Criteria(int ID)	: base(typeof(CustomerAttachment))
			{
				mID	=	ID;
			}
		}
		#endregion
	}
	#endregion
}
