using System;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Linq;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// Holds the standards linked to one incident. Add and Remove silently ignore items already
    /// present or already absent.
    /// </summary>
    [Serializable]
    public class IncidentRelatedStandardsCollection : BacchusBusinessCollectionBase
    {
        #region Indexer

        public IncidentRelatedStandard this[int index]
        {
            get { return this.List[index] as IncidentRelatedStandard; }
        }

        #endregion

        #region Add/Remove/Contains/ContainsDeleted

        /// <summary>
        /// Copies the IDs and descriptions of other standards into new children, so the source
        /// items stay untouched.
        /// </summary>
        public void Add(IncidentRelatedStandardsCollection existingStandards)
        {
            foreach (IncidentRelatedStandard standard in existingStandards)
            {
                IncidentRelatedStandard child = AddNewIncidentAreaOfStandard(standard.ID);
                child.StandardDescription = standard.StandardDescription;
            }
        }

        /// <summary>
        /// Contains compares object references, so a second object with the same standard ID is
        /// still added.
        /// </summary>
        public void Add(IncidentRelatedStandard item)
        {
            if (!Contains(item))
                this.List.Add(item);
        }

        /// <summary>
        /// A standard ID of -1 means no standard has been chosen yet.
        /// </summary>
        public IncidentRelatedStandard AddNewIncidentAreaOfStandard()
        {
            return this.AddNewIncidentAreaOfStandard(-1);
        }

        /// <summary>
        /// Create a new <see cref="IncidentRelatedStandard"/> with the specified record ID.
        /// </summary>
        /// <param name="standardID">ID of the new record to be created.</param>
        /// <returns>Created <see cref="IncidentRelatedStandard"/> instance</returns>
        public IncidentRelatedStandard AddNewIncidentAreaOfStandard(int standardID)
        {
            IncidentRelatedStandard item = IncidentRelatedStandard.NewIncidentRelatedStandard(standardID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Create a new <see cref="IncidentRelatedStandard"/> based on the details taken from an existing <see cref="ROAreaOfStandard"/>.
        /// </summary>
        /// <param name="roStandard">Reference to an existing <see cref="ROAreaOfStandard"/>.</param>
        /// <returns>Created <see cref="IncidentRelatedStandard"/> instance</returns>
        public IncidentRelatedStandard AddNewIncidentAreaOfStandard(ROAreaOfStandard roStandard)
        {
            IncidentRelatedStandard item = IncidentRelatedStandard.NewIncidentRelatedStandard(roStandard.ID);
            item.StandardDescription = roStandard.FullName;
            Add(item);
            return item;
        }

        public void Remove(IncidentRelatedStandard item)
        {
            if (Contains(item))
                this.List.Remove(item);
        }

        /// <summary>
        /// Remove the standard record in the collection matching the provided ID value.
        /// </summary>
        /// <param name="ID">ID value to be matched for record removal.</param>
        public void Remove(int ID)
        {
            // Only the first match is removed. The loop breaks at once because removing an item
            // changes the list being enumerated.
            foreach (IncidentRelatedStandard child in this.Cast<IncidentRelatedStandard>().Where(child => child.ID.Equals(ID)))
            {
                Remove(child);
                break;
            }
        }


        internal bool UpdateIncidentRelatedStandards(IncidentRelatedStandardsCollection relatedStandards)
        {
            return CopyTo(relatedStandards);
        }

        public bool Contains(IncidentRelatedStandard item)
        {
            return this.Cast<IncidentRelatedStandard>().Contains(item);
        }

        public bool Contains(int ID)
        {
            return this.Cast<IncidentRelatedStandard>().Any(child => child.ID.Equals(ID));
        }

        public bool ContainsDeleted(IncidentRelatedStandard item)
        {
            // deletedList holds removed children awaiting a delete on save.
            return deletedList.Cast<IncidentRelatedStandard>().Contains(item);
        }

        public bool ContainsDeleted(int ID)
        {
            return deletedList.Cast<IncidentRelatedStandard>().Any(child => child.ID.Equals(ID));
        }

        #endregion

        #region Constructors

        private IncidentRelatedStandardsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        internal static IncidentRelatedStandardsCollection NewIncidentRelatedStandardsCollection()
        {
            return new IncidentRelatedStandardsCollection();
        }

        /// <summary>
        /// Allowed to get list only when requested as a child of the <see cref="Incident"/> object
        /// </summary>
        /// <param name="parent"><see cref="Incident"/> intance which called upon the child collection creation</param>
        /// <returns><see cref="IncidentRelatedStandardsCollection"/> instance</returns>
        internal static IncidentRelatedStandardsCollection GetIncidentRelatedStandardsCollection(Incident parent)
        {
            return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(parent.ID)) as IncidentRelatedStandardsCollection;
        }

        #endregion

        #region Persistence methods
        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public readonly int mParentID = -1;
            public Criteria(int parentID)
                : base(typeof(IncidentRelatedStandardsCollection))
            {
                this.mParentID = parentID;
            }
        }

        #endregion
        #region Fetch

        /// <summary>
        /// Initiated via the CSLA framework as the proxy delegate
        /// This should NOT be called directly
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }

        private void Fetch(Incident parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Fetch the <see cref="IncidentRelatedStandard"/> objects for the specified <see cref="Incident"/> record
        /// </summary>
        /// <param name="parentID">ID of the parent record whose related standards will be fetched</param>
        private void Fetch(int parentID)
        {
            // The connection is owned here and closed in finally, so this fetch does not share the
            // parent's transaction.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectIncidentRelatedStandardsByIncidentIDOnIncidentID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                this.List.Add(IncidentRelatedStandard.GetIncidentRelatedStandard(reader));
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
        #endregion
    }
}
