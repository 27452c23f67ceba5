/*
 * Holds the batches of one incident as a child list. It loads them through a stored procedure
 * keyed by incident ID, using criteria passed through the session's GetList. Add and Remove keep
 * the live list free of entries that are already equal, and ContainsDeleted looks in the base
 * class's deletedList. AddNewBatch creates a blank Batch and appends it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class BatchesCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        /// <summary>
        /// The cast uses as, so a non-Batch entry would come back as null.
        /// </summary>
        public Batch this[int index]
        {
            get { return List[index] as Batch; }
        }

        /// <summary>
        /// Linear search that returns the first batch with the given ID, or null when none matches.
        /// </summary>
        public Batch BatchByID(int ID)
        {
            foreach (Batch item in List)
            {
                if (item.ID == ID)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Silently skips an item already in the list, where a match is judged by Equals through
        /// Contains.
        /// </summary>
        public void Add(Batch item)
        {
            if (!(Contains(item)))
            {
                base.List.Add(item);
            }
        }

        public Batch AddNewBatch()
        {
            Batch item = Batch.NewBatch();
            Add(item);
            return item;
        }

        public void Remove(Batch item)
        {
            if (Contains(item))
            {
                base.List.Remove(item);
            }
        }

        /// <summary>
        /// Removes only the first batch with the given ID, and stops immediately afterwards. An
        /// unknown ID does nothing.
        /// </summary>
        public void Remove(int id)
        {
            foreach (Batch item in List)
            {
                if (item.ID.Equals(id))
                {
                    Remove(item);
                    return;
                }
            }
        }

        public bool Contains(Batch item)
        {
            foreach (Batch i in List)
            {
                if (i.Equals(item))
                {

                    return true;
                }
            }
            return false;
        }

        public bool Contains(int id)
        {
            foreach (Batch item in List)
            {
                if (item.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, which the base class maintains, not the live list, so a batch
        /// removed from the list can still be found here.
        /// </summary>
        public bool ContainsDeleted(Batch item)
        {
            foreach (Batch del in deletedList)
            {
                if (del.Equals(item))
                {
                    return true;
                }

            }
            return false;
        }

        public bool ContainsDeleted(int id)
        {
            foreach (Batch item in deletedList)
            {
                if (item.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Private, so instances come only from NewBatchesCollection or the DataPortal fetch path.
        /// Sorting and finding are enabled for binding.
        /// </summary>
        private BatchesCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
            RegisterToObjects();
        }

        internal static BatchesCollection NewBatchesCollection()
        {
            return new BatchesCollection();
        }

        /// <summary>
        /// Gets the incident batches object for the specified incident.
        /// </summary>
        internal static BatchesCollection GetBatchesCollection(Incident incident)
        {
            // The session's GetList receives the criteria carrying the incident ID. That criteria
            // comes back into DataPortal_Fetch below, which loads the rows.
            return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(incident.ID)) as BatchesCollection;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = (Criteria)criteria;
            Fetch(c.mParentID);
        }

        private void Fetch(Incident incident)
        {
            Fetch(incident.ID);
        }

        /// <summary>
        /// Opens its own connection, and closes it in finally even if the stored procedure or a row
        /// load throws.
        /// </summary>
        private void Fetch(int incidentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);

                    object[] paramValues = new object[1];
                    paramValues[0] = incidentID;

                    using (CSLA.Data.SafeDataReader reader = new CSLA.Data.SafeDataReader(helper.ExecuteReader(connection, "SelectBatchsByIncidentIDOnIncidentID",
                        paramValues)))
                    {
                        // Rows are added through List.Add directly, which bypasses this class's
                        // duplicate check in Add.
                        while (reader.Read())
                            List.Add(Batch.GetBatch(reader));
                        reader.Close();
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
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int parentID) :
                base(typeof(BatchesCollection))
            {
                this.mParentID = parentID;
            }

            public int mParentID = -1;
        }

        #endregion
    }
}
