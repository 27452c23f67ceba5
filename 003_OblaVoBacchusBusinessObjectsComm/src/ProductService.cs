/*
 * Represents a product or service entry in a managed list, read from ProductServiceView either by
 * column name or by position. It owns a child collection of other-subject links. A new object
 * starts with an empty collection that counts as loaded. An object read through the internal
 * reader factory has that field set to null, so the collection loads from the database on first
 * access. Column positions in FetchViaIndex must follow the order of GetSelectProperties. Saving
 * updates the children only when they are loaded.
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

using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// BusinessBase
    /// </summary>
    [Serializable]
	public partial class ProductService : ManagedListItemBase
	{
        #region Fields
        
        /// <summary>
        /// Null means the children are not loaded yet; both the property getter and
        /// DoUpdateChildCollections depend on that meaning.
        /// </summary>
        [AutoObserve, AutoDispose]
        private ProductServiceOtherSubjectsCollection mProductServiceOtherSubjectsCollection = ProductServiceOtherSubjectsCollection.NewProductServiceOtherSubjectsCollection();

        #endregion
		
		#region Contructors
        private ProductService() { /* require use of factory methods */ }
        private ProductService(int ID) :
			base(ID, true)
		{ 
			SetID(ID);
		}
		#endregion

        #region Properties
        
		/// <summary>
		/// True whenever the field holds a collection, including the empty one a new object starts
		/// with. It is false only after FetchChildren(false) and before the getter loads the
		/// collection.
		/// </summary>
		public bool ProductServiceOtherSubjectsCollectionLoaded
		{
			get { return mProductServiceOtherSubjectsCollection != null; }
		}

        [ChildCollectionName("OtherSubject")]
        [VisibilityAttribute(VisibilityTargets.Read)]
        public ProductServiceOtherSubjectsCollection ProductServiceOtherSubjectsCollection
		{
			get
			{
                // On first access after a null reset, fetches the children for this object's ID
                // and hands them to LazyLoadManager along with the current EditLevel.
                if (mProductServiceOtherSubjectsCollection == null)
                {
                    mProductServiceOtherSubjectsCollection = ProductServiceOtherSubjectsCollection.GetProductServiceOtherSubjectsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, this.mProductServiceOtherSubjectsCollection, base.EditLevel);
                }
                return mProductServiceOtherSubjectsCollection;
			}
		}
		#endregion

        #region Factory Method

        public static ProductService NewProductService()
        {
            // A new object takes its ID from the session's NewID rather than from the database.
            return new ProductService(ID: Session.Session2.NewID);
        }
        
        public static ProductService GetProductService(int ID)
        {
            return (Session.Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(ProductService)))) as ProductService;
        }
        
        /// <summary>
        /// Uses the index-based read, so the row must carry the columns in GetSelectProperties
        /// order. The children are not loaded here.
        /// </summary>
        internal static ProductService GetProductService(SafeDataReader reader)
        {
            ProductService current = new ProductService();
            current.Fetch(reader, false);
            return current;
        }
        #endregion

        #region Select fields method

        /// <summary>
        /// This order is the contract for FetchViaIndex: ID is column 0, Name is 1, ParentID is 2,
        /// and so on up to Version at 8.
        /// </summary>
        internal static FieldCollection GetSelectProperties()
        {
            FieldCollection result = new FieldCollection();
            result.Add( new Field( "ProductServiceView.ID" ) );
            result.Add( new Field( "ProductServiceView.Name" ) );
            result.Add( new Field( "ProductServiceView.ParentID" ) );
            result.Add( new Field( "ProductServiceView.CalculatedPath" ) );
            result.Add( new Field( "ProductServiceView.DateCreated" ) );
            result.Add( new Field( "ProductServiceView.CreatedByPersonID" ) );
            result.Add( new Field( "ProductServiceView.IsVisible" ) );
            result.Add( new Field( "ProductServiceView.HasChildren" ) );
            result.Add( new Field( "ProductServiceView.Version" ) );
            return result;
        }
        #endregion
        
		#region Overrides

        /// <summary>
        /// textBased chooses the read style and is also passed to FetchChildren. A column-name read
        /// therefore loads the children at once, while an index read leaves them to the lazy
        /// getter. Children are handled only when mCanView holds after AfterFetch.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
                FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);
            
            AfterFetch();
            if (mCanView)
                this.FetchChildren(textBased);
        }

        private void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("Name");
            SetParentID(reader.GetInt32("ParentID"));
            mCalculatedPath = reader.GetString("CalculatedPath");
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mIsVisible = reader.GetBoolean("IsVisible");
            mHasChildren = reader.GetBoolean("HasChildren");
            // Copies 8 bytes of the Version column into the VersionString buffer, starting at
            // offset 0.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
        }

        private void FetchViaIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            mName = reader.GetString(1);
            SetParentID(reader.GetInt32(2));
            mCalculatedPath = reader.GetString(3);
            mDateCreated = reader.GetSmartDate(4, mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32(5);
            mIsVisible = reader.GetBoolean(6);
            mHasChildren = reader.GetBoolean(7);
            reader.GetBytes(8, 0, this.VersionString, 0, 8);
        }

        /// <summary>
        /// When load is true, the collection is fetched now. When it is false, the field becomes
        /// null so that the property getter loads it on first use. RegisterToObjects runs in both
        /// cases.
        /// </summary>
        private void FetchChildren(bool load)
        {
            if (load)
                mProductServiceOtherSubjectsCollection = ProductServiceOtherSubjectsCollection.GetProductServiceOtherSubjectsCollection(this);
            else
                this.mProductServiceOtherSubjectsCollection = null;
            this.RegisterToObjects();
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // A null, unloaded collection is skipped, so a save never triggers the lazy load.
            if (mProductServiceOtherSubjectsCollection != null)
            {
                this.mProductServiceOtherSubjectsCollection.Update(this, args);
            }
        }
        
        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            return true;
        }

        /// <summary>
        /// Matches the view prefix used by every field in GetSelectProperties.
        /// </summary>
        protected override string FetchContext
        {
            get { return "ProductServiceView"; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.ProductService; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Projects; }
        }

        #endregion
    }
}
