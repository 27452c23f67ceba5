#region Using Directives
using System;
using System.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
#endregion

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    /// <summary>
    /// A <b>.Net</b> strongly typed collection which contains 0 or more <see cref="SupplierOtherSubject"/>
    /// dependent object
    /// </summary>
    /// <remarks>
    /// Extended by elements from class
    /// <see cref="BacchusBusinessCollectionBase"/> in order to get access to
    /// protected methods to eliminate the implementation detail.
    /// The dependent collection is used in the <see cref="Supplier"/>
    /// business object.
    /// </remarks>
    [Serializable()]
    public class SupplierOtherSubjectsCollection
        : BacchusBusinessCollectionBase
    {
        #region Element's Access Methods

        /// <summary>
        /// Gets the item at the given index
        /// </summary>
        public SupplierOtherSubject this[int index]
        {
            // The cast uses "as", so a non-SupplierOtherSubject item at this index would come back
            // as null rather than throwing.
            get
            {
                return List[index] as SupplierOtherSubject;
            }
        }

        /// <summary>
        /// Adds given SupplierOtherSubject in the collection
        /// </summary>
        public void Add(SupplierOtherSubject item)
        {
            // Duplicates are skipped silently. Contains compares with Equals, so two distinct
            // objects that compare equal count as one.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Adds new default <see cref="SupplierOtherSubject"/> object in the collection
        /// </summary>
        public SupplierOtherSubject AddNewSupplierOtherSubject()
        {
            // The new item goes through Add, so it is dropped if an equal item is already present,
            // but it is still returned to the caller.
            SupplierOtherSubject item = SupplierOtherSubject.
                NewSupplierOtherSubject();
            Add(item);
            return item;
        }

        /// <summary>
        /// Adds new <see cref="SupplierOtherSubject"/> object in the collection
        /// </summary>
        public SupplierOtherSubject AddNewSupplierOtherSubject(int supplierID)
        {
            SupplierOtherSubject item = SupplierOtherSubject.
                NewSupplierOtherSubject(supplierID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Adds new <see cref="SupplierOtherSubject"/> object in the collection
        /// </summary>
        public SupplierOtherSubject AddNewSupplierOtherSubject(int supplierID, string description)
        {
            SupplierOtherSubject item = SupplierOtherSubject.
                NewSupplierOtherSubject(supplierID, description);
            Add(item);
            return item;
        }

        /// <summary>
        /// Removes given SupplierOtherSubject form collection
        /// </summary>
        public void Remove(SupplierOtherSubject item)
        {
            // Removing an item that is not in the list is a no-op rather than an error.
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Removes the <see cref="SupplierOtherSubject"/> with specified ID
        /// </summary>
        public void Remove(int ID)
        {
            // Only the first item with a matching ID is removed. The break also stops the loop
            // before it iterates further over the list it has just changed.
            foreach (SupplierOtherSubject obj in List)
            {
                if (obj.ID.Equals(ID))
                {
                    Remove(obj);
                    break;
                }
            }
        }

        /// <summary>
        /// Checks whether given <see cref="SupplierOtherSubject"/> object is in the collection
        /// </summary>
        public bool Contains(SupplierOtherSubject item)
        {
            foreach (SupplierOtherSubject obj in List)
            {
                if (obj.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether <see cref="SupplierOtherSubject"/> with specified ID is in the collection
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (SupplierOtherSubject obj in List)
            {
                if (obj.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a specific <see cref="SupplierOtherSubject"/> is in the deleted list collection.
        /// </summary>
        public bool ContainsDeleted(SupplierOtherSubject item)
        {
            // This searches deletedList, the items removed from the list but kept by the base
            // collection. It looks at nothing in the live list.
            foreach (SupplierOtherSubject obj in deletedList)
            {
                if (obj.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether <see cref="SupplierOtherSubject"/> with specified ID is in the deleted list collection.
        /// </summary>
        public bool ContainsDeleted(int ID)
        {
            foreach (SupplierOtherSubject obj in deletedList)
            {
                if (obj.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates new <see cref="SupplierOtherSubjectsCollection"/> collection
        /// </summary>
        private SupplierOtherSubjectsCollection()
        {
            // MarkAsChild makes this collection part of a parent object, so it is saved through
            // that parent rather than on its own.
            this.AllowSort = true;
            this.AllowFind = true;
            MarkAsChild();
        }

        /// <summary>
        /// Creates new <see cref="SupplierOtherSubjectsCollection"/> collection
        /// </summary>
        internal static SupplierOtherSubjectsCollection NewSupplierOtherSubjectsCollection()
        {
            return new SupplierOtherSubjectsCollection();
        }

        /// <summary>
        /// Creates and fetches <see cref="SupplierOtherSubjectsCollection"/> collection
        /// </summary>
        internal static SupplierOtherSubjectsCollection
            GetSupplierOtherSubjectsCollection(Supplier parent)
        {
            // Only the parent's ID travels in the criteria. The parent object itself is never sent
            // to the data portal.
            Criteria criteria = new Criteria(parent.ID);
            return Session2.Instance().GetList(criteria)
                as SupplierOtherSubjectsCollection;
        }
        #endregion

        #region DataPortal Implementation

        /// <summary>
        /// CSLA Framework method used to fetch SupplierOtherSubjectsCollection
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // The cast uses "as", so criteria of any other type gives a null here and a
            // NullReferenceException on the next line.
            Criteria search = criteria as Criteria;
            Fetch(search.mParentID);
        }

        /// <summary>
        /// ADO.Net 2.0 method used to fetch SupplierOtherSubjectsCollection
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    // The helper is built for the configured Provider, so the same code runs
                    // against whichever ADO.NET provider is set.
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(
						Provider);
                    using (CSLA.Data.SafeDataReader dr = new
                               CSLA.Data.SafeDataReader(
                               helper.ExecuteReader(conn, "SelectSupplierOtherSubjectsBySupplierIDOnSupplierID", parentID)))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                // Rows are added straight to List, bypassing Add. This skips the
                                // duplicate check and any child marking that Add's path might do.
                                List.Add(SupplierOtherSubject.
                                    GetSupplierOtherSubject(dr));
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

        #region Serialization

        /// <summary>
        /// Overloaded <see cref="CSLA.CriteriaBase"/> class
        /// </summary>
        [Serializable()]
        private class Criteria
            : CSLA.CriteriaBase
        {
            /// <summary>
            /// -1 is the default until the constructor sets the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(SupplierOtherSubjectsCollection))
            {
                mParentID = parentID;
            }
        }
        #endregion
    }
}
