/*
 * Keeps the department links of one process and loads them from the database.
 * GetProcessDepartmentsCollection requests the list from the Session2 singleton with criteria
 * carrying the process ID, and DataPortal_Fetch passes that ID to Fetch, which runs a stored
 * procedure and turns each row into a ProcessDepartment. Adding goes through Add, which skips
 * items Contains already finds; lookups, removal by ID and the deleted-item checks walk their list
 * in order and stop at the first match.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using CSLA;
    using CSLA.Data;
    using OblaVo.CSLAUtils.Session;
    using GotDotNet.ApplicationBlocks.Data;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class ProcessDepartmentsCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Private, so instances come only from the factories; sorting and finding are enabled and
        /// the collection is marked as a child.
        /// </summary>
        private ProcessDepartmentsCollection()
        {
            base.AllowSort = true;
            base.AllowFind = true;
            base.MarkAsChild();
        }

        public void Add(ProcessDepartment item)
        {
            // Equality comes from each item's Equals, so a second equal item is ignored rather
            // than added.
            if (!this.Contains(item))
            {
                base.List.Add(item);
            }
        }

        /// <summary>
        /// The new child is created, passed through Add and returned to the caller.
        /// </summary>
        public ProcessDepartment AddNewProcessDepartment()
        {
            ProcessDepartment item = ProcessDepartment.NewProcessDepartment();
            this.Add(item);
            return item;
        }

        public ProcessDepartment AddNewProcessDepartment(int departmentID)
        {
            ProcessDepartment item = ProcessDepartment.NewProcessDepartment(departmentID);
            this.Add(item);
            return item;
        }

        public ProcessDepartment AddNewProcessDepartment(int departmentID, string description)
        {
            ProcessDepartment item = ProcessDepartment.NewProcessDepartment(departmentID, description);
            this.Add(item);
            return item;
        }

        public bool Contains(ProcessDepartment item)
        {
            foreach (ProcessDepartment child in base.List)
            {
                if (child.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on ID alone, unlike the overload above, which compares whole items.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (ProcessDepartment child in base.List)
            {
                if (child.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks only in the base-class deletedList, not in the live List.
        /// </summary>
        public bool ContainsDeleted(ProcessDepartment item)
        {
            foreach (ProcessDepartment child in base.deletedList)
            {
                if (child.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (ProcessDepartment child in base.deletedList)
            {
                if (child.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        internal static ProcessDepartmentsCollection GetProcessDepartmentsCollection(Process parent)
        {
            // The result is cast with as, so a list of another type comes back as null.
            return (Session2.Instance().GetList(new Criteria(parent.ID)) as ProcessDepartmentsCollection);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria criteria2 = criteria as Criteria;
            // The criteria are cast with as, and mParentID carries the process ID set by the
            // factory.
            this.Fetch(criteria2.mParentID);
        }

        private void Fetch(int parentID)
        {
            using (IDbConnection connection = base.CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // Rows come back for the one process ID; each is read into a child and added
                    // straight to List, bypassing Add's duplicate check.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectProcessDepartmentsByProcessIDOnProcessID", new object[] { parentID })))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                base.List.Add(ProcessDepartment.GetProcessDepartment(reader));
                            }
                        }
                        finally
                        {
                            // Closing in finally releases the reader, and later the connection,
                            // even when reading a row throws.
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

        internal static ProcessDepartmentsCollection NewProcessDepartmentsCollection()
        {
            return new ProcessDepartmentsCollection();
        }

        public ProcessDepartment ProcessDepartmentByID(int ID)
        {
            foreach (ProcessDepartment department in base.List)
            {
                if (department.ID.Equals(ID))
                {
                    return department;
                }
            }
            return null;
        }

        public void Remove(ProcessDepartment item)
        {
            if (this.Contains(item))
            {
                base.List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            foreach (ProcessDepartment department in base.List)
            {
                if (department.ID.Equals(ID))
                {
                    // Removes only the first department with this ID; returning at once stops the
                    // loop from continuing over a list it has just changed.
                    this.Remove(department);
                    return;
                }
            }
        }

        public ProcessDepartment this[int index]
        {
            get
            {
                // Yields null when the item at that index is not a ProcessDepartment.
                return (base.List[index] as ProcessDepartment);
            }
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Defaults to -1, but the constructor always overwrites it.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID) : base(typeof(ProcessDepartmentsCollection))
            {
                this.mParentID = parentID;
            }
        }
    }
}
