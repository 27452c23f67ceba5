/*
 * Keeps the product/service links of a single OtherSubject as a child collection. New items come
 * from the add methods, which create a link through the item's factories and store it via Add, and
 * Add ignores an item already present. GetOtherSubjectProductServicesCollection loads an existing
 * set by passing a Criteria with the parent ID to the session's GetList. DataPortal_Fetch then
 * reads the matching rows. Contains and Remove work either by object, through Equals, or by
 * product/service ID, and ContainsDeleted searches the base class's list of removed items.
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
    public class OtherSubjectProductServicesCollection : BacchusBusinessCollectionBase
    {
        #region Collection Business Properties
        /// <summary>
        /// Uses an as cast, so a foreign element yields null, while a bad index still throws.
        /// </summary>
        public OtherSubjectProductService this[int index]
        {
            get { return List[index] as OtherSubjectProductService; }
        }
        #endregion

        #region Collection Business Methods
        /// <summary>
        /// The Contains check means a second Add of the same object stores nothing.
        /// </summary>
        public void Add(OtherSubjectProductService item)
        {
            if (!Contains(item))
                List.Add(item);
        }
        /// <summary>
        /// Creates a link with no ID or description; like the other add methods it returns the new
        /// child whether or not Add stored it.
        /// </summary>
        public OtherSubjectProductService AddOtherSubjectProductService()
        {
            OtherSubjectProductService child = OtherSubjectProductService.NewOtherSubjectProductService();
            this.Add(child);
            return child;
        }
        public OtherSubjectProductService AddNewOtherSubjectProductService(int productServiceID)
        {
            OtherSubjectProductService child = OtherSubjectProductService.NewOtherSubjectProductService(productServiceID);
            this.Add(child);
            return child;
        }
        public OtherSubjectProductService AddNewOtherSubjectProductService(int productServiceID, string description)
        {
            OtherSubjectProductService child = OtherSubjectProductService.NewOtherSubjectProductService(productServiceID, description);
            this.Add(child);
            return child;


        }
        /// <summary>
        /// Does nothing when the item is not in the list.
        /// </summary>
        public void Remove(OtherSubjectProductService item)
        {
            if (Contains(item))
                List.Remove(item);
        }
        /// <summary>
        /// Stops after removing the first item whose ID matches, so iteration never continues over
        /// the changed list; an unknown ID changes nothing.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (OtherSubjectProductService item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Compares through Equals as defined on the item's base class.
        /// </summary>
        public bool Contains(OtherSubjectProductService item)
        {
            foreach (OtherSubjectProductService cur in List)
            {
                if (cur.Equals(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches on the product/service ID alone, ignoring the parent ID.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (OtherSubjectProductService cur in List)
            {
                if (cur.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks in deletedList from the base class, so it finds items already taken out of the
        /// live list.
        /// </summary>
        public bool ContainsDeleted(OtherSubjectProductService item)
        {
            foreach (OtherSubjectProductService cur in deletedList)
            {
                if (cur.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (OtherSubjectProductService cur in deletedList)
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
        /// Allows sorting and finding, and marks the collection as a child so it is persisted with
        /// its parent.
        /// </summary>
        private OtherSubjectProductServicesCollection()
        {
            base.AllowSort = true;
            base.AllowFind = true;
            MarkAsChild();
        }

        internal static OtherSubjectProductServicesCollection NewOtherSubjectProductServicesCollection()
        {
            return new OtherSubjectProductServicesCollection();
        }

        /// <summary>
        /// Whatever the session returns is cast with as, giving null if it is not this collection
        /// type.
        /// </summary>
        internal static OtherSubjectProductServicesCollection GetOtherSubjectProductServicesCollection(OtherSubject parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as OtherSubjectProductServicesCollection;
        }
        #endregion

        #region Data Portal

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Default of -1 is always replaced by the constructor's parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(OtherSubjectProductServicesCollection))
            {
                mParentID = parentID;
            }
        }

        /// <summary>
        /// Reads the parent ID from the Criteria and fetches that parent's rows.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            this.Fetch(crit.mParentID);
        }

        /// <summary>
        /// Uses a dedicated connection and the select command keyed on the parent ID. Each row is
        /// turned into an item that is marked as stored. Items are added to List directly, without
        /// Add's duplicate check. The reader and connection are closed in finally blocks in that
        /// order, even when loading a row throws.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, "SelectOtherSubjectProductServicesByOtherSubjectIDOnOtherSubjectID", parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                List.Add(OtherSubjectProductService.GetOtherSubjectProductService(dr));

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
