using System;
using System.Data;
using System.Security;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// AreaOfStandardDepartmentsCollection.<br />
	/// This is a generated <see cref="AreaOfStandardDepartmentsCollection"/> business object.
	/// </summary>
	/// <remarks>
	/// Collection containing <see cref="AreaOfStandardDepartment"/> objects.</remarks>
	[Serializable]
	public class AreaOfStandardDepartmentsCollection : BacchusBusinessCollectionBase
	{
		#region Business Methods

		/// <summary>
		/// Gets an item from the collection.
		/// </summary>
		/// <param name="index">The index of the item to be returned.</param>
		/// <returns>A <see cref="AreaOfStandardDepartment"/> object.</returns>
		public AreaOfStandardDepartment this[int index]
		{
			// Returns null, not throwing, if the item at that index is not an
			// AreaOfStandardDepartment.
			get { return List[index] as AreaOfStandardDepartment; }
		}

        /// <summary>
        /// Finds a department by ID
        /// </summary>
        public AreaOfStandardDepartment AreaOfStandardDepartmentByID(int ID)
        {
            // Finds by department ID; returns null when there is no match.
            foreach (AreaOfStandardDepartment item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a <see cref="AreaOfStandardDepartment"/> item to the collection.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        public void Add(AreaOfStandardDepartment item)
        {
            // Adding an item already present does nothing, so a department is not listed twice by
            // equal items.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Creates a new AreaOfStandardDepartment and adds it to the Collection
        /// </summary>
        public AreaOfStandardDepartment AddNewAreaOfStandardDepartment()
        {
            AreaOfStandardDepartment item = AreaOfStandardDepartment.NewAreaOfStandardDepartment();
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates a new AreaOfStandardDepartment and adds it to the Collection
        /// </summary>
        public AreaOfStandardDepartment AddNewAreaOfStandardDepartment(int departmentID)
        {
            AreaOfStandardDepartment item = AreaOfStandardDepartment.NewAreaOfStandardDepartment(departmentID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates a new AreaOfStandardDepartment and adds it to the Collection
        /// </summary>
        public AreaOfStandardDepartment AddNewAreaOfStandardDepartment(int departmentID, string description)
        {
            AreaOfStandardDepartment item = AreaOfStandardDepartment.NewAreaOfStandardDepartment(departmentID, description);
            Add(item);
            return item;
        }

        /// <summary>
		/// Removes a <see cref="AreaOfStandardDepartment"/> item from the collection.
		/// </summary>
		/// <param name="item">The item to be removed.</param>
		public void Remove(AreaOfStandardDepartment item)
		{
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

        /// <summary>
        /// Only the first item with that department ID is removed; the loop returns at once so the
        /// list is never changed while being enumerated.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (AreaOfStandardDepartment item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

		/// <summary>
		/// Determines whether a <see cref="AreaOfStandardDepartment"/> item is in the collection.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns><c>true</c> if the <see cref="AreaOfStandardDepartment"/> is a collection item; otherwise, <c>false</c>.</returns>
		public bool Contains(AreaOfStandardDepartment item)
		{
            // Relies on the item's Equals, not on reference identity.
            foreach (AreaOfStandardDepartment itm in List)
            {
                if (itm.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (AreaOfStandardDepartment itm in List)
            {
                if (itm.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks through the items removed since the last save, which are still waiting to be
        /// deleted.
        /// </summary>
        public bool ContainsDeleted(AreaOfStandardDepartment item)
        {
            foreach (AreaOfStandardDepartment itm in deletedList)
            {
                if (itm.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AreaOfStandardDepartment itm in deletedList)
            {
                if (itm.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
		#endregion

		#region Factory Methods
		/// <summary>
		/// Marked as child so the collection is saved through its parent area, not alone.
		/// </summary>
		private AreaOfStandardDepartmentsCollection()
		{
			// use factory methods and do not use direct creation.

			AllowSort = true;
			AllowFind = true;
            MarkAsChild();
		}

        internal static AreaOfStandardDepartmentsCollection NewAreaOfStandardDepartmentsCollection()
        {
            return new AreaOfStandardDepartmentsCollection();
        }
        internal static AreaOfStandardDepartmentsCollection GetAreaOfStandardDepartmentsCollection(AreaOfStandard parent)
        {
            // Goes through the session, which calls DataPortal_Fetch with the area's ID.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AreaOfStandardDepartmentsCollection;
        }

		#endregion

		#region Data Access

		protected override void DataPortal_Fetch(object criteria)
		{
            // Only this collection's Criteria is expected; any other criteria gives a null that
            // fails on the next line.
            Criteria crit = criteria as Criteria;
            this.Fetch(crit.mParentID);
		}

        
		/// <summary>
		/// Reads on a connection of its own, outside any save transaction; the connection is closed
		/// even when reading throws.
		/// </summary>
		private void Fetch(int parentID)
		{
			using (IDbConnection cn = CreateConnection())
			{ 
				cn.Open();

				try
				{
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectAreaOfStandardDepartmentsByAreaOfStandardIDOnAreaOfStandardID", parentID)))
                    {
                        while (reader.Read())
                        {
                            // Added straight to the inner list, skipping the duplicate check in
                            // Add, as stored rows are unique per area and department.
                            this.List.Add(AreaOfStandardDepartment.GetAreaOfStandardDepartment(reader));
                        }
                    }
				}
				finally
				{
					cn.Close();
				}
				
			}
		}

        #endregion

        #region Exists Methods
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Starts at -1 until the constructor sets the area ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID) : base(typeof(AreaOfStandardDepartmentsCollection))
            {
                this.mParentID = parentID;   
            }
        }

        #endregion

    }
}
