/*
 * Holds the processes linked to one AreaOfStandard as a child collection of AreaOfStandardProcess
 * items. The parent calls GetAreaOfStandardProcessesCollection, which puts its ID in the nested
 * Criteria and goes through Session2. DataPortal_Fetch takes that ID back out, and Fetch builds
 * one item per stored procedure row. Items can then be added through Add or the AddNew overloads,
 * which ignore anything already present by Equals. Items can also be looked up or removed by
 * process ID and checked against deletedList with ContainsDeleted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Observer;

using CSLA;
using CSLA.Data;
using CSLA.Server;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.Metadata;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class AreaOfStandardProcessesCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        public AreaOfStandardProcess this[int index]
        {
            // The as cast returns null when the slot holds a different type.
            get { return List[index] as AreaOfStandardProcess; }
        }

        /// <summary>
        /// Return a AreaOfStandardProcess object for a given ID
        /// </summary>
        public AreaOfStandardProcess AreaOfStandardProcessByID(int ID)
        {
            // Walks the items in order and returns the first with the given process ID, or null if
            // none matches.
            foreach (AreaOfStandardProcess item in this)
            {
                if (item.ID.Equals(ID))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region " Add et Remove Methods "

        public void Add(AreaOfStandardProcess item)
        {
            // An item equal to one already present is silently ignored.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        public AreaOfStandardProcess AddNewAreaOfStandardProcess()
        {
            // Each AddNew overload creates the process link through the matching factory and
            // passes it to Add, so duplicates are dropped here as well. The returned object is not
            // in the collection if an equal one was already there.
            AreaOfStandardProcess item = AreaOfStandardProcess.NewAreaOfStandardProcess();
            this.Add(item);
            return item;
        }

        public AreaOfStandardProcess AddNewAreaOfStandardProcess(int processID)
        {
            AreaOfStandardProcess item = AreaOfStandardProcess.NewAreaOfStandardProcess(processID);
            this.Add(item);
            return item;
        }

        public AreaOfStandardProcess AddNewAreaOfStandardProcess(int processID, string description)
        {
            AreaOfStandardProcess item = AreaOfStandardProcess.NewAreaOfStandardProcess(processID, description);
            this.Add(item);
            return item;
        }

        public void Remove(AreaOfStandardProcess item)
        {
            // Removing an item that is not present does nothing.
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        public void Remove(int ID)
        {
            // Only the first matching item is removed; breaking right after the removal keeps the
            // loop from going on over a changed list.
            foreach (AreaOfStandardProcess item in this)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        public bool Contains(AreaOfStandardProcess item)
        {
            // Equality is decided by the item's Equals, not by comparing IDs.
            foreach (AreaOfStandardProcess dpk in this)
            {
                if (dpk.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (AreaOfStandardProcess item in this)
            {
                if (item.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(AreaOfStandardProcess item)
        {
            // Same Equals test, but run over deletedList instead of the live items.
            foreach (AreaOfStandardProcess dpk in deletedList)
            {
                if (dpk.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AreaOfStandardProcess dpk in deletedList)
            {
                if (dpk.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region " Criteria "
		
		[Serializable()]
		private class Criteria : CriteriaBase
		{
            /// <summary>
            /// Parent ID passed to DataPortal_Fetch; the constructor always replaces the -1 start
            /// value.
            /// </summary>
            public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(AreaOfStandardProcessesCollection))
			{
                mParentID = parentID;
			}
		}
		
		#endregion

        #region " Constructeur / Factory "

        private AreaOfStandardProcessesCollection()
        {
            AllowSort = true;
            AllowFind = true;
            // MarkAsChild marks the collection as belonging to its parent AreaOfStandard, after
            // sorting and finding are enabled.
            MarkAsChild();
        }

        internal static AreaOfStandardProcessesCollection NewAreaOfStandardProcessesCollection()
        {
            return new AreaOfStandardProcessesCollection();
        }

        internal static AreaOfStandardProcessesCollection GetAreaOfStandardProcessesCollection(AreaOfStandard parent)
        {
            Criteria criteria = new Criteria(parent.ID);
            // A null parent throws at parent.ID; if GetList returns another type, the as cast
            // returns null.
            return Session2.Instance().GetList(criteria) as AreaOfStandardProcessesCollection;
        }

        #endregion

        #region " Data Access Methods "

        protected override void DataPortal_Fetch(object criteria)
        {
            // A criteria object of another type leaves crit null, and the following line then
            // throws.
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }
        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // Passes the parent ID as the procedure's sole argument; for parent 4 with
                    // five matching rows, five process items are loaded.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectAreaOfStandardProcessesByAreaOfStandardIDOnAreaOfStandardID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows are added to List directly, skipping the Contains check in
                                // Add.
                                List.Add(AreaOfStandardProcess.GetAreaOfStandardProcess(reader));
                            }
                        }
                        finally
                        {
                            // These finally blocks close the reader and then the connection, even
                            // if a row fails to load.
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
    }
}
