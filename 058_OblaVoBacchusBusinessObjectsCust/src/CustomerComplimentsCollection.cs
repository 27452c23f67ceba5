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
	/// Aggregate root object for a collection of <see cref="CustomerCompliment"/>s
	/// </summary>
	[Serializable()]
	public class CustomerComplimentsCollection : BacchusBusinessCollectionBase
	{
        #region Properties, methods

        /// <summary>
        /// Retrieves the <see cref="CustomerCompliment"/> in this collection that has the
        /// given ID
        /// </summary>
        /// <returns>The <see cref="CustomerCompliment"/> with the given
        /// ID in this collection, if one is present, otherwise null.</returns>
        public CustomerCompliment CustomerComplimentByID(int ID)
        {
            foreach (CustomerCompliment customerCompliment in List)
            {
                if (customerCompliment.ID.Equals(ID))
                {
                    return customerCompliment;
                }
            }
            return null;
        }

        /// <summary>
		/// Return the <see cref="CustomerCompliment"/> at the given index
		/// within the collection
		/// </summary>
		/// <returns>A <see cref="CustomerCompliment"/> from this collection</returns>
		public CustomerCompliment this[int index]
		{
			get
			{
				return List[index] as CustomerCompliment;
			}
		}

		/// <summary>
		/// Adds the <see cref="CustomerCompliment"/> given to this collection
		/// </summary>
		/// <param name="item">The <see cref="CustomerCompliment"/> to add</param>
		public void Add(CustomerCompliment item)
		{
			// Adding the same compliment twice is ignored, with no error; equality follows
			// CustomerCompliment.Equals.
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

        public CustomerCompliment AddNewCustomerCompliment()
        {
            CustomerCompliment customerCompliment = CustomerCompliment.NewCustomerCompliment();
            Add(customerCompliment);
            return customerCompliment;
        }

		/// <summary>
		/// Removes the given <see cref="CustomerCompliment"/> from
		/// the collection
		/// </summary>
		/// <param name="item">The <see cref="CustomerCompliment"/> to remove</param>
		public void Remove(CustomerCompliment item)
		{
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

        /// <summary>
        /// Removes the <see cref="CustomerCompliment"/> with the corresponding
        /// ID value from the collection
        /// </summary>
        /// <param name="ID">ID of the <see cref="CustomerCompliment"/> to remove</param>
        public void Remove(int ID)
        {
            foreach (CustomerCompliment customerCompliment in List)
            {
                if (customerCompliment.ID.Equals(ID))
                {
                    // Breaks right after removal, because changing the list would make further
                    // enumeration throw.
                    Remove(customerCompliment);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the largest numbers from among the compliment numbers in this collection
        /// </summary>
        /// <returns>An <see cref="Int32"/> representing the largest compliment number in this
        /// return. If the collection is empty, returns -1</returns>
        internal int GetLargestComplimentNumber()
        {
            // Returns -1 when there are no compliments, so a caller adding one gets 0 as the next
            // number; with numbers 3 and 7 it returns 7.
            int largest = -1;

            foreach (CustomerCompliment customerCompliment in List)
            {
                int number = customerCompliment.Number;
                if (number > largest)
                {
                    largest = number;
                }
            }
            return largest;
        }

        /// <summary>
        /// Gets the parent customer for this collection
        /// </summary>
        /// <returns>The <see cref="Customer"/> parent for this object</returns>
        internal Customer GetParentCustomer()
        {
            if (Parent != null)
            {
                return Parent as Customer;
            }
            return null;
        }

		/// <summary>
		/// Provides access to the collection of CustomerCompliments in this collection
		/// that have been marked for deletion
		/// </summary>
		public IList DeletedCompliments
		{
			// Exposes the live deleted list, so changes made through it affect what gets deleted
			// on save.
			get { return deletedList; }
		}
        #endregion

        #region ICollection, IEnumerable Routines
        /// <summary>
        /// Is the given <see cref="CustomerCompliment"/> contained in this collection?
        /// </summary>
        /// <param name="item"><see cref="CustomerCompliment"/> to search for</param>
        /// <returns>True if the given <see cref="CustomerCompliment"/> is contained in the collection</returns>
        public bool Contains(CustomerCompliment item)
        {
            foreach (CustomerCompliment listItem in List)
            {
                if (listItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if an <see cref="CustomerCompliment"/> with the indicated
        /// value for the <b>ID</b> property is present in the collection
        /// </summary>
        /// <param name="ID">The <b>ID</b> value of the <see cref="CustomerCompliment"/>
        /// to search for</param>
        /// <returns>True if the <see cref="CustomerCompliment"/> is present in the collection,
        /// otherwise false</returns>
        public bool Contains(int ID)
        {
            foreach (CustomerCompliment customerCompliment in List)
            {
                if (customerCompliment.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the given <see cref="CustomerCompliment"/> is present in the deleted
        /// list for this collection
        /// </summary>
        /// <param name="item"><see cref="CustomerCompliment"/> to search for</param>
        /// <returns>True if the given <see cref="CustomerCompliment"/> is contained in the 
        /// deleted list for this collection, otherwise false</returns>
        public bool ContainsDeleted(CustomerCompliment item)
        {
            foreach (CustomerCompliment deletedItem in deletedList)
            {
                if (deletedItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if an <see cref="CustomerCompliment"/> with the indicated
        /// value for the <b>ID</b> property is present in the deleted list for this collection
        /// </summary>
        /// <param name="ID">The <b>ID</b> value of the <see cref="CustomerCompliment"/>
        /// to search for</param>
        /// <returns>True if the <see cref="CustomerCompliment"/> is present in the deleted list,
        /// otherwise false</returns>
        public bool ContainsDeleted(int ID)
        {
            foreach (CustomerCompliment customerCompliment in deletedList)
            {
                if (customerCompliment.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Constructor

        private CustomerComplimentsCollection()			
		{
			AllowSort = true;
			AllowFind = true;

			MarkAsChild();
		}
		#endregion

		#region Factory Methods

        internal static CustomerComplimentsCollection NewCustomerComplimentsCollection()
        {
            return new CustomerComplimentsCollection();
        }

        internal static CustomerComplimentsCollection GetCustomerComplimentsCollection(Customer parent)
        {
            // Loaded through the session with the parent ID as criteria; the result is null if the
            // session returns another type.
            return Session2.Instance().GetList(new Criteria(parent.ID))
                as CustomerComplimentsCollection;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Fetches data using the given criteria information
        /// </summary>
        /// <param name="criteria">Contains the parent's ID to use in the fetching of this collection</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria info = (Criteria)criteria;

            Fetch(info.mParentID);
        }

		private void Fetch(Customer parent)
		{
            Fetch(parent.ID);
		}

        private void Fetch(int parentID)
		{
			using (IDbConnection connection = this.CreateConnection())
			{
				connection.Open();

				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectComplimentsByCustomerID", parentID)))
					{
						try
						{
							while (reader.Read())
							{
                                // Rows are appended in the order the procedure returns them, and
                                // no duplicate check is made.
                                List.Add(CustomerCompliment.GetCustomerCompliment(reader));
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

		#region Helper classes
		/// <summary>
        /// Class to use to hold criteria for retrieving a <see cref="CustomerComplimentsCollection"/>
        /// </summary>
        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// The ID of the parent for this collection
            /// </summary>
            public int mParentID = -1;

            /// <summary>
            /// Creates a new instance of the <see cref="Criteria"/> class
            /// </summary>
            /// <param name="parentID">ID of the parent for the items in this collection</param>
            public Criteria(int parentID)
                : base(typeof(CustomerComplimentsCollection))
            {
                mParentID = parentID;
            }
        }
		#endregion
	}
}
