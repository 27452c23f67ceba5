/*
 * Holds the CustomerAttachment children of one Customer. GetCustomerAttachmentsCollection passes a
 * Criteria with the customer's ID through Session2, which calls back into DataPortal_Fetch. That
 * method runs the select procedure and turns each row into an attachment whose items are still
 * unloaded. Add skips entries already present, comparing with Equals, while Remove, Contains and
 * ContainsDeleted scan either the live list or the base's deletedList.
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
	#region CustomerAttachmentsCollection

	[Serializable()]
	public class CustomerAttachmentsCollection	: AttachmentsCollection
	{
		#region indexer

		/// <summary>
		/// Returns null instead of throwing if the entry at index is not a CustomerAttachment.
		/// </summary>
		new public CustomerAttachment this[int index]
		{
			get
			{
				return List[index] as CustomerAttachment;
			}
		}
		#endregion

		#region Collection impl

		//override to add your own signature
		public void Add(CustomerAttachment item)
		{
			if(!Contains(item))List.Add(item);
		}

		//override to add your own signature
		public CustomerAttachment AddNewCustomerAttachment()
		{
			// A new attachment gets a fresh session ID and starts with an empty item collection.
			CustomerAttachment item = CustomerAttachment.NewCustomerAttachment();
			Add(item);
			return item;
		}

		//override to add your own signature
		public void Remove(CustomerAttachment item)
		{
			if(Contains(item))List.Remove(item);
		}

		/// <summary>
		/// Removes the first attachment with a matching ID. The break stops enumeration as soon as
		/// the list has changed.
		/// </summary>
		public void Remove(int ID)
		{
			foreach(CustomerAttachment item in List)
			{
				if(item.ID.Equals(ID) )
				{
					Remove(item);
					break;
				}
			}
		}

		//override to add your own signature
		public bool Contains(CustomerAttachment item)
		{
			foreach(CustomerAttachment attachmentItem in List)
			{
				if(attachmentItem.Equals(item))
					return true;
			}
			return false;
		}

		public bool Contains(int ID)
		{
			foreach(CustomerAttachment item in List)
			{
				if(item.ID.Equals(ID) )
					return true;
			}
			return false;
		}

		//override to add your own signature
		public bool ContainsDeleted(CustomerAttachment item)
		{
			// Checks only deletedList, which holds attachments that have been removed but not yet
			// deleted in the database.
			foreach(CustomerAttachment attachmentItem in deletedList)
			{
				if(attachmentItem.Equals(item))
					return true;
			}
			return false;
		}

		public bool ContainsDeleted(int ID)
		{
			foreach(CustomerAttachment item in deletedList)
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
		private CustomerAttachmentsCollection()
		{
			// Enables sorting and searching on the list, and MarkAsChild makes the owning Customer
			// save this collection.
			AllowSort = true;
			AllowFind = true;
			MarkAsChild() ;
		}

		internal static CustomerAttachmentsCollection NewCustomerAttachmentsCollection()
		{
			return new CustomerAttachmentsCollection();
		}

		internal static CustomerAttachmentsCollection GetCustomerAttachmentsCollection(Customer parent)
		{
			return Session2.Instance().GetList(new Criteria(parent.ID)) as CustomerAttachmentsCollection;
		}

		#endregion

		#region DataPortal Hooks

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = criteria as Criteria;
			// Only the parent customer ID from the private Criteria is used to select rows.
			Fetch(crit.mParentID);
		}

		private void Fetch(Customer parent)
		{
			Fetch(parent.ID);
		}

		private void Fetch(int parentID)
		{
			// The reader and the connection are closed in finally blocks even when building an
			// attachment throws. Unlike the items collection, no checksum is calculated after
			// loading.
			using(IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using(SafeDataReader reader = new SafeDataReader(
							  helper.ExecuteReader(connection, "SelectCustomerAttachmentsByCustomerIDOnCustomerID", new object[]{parentID})
							  ))
					{
						try
						{
							while(reader.Read())
							{
								// Each attachment is built through GetCustomerAttachment, which
								// does not load that attachment's items yet.
								List.Add(CustomerAttachment.GetCustomerAttachment(reader));
							}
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

		#region AddNewAttachment


		/// <summary>&lt;value&gt;AddNewAttachment&lt;/value&gt;
		/// AddNewAttachment</summary>
		public override Attachment AddNewAttachment()
		{
			// Same as AddNewCustomerAttachment, but returned as the base Attachment type for
			// shared attachment code.
			CustomerAttachment item = CustomerAttachment.NewCustomerAttachment();
			Add(item);
			return item;
		}
		#endregion

		#region Criteria

		/// <summary>
		/// Carries the parent customer's ID. The -1 default is always overwritten by the
		/// constructor.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;
			public Criteria(int parentID): base (typeof(CustomerAttachmentsCollection))
			{
				mParentID = parentID;
			}
		}

		#endregion
	}
	#endregion
}
