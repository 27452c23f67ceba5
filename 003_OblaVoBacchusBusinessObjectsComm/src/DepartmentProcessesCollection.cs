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
    /// DepartmentProcessesCollection business object collection.
    /// </summary>
    [Serializable()]
    public class DepartmentProcessesCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        /// <summary>
        /// Gets a DepartmentProcess from the current Collection at the <paramref name="index"/> specified
        /// </summary>
        public DepartmentProcess this[int index]
        {
            get { return (DepartmentProcess) List[index]; }
        }

        /// <summary>
        /// Returns the DepartmentProcess with the specified key
        /// </summary>
        public DepartmentProcess DepartmentProcessByID(int ID)
        {
            foreach (DepartmentProcess item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the <see cref="DepartmentProcess"/> item to this Collection.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentProcess"/> item to add</param>
        public void Add(DepartmentProcess item)
        {
            // Duplicates by Equals are dropped silently.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Creates a new <see cref="DepartmentProcess" /> object and adds it to this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
        public DepartmentProcess AddNewDepartmentProcess()
        {
            DepartmentProcess item = DepartmentProcess.NewDepartmentProcess();
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates a new <see cref="DepartmentProcess" /> object and adds it to this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
		public DepartmentProcess AddNewDepartmentProcess(System.Int32 processID)
        {
			DepartmentProcess item = DepartmentProcess.NewDepartmentProcess(processID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates a new <see cref="DepartmentProcess" /> object and adds it to this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
		public DepartmentProcess AddNewDepartmentProcess(System.Int32 processID, string description)
        {
			DepartmentProcess item = DepartmentProcess.NewDepartmentProcess(processID, description);
            Add(item);
            return item;
        }

        /// <summary>
        /// Removes the specified <see cref="DepartmentProcess" /> object from this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentProcess" /> object to Remove</param>
        public void Remove(DepartmentProcess item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Removes the <see cref="DepartmentProcess" /> with the <paramref name="ID"/> specified from this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
        /// <param name="ID">The ID for the <see cref="DepartmentProcess" /> to remove</param>
        public void Remove(int ID)
        {
            // Removes only the first item with the given ID, and the break leaves the loop before
            // the enumerator sees the changed list.
            foreach (DepartmentProcess item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true if the specified <see cref="DepartmentProcess" /> object is in this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentProcess" /> object to check for</param>
        public bool Contains(DepartmentProcess item)
        {
            foreach (DepartmentProcess currentItem in List)
            {
                if (currentItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if a <see cref="DepartmentProcess" /> with the specified key is in this <see cref="DepartmentProcessesCollection" />.
        /// </summary>
        /// <param name="ID">The <see cref="DepartmentProcess" /> ID to check for</param>
        public bool Contains(int ID)
        {
            foreach (DepartmentProcess item in List)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the specified <see cref="DepartmentProcess" /> object is in the deleted items collection.
        /// </summary>
        /// <param name="item">The <see cref="DepartmentProcess" /> object to check for</param>
        public bool ContainsDeleted(DepartmentProcess item)
        {
            foreach (DepartmentProcess deletedItem in deletedList)
            {
                if (deletedItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if a <see cref="DepartmentProcess" /> with the specified key is in the deleted items collection.
        /// </summary>
        /// <param name="ID">The <see cref="DepartmentProcess" /> ID to check for</param>
        public bool ContainsDeleted(int ID)
        {
            foreach (DepartmentProcess deletedItem in deletedList)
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
        /// Creates a new instance of the <see cref="DepartmentProcessesCollection"/> class
        /// </summary>
        private DepartmentProcessesCollection()
        {				
            // Sorting and finding are switched on for binding, and the collection is a child that
            // is saved through its department.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DepartmentProcessesCollection"/> class
        /// </summary>
        internal static DepartmentProcessesCollection NewDepartmentProcessesCollection()
        {
            return new DepartmentProcessesCollection();
        }

        /// <summary>
        /// Creates an instance of an exisiting <see cref="DepartmentProcessesCollection"/> class
        /// </summary>
        /// <param name="parent">The <see cref="Department" /> to which this collection belongs</param>
        internal static DepartmentProcessesCollection GetDepartmentProcessesCollection(Department parent)
        {
            // Loads through the session by parent department ID; the cast gives null if the
            // session returns another type.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as DepartmentProcessesCollection;
        }		

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="DepartmentProcessesCollection"/> collection from the associated data source
        /// </summary>	
        protected override void DataPortal_Fetch(object criteria)
        {
            // The cast gives null for criteria of another type, and reading mParentID then throws.
            Criteria departmentCriteria = criteria as Criteria;
            Fetch(departmentCriteria.mParentID);
        }

        /// <summary>
        /// Encapsulates the fetching mechanism for the <see cref="DepartmentProcessesCollection"/>
        /// </summary>
        /// <param name="parentID">The ID of the parent department</param>
        private void Fetch(int parentID)
        {
            // Reads every process link row for the department; reader and connection are closed in
            // finally blocks.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
	                
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDepartmentProcessesByDepartmentIDOnDepartmentID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows bypass the duplicate check in Add.
                                List.Add(DepartmentProcess.GetDepartmentProcess(reader));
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
            /// Holds -1 until the constructor sets it.
            /// </summary>
            public int mParentID = -1;
            public Criteria (int parentID) : base (typeof(DepartmentProcessesCollection))
            {
                mParentID = parentID;
            }
        }

    }
}
