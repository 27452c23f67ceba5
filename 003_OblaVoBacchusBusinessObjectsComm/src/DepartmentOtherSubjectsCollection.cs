using System;
using System.Data;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// DepartmentOtherSubjectsCollection business object collection.
    /// </summary>
    [Serializable()]
    public class DepartmentOtherSubjectsCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        /// <summary>
        /// Gets a DepartmentOtherSubject from the current Collection at the <paramref name="index"/> specified
        /// </summary>
        public DepartmentOtherSubject this[int index]
        {
            get { return (DepartmentOtherSubject) List[index]; }
        }

        /// <summary>
        /// Returns the DepartmentOtherSubject with the specified key
        /// </summary>
        public DepartmentOtherSubject DepartmentOtherSubjectByID(int ID)
        {
            foreach (DepartmentOtherSubject item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the <see cref="DepartmentOtherSubject"/> item to this Collection.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentOtherSubject"/> item to add</param>
        public void Add(DepartmentOtherSubject item)
        {
            // Duplicates are dropped silently; Contains compares with Equals, so an item already
            // present is not added a second time.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Creates a new <see cref="DepartmentOtherSubject" /> object and adds it to this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
        public DepartmentOtherSubject AddNewDepartmentOtherSubject()
        {
            DepartmentOtherSubject item = DepartmentOtherSubject.NewDepartmentOtherSubject();
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates a new <see cref="DepartmentOtherSubject" /> object and adds it to this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
		public DepartmentOtherSubject AddNewDepartmentOtherSubject(System.Int32 otherSubjectID)
        {
			DepartmentOtherSubject item = DepartmentOtherSubject.NewDepartmentOtherSubject(otherSubjectID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates a new <see cref="DepartmentOtherSubject" /> object and adds it to this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
		public DepartmentOtherSubject AddNewDepartmentOtherSubject(System.Int32 otherSubjectID, string description)
        {
			DepartmentOtherSubject item = DepartmentOtherSubject.NewDepartmentOtherSubject(otherSubjectID, description);
            Add(item);
            return item;
        }

        /// <summary>
        /// Removes the specified <see cref="DepartmentOtherSubject" /> object from this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentOtherSubject" /> object to Remove</param>
        public void Remove(DepartmentOtherSubject item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Removes the <see cref="DepartmentOtherSubject" /> with the <paramref name="ID"/> specified from this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
        /// <param name="ID">The ID for the <see cref="DepartmentOtherSubject" /> to remove</param>
        public void Remove(int ID)
        {
            // Removes only the first item with the given ID, and the break stops the loop before
            // the list changes under the enumerator.
            foreach (DepartmentOtherSubject item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true if the specified <see cref="DepartmentOtherSubject" /> object is in this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentOtherSubject" /> object to check for</param>
        public bool Contains(DepartmentOtherSubject item)
        {
            foreach (DepartmentOtherSubject currentItem in List)
            {
                if (currentItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if a <see cref="DepartmentOtherSubject" /> with the specified key is in this <see cref="DepartmentOtherSubjectsCollection" />.
        /// </summary>
        /// <param name="ID">The <see cref="DepartmentOtherSubject" /> ID to check for</param>
        public bool Contains(int ID)
        {
            foreach (DepartmentOtherSubject item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the specified <see cref="DepartmentOtherSubject" /> object is in the deleted items collection.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentOtherSubject" /> object to check for</param>
        public bool ContainsDeleted(DepartmentOtherSubject item)
        {
            foreach (DepartmentOtherSubject deletedItem in deletedList)
            {
                if (deletedItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if a <see cref="DepartmentOtherSubject" /> with the specified key is in the deleted items collection.
        /// </summary>
        /// <param name="ID">The <see cref="DepartmentOtherSubject" /> ID to check for</param>
        public bool ContainsDeleted(int ID)
        {
            foreach (DepartmentOtherSubject deletedItem in deletedList)
            {
                if (deletedItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubjectsCollection"/> class
        /// </summary>
        private DepartmentOtherSubjectsCollection()
        {				
            // Sorting and finding are switched on for binding, and the collection is marked as a
            // child so it is saved through its parent department.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentOtherSubjectsCollection"/> class
        /// </summary>
        internal static DepartmentOtherSubjectsCollection NewDepartmentOtherSubjectsCollection()
        {
            return new DepartmentOtherSubjectsCollection();
        }

        /// <summary>
        /// Creates an instance of an exisiting <see cref="DepartmentOtherSubjectsCollection"/> class
        /// </summary>
        /// <param name="parent">The <see cref="Department" /> to which this collection belongs</param>
        internal static DepartmentOtherSubjectsCollection GetDepartmentOtherSubjectsCollection(Department parent)
        {
            // Loads through the session with the parent department ID as criteria; the cast gives
            // null if the session returns another type.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as DepartmentOtherSubjectsCollection;
        }		

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="DepartmentOtherSubjectsCollection"/> collection from the associated data source
        /// </summary>	
        protected override void DataPortal_Fetch(object criteria)
        {
            // The cast gives null for criteria of another type, and reading mParentID then throws.
            Criteria departmentCriteria = criteria as Criteria;
            Fetch(departmentCriteria.mParentID);
        }

        /// <summary>
        /// Encapsulates the fetching mechanism for the <see cref="DepartmentOtherSubjectsCollection"/>
        /// </summary>
        /// <param name="parentID">The ID of the parent department</param>
        private void Fetch(int parentID)
        {
            // Opens its own connection and reads every link row for the department; reader and
            // connection are closed in finally blocks even if a row fails to load.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
	                
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDepartmentOtherSubjectsByDepartmentIDOnDepartmentID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows go straight into List, skipping the duplicate check in Add.
                                List.Add(DepartmentOtherSubject.GetDepartmentOtherSubject(reader));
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

        [Serializable]
        class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds -1 until the constructor sets it to the parent department ID.
            /// </summary>
            public int mParentID = -1;
            public Criteria (int parentID) : base (typeof(DepartmentOtherSubjectsCollection))
            {
                mParentID = parentID;
            }
        }

    }
}
