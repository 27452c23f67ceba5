/*
 * Holds the other-subject links of one process as a child list that its owner saves. Add and the
 * AddNew overloads refuse any item that Contains already finds by Equals. Fetch instead adds every
 * database row for a parent ID directly. Lookups by ID scan the list linearly, and the
 * ContainsDeleted overloads scan the base deletedList instead. Loading runs through the session:
 * the factory wraps the parent's ID in a Criteria, and DataPortal_Fetch unwraps it before calling
 * Fetch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CSLA;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// SelfLoadEditableChildListBase
    /// </summary>
    [Serializable]
	public partial class ProcessOtherSubjectsCollection : BacchusBusinessCollectionBase
	{
        #region indexer
        /// <summary>
        /// Hides the base indexer so callers get a typed ProcessOtherSubject without casting.
        /// </summary>
        public new ProcessOtherSubject this[int index]
        {
            get { return List[index] as ProcessOtherSubject; }
        }

        /// <summary>
        /// Returns the first item whose ID matches, or null when none does.
        /// </summary>
        public ProcessOtherSubject ProcessOtherSubjectByID(int ID)
        {
            foreach (ProcessOtherSubject obj in List)
                if (obj.ID.Equals(ID))
                    return obj;
            return null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// An item that Equals one already present is ignored rather than added a second time.
        /// </summary>
        public void Add(ProcessOtherSubject item)
        {
            if (!Contains(item))
            {
                List.Add(item);
            }
        }
		
        /// <summary>
        /// Each AddNew overload creates the child through the matching factory and passes it to
        /// Add. The created object is returned even when Add skipped it as a duplicate.
        /// </summary>
        public ProcessOtherSubject AddNewProcessOtherSubject()
        {
            ProcessOtherSubject newObject = ProcessOtherSubject.NewProcessOtherSubject();
            Add(newObject);
            return newObject;
        }

        public ProcessOtherSubject AddNewProcessOtherSubject(int otherSubjectID)
        {
            ProcessOtherSubject newObject = ProcessOtherSubject.NewProcessOtherSubject(otherSubjectID);
            Add(newObject);
            return newObject;
        }

        public ProcessOtherSubject AddNewProcessOtherSubject(int otherSubjectID, string description)
        {
            ProcessOtherSubject newObject = ProcessOtherSubject.NewProcessOtherSubject(otherSubjectID, description);
            Add(newObject);
            return newObject;
        }

        public void Remove(ProcessOtherSubject item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }
        /// <summary>
        /// Removes only the first item with the given ID. The break is required because Remove
        /// changes List while the foreach is still enumerating it.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (ProcessOtherSubject obj in List)
                if (obj.ID.Equals(ID))
                {
                    Remove(obj);
                    break;
                }
        }
        public bool Contains(ProcessOtherSubject item)
        {
            foreach (ProcessOtherSubject obj in List)
                if (obj.Equals(item))
                    return true;
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (ProcessOtherSubject obj in List)
                if (obj.ID.Equals(ID))
                    return true;
            return false;
        }

        /// <summary>
        /// Searches deletedList, the base collection's list of removed children, rather than the
        /// live list.
        /// </summary>
        public bool ContainsDeleted(ProcessOtherSubject item)
        {
            foreach (ProcessOtherSubject obj in deletedList)
                if (obj.Equals(item))
                    return true;
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (ProcessOtherSubject obj in deletedList)
                if (obj.ID.Equals(ID))
                    return true;
            return false;
        }
        #endregion

        #region Factory methods
        /// <summary>
        /// Marked as a child so that it is saved through its owner, with sorting and finding turned
        /// on.
        /// </summary>
        private ProcessOtherSubjectsCollection()
        { /* require use of factory methods */
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        internal static ProcessOtherSubjectsCollection NewProcessOtherSubjectsCollection()
        {
            return new ProcessOtherSubjectsCollection();
        }

        /// <summary>
        /// Loads through the session rather than straight from the database. The Criteria carries
        /// parent.ID, which DataPortal_Fetch reads back to call Fetch.
        /// </summary>
        internal static ProcessOtherSubjectsCollection GetProcessOtherSubjectsCollection(Process parent)
        {
            return Session.Session2.Instance().GetList(new Criteria(parent.ID)) as ProcessOtherSubjectsCollection;
        }
        
        #endregion

        #region Data Access

        #region Server-side code

        /// <summary>
        /// The criteria must be this class's Criteria; any other object leaves criteria1 null.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria criteria1 = criteria as Criteria;
            Fetch(criteria1.mParentID);
        }

        /// <summary>
        /// Load a ProcessOtherSubjestCollection collection from the database given the owner's id.
        /// </summary>
        /// <param name="parentID">Owner id</param>
        private void Fetch(int parentID)
        {
            // The reader and the connection are each closed in a finally block and also disposed
            // by using, so both are released even when reading a row throws.
            using (IDbConnection connection = base.CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectProcessOtherSubjectsByProcessIDOnProcessID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows go straight into List and bypass Add's duplicate check.
                                // Each item arrives marked old, with its ParentID taken from the
                                // row.
                                List.Add(ProcessOtherSubject.GetProcessOtherSubject(reader));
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

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The -1 default is always replaced, because the only constructor assigns parentID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(ProcessOtherSubjectsCollection))
            {
                this.mParentID = parentID;
            }


        }

        #endregion
        #endregion
	}
    
}
