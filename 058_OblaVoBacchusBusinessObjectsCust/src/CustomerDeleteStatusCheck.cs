using System;
using System.Data;
using System.Collections;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// CustomerDeleteStatusCheck business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerDeleteStatusCheck : BacchusReadOnlyBase
	{

		/// <summary>
		/// Only true when customer rows, contact rows, or a contact's person reference point at
		/// this customer.
		/// </summary>
		private bool mIsReferenced;
		private ArrayList mManageAttachmentsToDelete;



		
		/// <summary>
		/// This class is used to define the criteria of the Session object.  
		/// It is used to tell the Session object which object to use to 
		/// retrieve the information.  It can also artificially create
		/// a key to store the collection so that the GetCollection
		/// method can efficiently retrieve a saved collection.
		/// </summary>
		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			public Customer mCustomer;

			public Criteria(Customer customer) : base(typeof(CustomerDeleteStatusCheck))
			{
				this.mCustomer = customer;
			}
		}

		private CustomerDeleteStatusCheck()
		{
			// Prevent direct creation
			this.mManageAttachmentsToDelete = new ArrayList();
		}
		#region Business Properties

		/// <summary>
		/// Allows read only access to the mVariable.
		/// </summary>
		public bool IsReferenced
		{
			get {return mIsReferenced; }
		}


		/// <summary>
		/// Gets the list of items that need to be deleted from the database.
		/// </summary>
		public ArrayList ManagedAttachmentsToDelete
		{
			get
			{
				return this.mManageAttachmentsToDelete;
			}
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// A factory method that loads a <see cref="CustomerDeleteStatusCheck"/> object, based on the given parameters.
		/// </summary>
		/// <param name="customer">The Customer</param>
		/// <returns>A <see cref="CustomerDeleteStatusCheck"/> object</returns>
		public static CustomerDeleteStatusCheck GetCustomerDeleteStatusCheck(
			Customer customer)
		{
			Criteria criteria = new Criteria(customer);
			return Session2.Instance().GetObject(criteria) as CustomerDeleteStatusCheck;
		}

		#endregion

		#region Data Access
		/// <summary>
		/// This method fetches the information from the SQL Server and 
		/// sets up the CustomerDeleteStatusCheck object.  
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			Fetch(crit.mCustomer);
		}

		private void Fetch(Customer customer)
		{
			using(IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					GetCustomerDeleteInfo(conn,helper,customer);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Order matters: the reference checks run first, and the attachment paths are read only
		/// when nothing refers to the customer.
		/// </summary>
		private void GetCustomerDeleteInfo(IDbConnection conn, AdoHelper helper, Customer customer)
		{
			bool isReferenced;

			using(SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "CountCustomerReferences", customer.ID)))
			{
				isReferenced = false;
				try
				{
					// Check to see if the Customer is referenced in other tables.
					if (reader.Read())
					{
						isReferenced = (reader.GetInt32(0) > 0);
					}

					// Check to see if any other areas are referencing any of the customer's contacts.  
					if (!isReferenced)
					{
						// The second result set holds references to the customer's contacts; it is
						// read only if the first count was zero.
						reader.NextResult();
						if (reader.Read())
						{
							isReferenced = (reader.GetInt32(0) > 0);
						}
					}
				}
				finally
				{
					// Close the reader here, we don't need it any more.
					reader.Close();
				}
			}

			if (isReferenced == false)
			{
				ArrayList pman = new ArrayList();
				// Touching CustomerContactsCollection may load the contacts, so this step can hit
				// the database again.
				foreach (CustomerContact contact in customer.CustomerContactsCollection)
				{
					pman.Add(contact.ID);
				}
				
				//  See if any of the contacts have a reference in the database.  This is usually indicative of
				//  another dependancy in the database for a contact we're deleting.
				PersonRefStatusRO personRefStatus = PersonRefStatusRO.GetConflictStatus(pman);
				
				if (personRefStatus.RefStatus == PersonRefStatus.IsReferenced)
				{
					isReferenced = true;
				}
			}
			mIsReferenced = isReferenced;

			// Only fetch the additional information about whether any managed attachments will need
			// to be deleted if the Customer has not been referenced.  If the Customer has been referenced
			// they will not be allowed to delete the Customer - so no need to do the extra work.
			if (mIsReferenced == false)
			{
				// Run only after the references reader has been closed, because both readers share
				// the same connection.
				using(SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectCustomerLinkedAttachmentPaths", customer.ID)))
				{
					try
					{
						// The procedure is expected to return three result sets of paths; all
						// three are merged.
						PopulateDeleteInfo(reader, 3);
					}
					finally
					{
						reader.Close();
					}
				}
			}
		}

		private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, int resultSetCount)
		{
			// Keyed by path, so the same path twice is merged into one entry.
			SortedList attachmentPaths = new SortedList();

			for (int resultNo=0;resultNo<resultSetCount;resultNo++)
			{
				while (attachmentPathsReader.Read())
				{
					string path = attachmentPathsReader.GetString(0);

					attachmentPaths[path] = true;
				}

				attachmentPathsReader.NextResult();
			}
			
			foreach (DictionaryEntry attachmentPath in attachmentPaths)
			{
				// Inserting each entry at index 0 reverses the sorted order, so the list ends up
				// in descending path order.
				this.mManageAttachmentsToDelete.Insert(0, new PathDeleteInfo((string) attachmentPath.Key));
			}
		}
		#endregion
	}
}
