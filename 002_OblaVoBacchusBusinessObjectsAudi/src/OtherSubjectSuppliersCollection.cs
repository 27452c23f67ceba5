/*
 * Collects the supplier links of one OtherSubject as a child collection of OtherSubjectSupplier
 * items. The add methods build links through the item's factories, and Add refuses an item that is
 * already present. GetOtherSubjectSuppliersCollection obtains a filled collection by giving the
 * session's GetList a Criteria with the parent ID. DataPortal_Fetch then loads each matching row.
 * Lookups run by object through Equals or by supplier ID, and the ContainsDeleted methods check
 * the base class's deleted list.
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
    public class OtherSubjectSuppliersCollection : BacchusBusinessCollectionBase
    {
        #region Collection Business Properties
        /// <summary>
        /// The as cast gives null for an element of another type; an out-of-range index throws.
        /// </summary>
        public OtherSubjectSupplier this[int index]
        {
            get { return List[index] as OtherSubjectSupplier; }
        }
        #endregion

        #region Collection Business Methods
        /// <summary>
        /// Skips the add when Contains already finds the item.
        /// </summary>
        public void Add(OtherSubjectSupplier item)
        {
            if (!Contains(item))
                List.Add(item);
        }
        /// <summary>
        /// Each add method returns its new child, even if Add skipped it as already present.
        /// </summary>
        public OtherSubjectSupplier AddNewOtherSubjectSupplier()
        {
            OtherSubjectSupplier child = OtherSubjectSupplier.NewOtherSubjectSupplier();
            this.Add(child);
            return child;
        }
        public OtherSubjectSupplier AddNewOtherSubjectSupplier(int supplierID)
        {
            OtherSubjectSupplier child = OtherSubjectSupplier.NewOtherSubjectSupplier(supplierID);
            this.Add(child);
            return child;
        }
        public OtherSubjectSupplier AddNewOtherSubjectSupplier(int supplierID, string description)
        {
            OtherSubjectSupplier child = OtherSubjectSupplier.NewOtherSubjectSupplier(supplierID, description);
            this.Add(child);
            return child;


        }
        /// <summary>
        /// An item not found in the list is ignored.
        /// </summary>
        public void Remove(OtherSubjectSupplier item)
        {
            if (Contains(item))
                List.Remove(item);
        }
        /// <summary>
        /// Removes the first item with the given ID, then returns so the loop does not continue
        /// over the modified list.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (OtherSubjectSupplier item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

        public bool Contains(OtherSubjectSupplier item)
        {
            foreach (OtherSubjectSupplier cur in List)
            {
                if (cur.Equals(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches on supplier ID only.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (OtherSubjectSupplier cur in List)
            {
                if (cur.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks deletedList in the base class, covering items already removed from the live list.
        /// </summary>
        public bool ContainsDeleted(OtherSubjectSupplier item)
        {
            foreach (OtherSubjectSupplier cur in deletedList)
            {
                if (cur.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (OtherSubjectSupplier cur in deletedList)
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
        /// Turns on sorting and finding, and marks the collection as a child of its OtherSubject.
        /// </summary>
        private OtherSubjectSuppliersCollection()
        {
            base.AllowSort = true;
            base.AllowFind = true;
            MarkAsChild();
        }

        internal static OtherSubjectSuppliersCollection NewOtherSubjectSuppliersCollection()
        {
            return new OtherSubjectSuppliersCollection();
        }

        /// <summary>
        /// Result cast with as, so a different type comes back as null.
        /// </summary>
        internal static OtherSubjectSuppliersCollection GetOtherSubjectSuppliersCollection(OtherSubject parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as OtherSubjectSuppliersCollection;
        }
        #endregion

        #region Data Portal

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// The -1 default never survives, since the constructor always assigns the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(OtherSubjectSuppliersCollection))
            {
                mParentID = parentID;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            this.Fetch(crit.mParentID);
        }

        /// <summary>
        /// Opens a connection of its own and runs the supplier select for the parent ID. Each row
        /// becomes a stored item, added to List without Add's duplicate check. The reader and then
        /// the connection are closed in finally blocks even if a row fails.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, "SelectOtherSubjectSuppliersByOtherSubjectIDOnOtherSubjectID", parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                List.Add(OtherSubjectSupplier.GetOtherSubjectSupplier(dr));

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
