/*
 * Holds the other-subject links of one product or service entry as a child list that
 * ProductService saves through Update. Add and the AddNew-style methods skip any item that
 * Contains already finds by Equals. Fetch instead adds every database row for the parent ID as-is.
 * Searches by ID are linear scans, and the ContainsDeleted overloads look at the base deletedList
 * rather than the live items. Loading runs through the session: the factory packs the parent's ID
 * into a Criteria, which DataPortal_Fetch unpacks for Fetch.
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
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.CSLAUtils.Session;
using Session = OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// SelfLoadEditableChildListBase
    /// </summary>
    [Serializable]
	public partial class ProductServiceOtherSubjectsCollection : BacchusBusinessCollectionBase
	{
        #region indexer
        /// <summary>
        /// Hides the base indexer so items come back typed as ProductServiceOtherSubject.
        /// </summary>
        public new ProductServiceOtherSubject this[int index]
        {
            get { return List[index] as ProductServiceOtherSubject; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// An item that Equals one already present is left out, so the list holds no two equal
        /// items added this way.
        /// </summary>
        public void Add(ProductServiceOtherSubject item)
        {
            if (!Contains(item))
            {
                List.Add(item);
            }
        }
		
        /// <summary>
        /// Like the two overloads below, this creates the child through the factory and passes it
        /// to Add. It returns the new object even when Add rejected it as a duplicate.
        /// </summary>
        public ProductServiceOtherSubject AddProductServiceOtherSubject()
        {
            ProductServiceOtherSubject newObject = ProductServiceOtherSubject.NewProductServiceOtherSubject();
            Add(newObject);
            return newObject;
        }

        public ProductServiceOtherSubject AddNewProductServiceOtherSubject(int otherSubjectID)
        {
            ProductServiceOtherSubject newObject = ProductServiceOtherSubject.NewProductServiceOtherSubject(otherSubjectID);
            Add(newObject);
            return newObject;
        }

        public ProductServiceOtherSubject AddNewProductServiceOtherSubject(int otherSubjectID, string description)
        {
            ProductServiceOtherSubject newObject = ProductServiceOtherSubject.NewProductServiceOtherSubject(otherSubjectID, description);
            Add(newObject);
            return newObject;
        }

        public void Remove(ProductServiceOtherSubject item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Removes only the first item with a matching ID. The break stops the foreach right after
        /// Remove has changed the list it is enumerating.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (ProductServiceOtherSubject obj in List)
                if (obj.ID.Equals(ID))
                {
                    Remove(obj);
                    break;
                }
        }

        public bool Contains(ProductServiceOtherSubject item)
        {
            foreach (ProductServiceOtherSubject obj in List)
                if (obj.Equals(item))
                    return true;
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (ProductServiceOtherSubject obj in List)
                if (obj.ID.Equals(ID))
                    return true;
            return false;
        }

        /// <summary>
        /// Searches deletedList, where the base collection keeps removed children, instead of the
        /// live list.
        /// </summary>
        public bool ContainsDeleted(ProductServiceOtherSubject item)
        {
            foreach (ProductServiceOtherSubject obj in deletedList)
                if (obj.Equals(item))
                    return true;
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (ProductServiceOtherSubject obj in deletedList)
                if (obj.ID.Equals(ID))
                    return true;
            return false;
        }
        #endregion

        #region Factory methods
        /// <summary>
        /// Marked as a child so that it is saved only through its owner, with sorting and finding
        /// enabled.
        /// </summary>
        private ProductServiceOtherSubjectsCollection()
        { /* require use of factory methods */
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        internal static ProductServiceOtherSubjectsCollection NewProductServiceOtherSubjectsCollection()
        {
            return new ProductServiceOtherSubjectsCollection();
        }

        /// <summary>
        /// Loads through the session. The Criteria holds parent.ID, which DataPortal_Fetch passes
        /// on to Fetch.
        /// </summary>
        internal static ProductServiceOtherSubjectsCollection GetProductServiceOtherSubjectsCollection(ProductService parent)
        {
            return Session.Session2.Instance().GetList(new Criteria(parent.ID)) as ProductServiceOtherSubjectsCollection;
        }
        #endregion
        
        #region Data Access

        #region Server-side code

        /// <summary>
        /// Works only with this class's Criteria; any other object leaves criteria1 null.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria criteria1 = criteria as Criteria;
            Fetch(criteria1.mParentID);
        }

        /// <summary>
        /// Load a ProductServiceOtherSubjestCollection collection from the database given the owner's id.
        /// </summary>
        /// <param name="parentID">Owner id</param>
        private void Fetch(int parentID)
        {
            // The connection and reader are closed in finally blocks as well as disposed by using,
            // so both are freed even if reading a row throws.
            using (IDbConnection connection = base.CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectProductServiceOtherSubjectsByProductServiceIDOnProductServiceID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Adds each row directly to List, bypassing Add's duplicate check.
                                // Every item is already marked old and carries its
                                // ProductServiceID from the row.
                                List.Add(ProductServiceOtherSubject.GetProductServiceOtherSubject(reader));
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
            /// The constructor always overwrites this -1 default with the given parentID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(ProductServiceOtherSubjectsCollection))
            {
                this.mParentID = parentID;
            }


        }
        #endregion
        #endregion
	}
}
