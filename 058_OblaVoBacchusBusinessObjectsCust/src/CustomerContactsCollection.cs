using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;


namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// CustomerContactsCollection business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerContactsCollection : BacchusBusinessCollectionBase
	{
		///<summary>
		///Returns a CustomerContact object based on id of the object. 
		///</summary>
		///<param name="ID">CustomerContact ID of the CustomerContact to be retrieved</param>
		///<returns>a CustomerContact object where <see cref="BacchusBusinessBase.ID">CustomerContact.ID</see> 
		///= <c>ID</c> or a <see langword="null" /> reference (<c>Nothing</c> in Visual Basic) 
		///if not found.</returns>
		public CustomerContact CustomerContactByID(int ID)
		{
			// Linear scan over the list, comparing by ID; the first match wins, so a duplicate ID
			// after it is never returned.
			foreach (CustomerContact i in base.List)
				if (i.ID.Equals(ID))
					return i;

			return null;
		}

		///<summary>
		///Returns the value at the specified index.
		///</summary>
		///<value>This property uses the index parameter to locate the value in the
		///collection</value>
		public CustomerContact this[int index]
		{
			// The "as" cast yields null rather than throwing if the slot holds something other
			// than a CustomerContact; an out-of-range index still throws.
			get { return base.List[index] as CustomerContact; }
		}
		
		///<summary>
		///Adds a (CustomerContact) to the collection. 
		///</summary>
		///<remarks>The CustomerContact to be added. Will be added to end of the list</remarks>
		///<param name="item">CustomerContact object to add</param>
		public void Add(CustomerContact item)
		{
			// Duplicates are rejected using Contains, which compares with Equals, so adding the
			// same contact twice leaves one entry.
			if (!Contains(item))
			{
				base.List.Add(item);
			}
		}
		
		///<summary>
		///Add a new CustomerContact to the collection.
		///</summary>
		///<returns>A new CustomerContact object</returns>
		public CustomerContact AddNewCustomerContact()
		{
			CustomerContact customerContact = CustomerContact.NewCustomerContact();
			// Goes through Add so the new contact gets the same duplicate check as any other item.
			Add(customerContact);
			return customerContact;
		}
		
		///<summary>
		///Removes a CustomerContact from the collection
		///Method will be called from BacchusBusinessBase when CustomerContact is deleted.
		///</summary>
		public void Remove(CustomerContact item)
		{
			if (Contains(item))
			{
				// Guarded by Contains so removing an item that is absent does nothing instead of
				// reaching the underlying list.
				base.List.Remove(item);
			}
		}
		
		///<summary>
		///Removes a CustomerContact from the collection based on the ID of the CustomerContact.
		///</summary>
		///<param name="ID">CustomerContact ID to find, remove from collection</param>
		public void Remove(int ID)
		{
			foreach (CustomerContact customerContact in base.List)
			{
				if (customerContact.ID.Equals(ID))
				{
					// Found the item!
					Remove(customerContact);
					// Return straight after removing, because the foreach enumerator over
					// base.List must not continue once the list has changed.
					return;
				}
			}
		}	

		internal Customer GetParentCustomer()
		{
			if (base.Parent != null)
			{
				// Returns null when the parent exists but is not a Customer, so callers must
				// handle null in both cases.
				return base.Parent as Customer;
			}
			return null;
		}

		/// <summary>
		/// Gets a count of the number of non deleted contacts.
		/// </summary>
		public Int32 FilteredContactCount
		{
			get
			{
				Int32 count = 0;
				foreach (CustomerContact contact in this.List)
				{
					// Contacts flagged IsContactDeleted stay in the list but are left out of this
					// count; with three contacts and one flagged, the result is 2.
					if (!contact.IsContactDeleted) count++;
				}

				return count;
			}
		}

		///<summary>
		///Checks if the CustomerContact is in the collection
		///</summary>
		///<returns>Boolean</returns>
		///<param name="item">CustomerContact object to check</param>
		public bool Contains(CustomerContact item)
		{
			foreach (CustomerContact customerContact in base.List)
				if (customerContact.Equals(item))
					return true;
			return false;
		}
		
		///<summary>
		///Checks if the CustomerContact based on the item id is in the collection.
		///</summary>
		///<param name="ID">the CustomerContact object id to check.</param>
		public bool Contains(int ID)
		{
			foreach (CustomerContact customerContact in base.List)
				if (customerContact.ID.Equals(ID))
					return true;

			return false;
		}

		///<summary>
		///Checks if the CustomerContact is in the collection of the items removed from the collection.
		///</summary>
		///<returns>Boolean</returns>
		///<param name="item">CustomerContact object to check</param>
		public bool ContainsDeleted(CustomerContact item)
		{
			// Searches deletedList, the items removed from the collection, rather than the live
			// list.
			foreach (CustomerContact customerContact in deletedList)
				if (customerContact.Equals(item))
					return true;
			return false;
		}
		
		///<summary>
		///Checks if the CustomerContact based on the item id is in the Collection of the items removed from the collection..
		///</summary>
		///<param name="ID">the CustomerContact object id to check.</param>
		public bool ContainsDeleted(int ID)
		{
			foreach (CustomerContact customerContact in deletedList)
				if (customerContact.ID.Equals(ID))
					return true;

			return false;
		}

		#region Factory Methods

		private CustomerContactsCollection()
		{
			// Prevent direct creation
			AllowSort = true;
			AllowFind = true;
            // Marked as a child so it is saved through its parent Customer rather than on its own.
            MarkAsChild();
		}

		/// <summary>
		/// A static factory method that returns a new collection that contains no objects.
		/// </summary>
		internal static CustomerContactsCollection NewCustomerContactsCollection()
		{            
			return new CustomerContactsCollection();
		}

		/// <summary>
		/// A static factory method that returns a populated collection object.
		/// </summary>
		/// <param name="parent">The parent Customer object</param>
		/// <returns>A CustomerContactsCollection object or null if error</returns>
		internal static CustomerContactsCollection GetCustomerContactsCollection(Customer parent)
		{
			// Goes through Session2 keyed on the parent's ID, so the result may come from the
			// session rather than a fresh fetch, and the "as" cast gives null if the object is of
			// another type.
			return Session2.Instance().GetList(new Criteria(parent.ID)) as CustomerContactsCollection;
		}

		#endregion

		#region Data Access

		/// <summary>
		/// This method fetches all of the Customer contacts.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = criteria as Criteria;
			// Fetches by the ID stored in the criteria, not by a Customer object.
			Fetch(crit.mParentID);
		}

		private void Fetch(Customer parent)
		{
			Fetch(parent.ID);
		}

		private void Fetch(int parentID)
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using(SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectCustomerContactsByCustomerID", parentID)))
					{
						try 
						{
							while (reader.Read())
							{
								// Added straight to List, bypassing Add and its duplicate check,
								// because rows come from the database already distinct.
								List.Add(CustomerContact.GetCustomerContact(reader));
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
					conn.Close();
				}
			}
		}
		#endregion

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
			/// <summary>
			/// -1 stands for no parent until the constructor sets it.
			/// </summary>
			public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(CustomerContactsCollection))
			{
				this.mParentID = parentID;
			}
		}
	}
}
