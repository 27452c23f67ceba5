/*
 * Holds the process links of one OtherSubject as a child collection of OtherSubjectProcess items.
 * Add skips an item that is already present, and each AddNew overload builds a link through the
 * item's factories and passes it through Add. Loading starts in
 * GetOtherSubjectProcessesCollection, which hands a Criteria carrying the parent ID to the
 * session's GetList. DataPortal_Fetch then reads every matching row into the list. Object lookups
 * use Equals and ID lookups compare only the process ID, while the ContainsDeleted pair search the
 * base class's deleted list instead of the live one.
 */
using System;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class OtherSubjectProcessesCollection : BacchusBusinessCollectionBase
    {
        #region Collection Business Properties
        /// <summary>
        /// Cast with as, so an element of another type gives null; an index outside the list still
        /// throws from List.
        /// </summary>
        public OtherSubjectProcess this[int index]
        {
            get { return List[index] as OtherSubjectProcess; }
        }

        /// <summary>
        /// Linear scan returning the first item with a matching ID, or null when none matches,
        /// including on an empty collection.
        /// </summary>
        public OtherSubjectProcess OtherSubjectProcessByID(int ID)
        {
            foreach (OtherSubjectProcess item in List)
            {
                if (item.ID.Equals(ID)) return item;
            }
            return null;
        }
        #endregion

        #region Collection Business Methods
        /// <summary>
        /// Relies on Contains, so adding an object that is already present leaves the list
        /// unchanged.
        /// </summary>
        public void Add(OtherSubjectProcess item)
        {
            if (!Contains(item))
                List.Add(item);
        }
        /// <summary>
        /// Each AddNew overload returns the child it created, even when Add did not store it
        /// because an equal item was already there.
        /// </summary>
        public OtherSubjectProcess AddNewOtherSubjectProcess()
        {
            OtherSubjectProcess child = OtherSubjectProcess.NewOtherSubjectProcess();
            this.Add(child);
            return child;
        }
        public OtherSubjectProcess AddNewOtherSubjectProcess(int processID)
        {
            OtherSubjectProcess child = OtherSubjectProcess.NewOtherSubjectProcess(processID);
            this.Add(child);
            return child;
        }
        public OtherSubjectProcess AddNewOtherSubjectProcess(int processID, string description)
        {
            OtherSubjectProcess child = OtherSubjectProcess.NewOtherSubjectProcess(processID, description);
            this.Add(child);
            return child;


        }
        /// <summary>
        /// Removing an item that is not in the list does nothing.
        /// </summary>
        public void Remove(OtherSubjectProcess item)
        {
            if (Contains(item))
                List.Remove(item);
        }
        /// <summary>
        /// Removes only the first item with the given ID and returns at once, so the foreach never
        /// moves on over a list it has just changed.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (OtherSubjectProcess item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Uses Equals, whose meaning is defined by the item's base class.
        /// </summary>
        public bool Contains(OtherSubjectProcess item)
        {
            foreach (OtherSubjectProcess cur in List)
            {
                if (cur.Equals(item))
                    return true;
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (OtherSubjectProcess cur in List)
            {
                if (cur.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Scans deletedList, the base class's store of removed items, so an item taken out of the
        /// live list can still be found here.
        /// </summary>
        public bool ContainsDeleted(OtherSubjectProcess item)
        {
            foreach (OtherSubjectProcess cur in deletedList)
            {
                if (cur.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (OtherSubjectProcess cur in deletedList)
            {
                if (cur.ID.Equals(ID))
                    return true;
            }
            return false;
        }


        #endregion

        #region Data Access

        #region Factory Methods

        /// <summary>
        /// Enables sorting and finding, and marks the collection as a child so it is saved together
        /// with its parent.
        /// </summary>
        private OtherSubjectProcessesCollection()
        {
            base.AllowSort = true;
            base.AllowFind = true;
            MarkAsChild();
        }

        internal static OtherSubjectProcessesCollection NewOtherSubjectProcessesCollection()
        {
            return new OtherSubjectProcessesCollection();
        }

        /// <summary>
        /// The as cast turns any result that is not this collection type into null.
        /// </summary>
        internal static OtherSubjectProcessesCollection GetOtherSubjectProcessesCollection(OtherSubject parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as OtherSubjectProcessesCollection;
        }
        #endregion

        #region Data Portal

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Starts at -1, but the only constructor always overwrites it with the given parent
            /// ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(OtherSubjectProcessesCollection))
            {
                mParentID = parentID;
            }
        }

        /// <summary>
        /// Takes the parent ID out of the Criteria and loads the rows for it.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            this.Fetch(crit.mParentID);
        }

        /// <summary>
        /// Opens its own connection and runs the select command for the parent ID. Each row becomes
        /// an item that is marked as already stored. Rows go into List directly, bypassing Add and
        /// its duplicate check. The nested finally blocks close the reader first and then the
        /// connection, even if a row fails to load.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, "SelectOtherSubjectProcessesByOtherSubjectIDOnOtherSubjectID", parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                List.Add(OtherSubjectProcess.GetOtherSubjectProcess(dr));

                            }
                        }
                        finally
                        {
                            dr.Close();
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
        #endregion

    }
}
