/*
 * Holds the CustomerAttachmentItem children of one CustomerAttachment. Loading starts in
 * GetCustomerAttachmentItemsCollection, which asks Session2 for a list using a Criteria that
 * carries the parent's ID. That criteria comes back into DataPortal_Fetch, which runs the select
 * procedure and builds one item per row before calling CalculateChecksum. The typed Add, Remove
 * and Contains methods scan the list and compare with Equals, so Add ignores an item that is
 * already present. The AddNewAttachmentItem overrides let shared attachment code create items
 * without knowing the concrete type.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	#region CustomerAttachmentItemsCollection

	[Serializable()]
	public class CustomerAttachmentItemsCollection	: AttachmentItemsCollection
	{
		#region indexer

		/// <summary>
		/// Returns null instead of throwing if the entry at index is not a CustomerAttachmentItem.
		/// </summary>
		new public CustomerAttachmentItem this[int index]
		{
			get
			{
				return List[index] as CustomerAttachmentItem;
			}
		}
		#endregion

		#region Collection impl

		//override to add your own signature
		public void Add(CustomerAttachmentItem item)
		{
			if(!Contains(item))List.Add(item);
		}

		//override to add your own signature
		public CustomerAttachmentItem AddNewCustomerAttachment()
		{
			return AddNewCustomerAttachment(string.Empty, string.Empty);
		}

		public CustomerAttachmentItem AddNewCustomerAttachment(string AttachmentText)
		{
			return AddNewCustomerAttachment(string.Empty, AttachmentText);
		}

		/// <summary>
		/// Creates an item with a fresh session ID and appends it through the duplicate-checking
		/// Add.
		/// </summary>
		public CustomerAttachmentItem AddNewCustomerAttachment(string AttachmentSubject, string AttachmentText)
		{
			CustomerAttachmentItem itm = CustomerAttachmentItem.NewCustomerAttachmentItem();
			Add(itm);
			return itm;
		}

		//override to add your own signature
		public void Remove(CustomerAttachmentItem item)
		{
			if(Contains(item))List.Remove(item);
		}

		/// <summary>
		/// Removes only the first item with that ID. The break ends the loop right after the list
		/// changes, so enumeration never continues over the modified list.
		/// </summary>
		public void Remove(int ID)
		{
			foreach(CustomerAttachmentItem item in List)
			{
				if(item.ID.Equals(ID) )
				{
					Remove(item);
					break;
				}
			}
		}

		//override to add your own signature
		public bool Contains(CustomerAttachmentItem item)
		{
			foreach(CustomerAttachmentItem attachmentItem in List)
			{
				if(attachmentItem.Equals(item))
					return true;
			}
			return false;
		}

		public bool Contains(int ID)
		{
			foreach(CustomerAttachmentItem item in List)
			{
				if(item.ID.Equals(ID) )
					return true;
			}
			return false;
		}

		//override to add your own signature
		public bool ContainsDeleted(CustomerAttachmentItem item)
		{
			// Searches the base's deletedList, which holds removed items still waiting to be
			// deleted, rather than the live list.
			foreach(CustomerAttachmentItem attachmentItem in deletedList)
			{
				if(attachmentItem.Equals(item))
					return true;
			}
			return false;
		}

		public bool ContainsDeleted(int ID)
		{
			foreach(CustomerAttachmentItem item in deletedList)
			{
				if(item.ID.Equals(ID) )
					return true;
			}
			return false;
		}

		#endregion

		#region Construction

		//the constructor should be private for only the FActory
		//can instantiate it
		private CustomerAttachmentItemsCollection()
		{
			// Enables sorting and searching on the list, and MarkAsChild ties saving to the owning
			// attachment.
			AllowSort = true;
			AllowFind = true;
			MarkAsChild() ;
		}

		internal static CustomerAttachmentItemsCollection NewCustomerAttachmentItemsCollection()
		{
			return new CustomerAttachmentItemsCollection();
		}

		internal static CustomerAttachmentItemsCollection GetCustomerAttachmentItemsCollection(CustomerAttachment parent)
		{
			// Session2 routes the criteria to DataPortal_Fetch. The cast returns null if the
			// result is not this collection type.
			return Session2.Instance().GetList(new Criteria(parent.ID)) as CustomerAttachmentItemsCollection;
		}
		#endregion

		#region DataPortal Hooks

		protected override void DataPortal_Fetch(object criteria)
		{
			// The criteria always arrives as this class's private Criteria, so only its parent ID
			// is used.
			Criteria crit = criteria as Criteria;
			Fetch(crit.mParentID);
		}

		private void Fetch(CustomerAttachment parent)
		{
			Fetch(parent.ID);
		}

		/// <summary>
		/// Both the reader and the connection are closed in finally blocks, so they are released
		/// even when building an item throws.
		/// </summary>
		private void Fetch(int parentID)
		{
			using(IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using(SafeDataReader reader = new SafeDataReader(
							  helper.ExecuteReader(connection, "SelectCustomerAttachmentItemsByCustomerAttachmentIDOnCustomerAttachmentID", new object[]{parentID})
							  ))
					{
						try
						{
							while(reader.Read())
							{
								List.Add(CustomerAttachmentItem.GetCustomerAttachmentItem(reader));
							}
							// Runs only after every row has been added and before the reader
							// closes. It is skipped if reading fails part-way.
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
					connection.Close();
				}
			}
		}
		#endregion

		#region AddNewAttachmentItem


		/// <summary>&lt;value&gt;AddNewAttachmentItem&lt;/value&gt;
		/// AddNewAttachmentItem</summary>
		public override AttachmentItem AddNewAttachmentItem()
		{
			// The default item has empty paths, size 0 and DateTime.MinValue as its modified date.
			return AddNewAttachmentItem("", "", "", 0, DateTime.MinValue);
		}

		/// <summary>&lt;value&gt;AddNewAttachmentItem&lt;/value&gt;
		/// AddNewAttachmentItem</summary>
		public override AttachmentItem AddNewAttachmentItem(string sourcePath, string displayFileName, string displayPath, long fileSize, DateTime modifiedDate)
		{
			// The new item is appended directly to List, skipping the duplicate check, because it
			// has a fresh ID.
			AttachmentItem item = CustomerAttachmentItem.NewCustomerAttachmentItem();
			item.SourceLocation = sourcePath;
			item.DisplayFileName = displayFileName;
			item.RelativePath = displayPath;
			item.FileSize = fileSize;
			// The date is stored as text in the general "g" format, which depends on the current
			// culture.
			item.ModifiedDate = modifiedDate.ToString("g");
			List.Add(item);
			return item;
		}
		#endregion

		#region BacchusCollectionBase Overrides
		/// <summary>
		/// Returns the server-side parent's item collection, reading its property so it loads if
		/// needed. Returns null when there is no parent.
		/// </summary>
		protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
		{
			if(parentServerObject != null)
			{
				CustomerAttachment parent	=	parentServerObject as CustomerAttachment;
				return parent.CustomerAttachmentItemsCollection;
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Criteria

		/// <summary>
		/// Carries the parent attachment's ID to DataPortal_Fetch. The -1 default is always
		/// overwritten by the constructor.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;
			public Criteria(int parentID): base (typeof(CustomerAttachmentItemsCollection))
			{
				mParentID = parentID;
			}
		}

		#endregion
	}
	#endregion
}
