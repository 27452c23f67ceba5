/*
 * Defines the editable item for the eighth supplier user-defined field and the managed list that
 * holds it. An item is created in one of three ways: new with an ID from Session2.NewID, loaded by
 * id through Session2.GetObject, or filled from a data reader row when the list's PopulateObject
 * hook calls the internal reader overload. The list loads through Session2.GetList with a
 * condition, then registers itself to the "SupplierUserDefinedField8" channel, the same string it
 * returns as its fetch context. Child fetches build a parent-ID condition and route back through
 * that same loader.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    /// <summary>
    /// Summary description for SupplierUserDefinedField8
    /// </summary>
	[Serializable()]
	public class SupplierUserDefinedField8 : ManagedListItemBase
    {
        #region Factory Methods

        ///<summary>
        /// Create a new SupplierUserDefinedField8
        ///</summary>
        private SupplierUserDefinedField8(int ID)
        {
            // Unlike SupplierUserDefinedField9, which hands the ID and true to its base
            // constructor, this constructor relies on the parameterless base and assigns the ID
            // afterwards.
            SetID(ID);
    	}

        ///<summary>
        /// Create a new SupplierUserDefinedField8
        ///</summary>
        private SupplierUserDefinedField8()
            : base()
		{
            
    	}

        ///<summary>
        ///Create a default instance of  SupplierUserDefinedField8
        ///</summary>
        public static SupplierUserDefinedField8 NewSupplierUserDefinedField8()
        {
            // The new item's ID comes from the session rather than from the database.
            return new SupplierUserDefinedField8(Session2.NewID);
        }

        /// <summary>
        /// Gets an existing SupplierUserDefinedField8
        /// </summary>
        public static SupplierUserDefinedField8 GetSupplierUserDefinedField8(int id)
        {
            // The session looks the object up by id and type; because of the as-cast, the caller
            // gets null if the session returns nothing or an object of another type.
            return Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(id, typeof(SupplierUserDefinedField8))) as SupplierUserDefinedField8;
        }

        // called to load data from the DbDataReader
        internal static SupplierUserDefinedField8 GetSupplierUserDefinedField8(SafeDataReader reader)
        {
            // The reader must already be positioned on the row to load; the parameterless
            // constructor is used here because the row supplies the ID.
            SupplierUserDefinedField8 obj = new SupplierUserDefinedField8();
            obj.Fetch(reader, false);
            return obj;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The type name is the key for the select field set, and the same fields drive the
            // list query in SupplierUserDefinedField8sList.GetSelectFields, so the columns queried
            // and the columns fetched agree.
            return GetSelectProperties(typeof(SupplierUserDefinedField8).Name, true);
        }

		#endregion

        #region SecurableObject overrides

        /// <summary>
        /// ObjectType and Module tie security checks on this item to the SupplierUDF8 object within
        /// the Suppliers module.
        /// </summary>
        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.SupplierUDF8;
            }
        }

        protected override BusinessObjects.CommonTypes.ModuleKey Module
        {
            get
            {
                return BusinessObjects.CommonTypes.ModuleKey.Suppliers;
            }
        }

        #endregion

    }

    /// <summary>
    /// An editable list of SupplierUserDefinedField8 items; the constructor is private, so
    /// instances come only from the static factories, which register each one to its channel.
    /// </summary>
    [Serializable()]
    public class SupplierUserDefinedField8sList : ManagedListBase
    {
        #region Constructors
        /// <summary>
        /// Reuses the item's select fields, so the columns the list queries are the ones Fetch
        /// reads.
        /// </summary>
        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields() { return SupplierUserDefinedField8.GetSelectProperties(); }

        //Create blank private list
        private SupplierUserDefinedField8sList()
        { }

        #endregion

        #region Business Methods

        /// <summary>
        /// Hides the base indexer with a typed one; an entry of another type comes back as null
        /// rather than throwing.
        /// </summary>
        public new SupplierUserDefinedField8 this[int index]
        {
            get
            { return base.List[index] as SupplierUserDefinedField8; }
        }

        /// <summary>
        /// Add, Remove and Contains only narrow the parameter type before passing it to the base
        /// list.
        /// </summary>
        public void Add(SupplierUserDefinedField8 item)
        {
            base.Add(item);
        }

        public void Remove(SupplierUserDefinedField8 item)
        {
            base.Remove(item);
        }

        public bool Contains(SupplierUserDefinedField8 item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a Default Instance
        /// </summary>
        public static SupplierUserDefinedField8sList NewSupplierUserDefinedField8sList()
        {
            SupplierUserDefinedField8sList list = new SupplierUserDefinedField8sList();
            // Every list handed out, empty or loaded, is registered to the same channel string
            // before it is returned.
            list.RegisterToChannel("SupplierUserDefinedField8");
            return list;
        }

        /// <summary>
        /// Get the list from the database, satisfying the passed in condition
        /// </summary>
        public static SupplierUserDefinedField8sList GetSupplierUserDefinedField8sList()
        {
            return GetSupplierUserDefinedField8sList(null);
        }

        /// <summary>
        /// Get the list from the database, satisfying the passed in condition
        /// </summary>
        public static SupplierUserDefinedField8sList GetSupplierUserDefinedField8sList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // GetList must return this list type; each load, including the parent-filtered reloads
            // in DoFetchChildren, registers the result to the channel again.
            SupplierUserDefinedField8sList list = Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria(searchCondition, typeof(SupplierUserDefinedField8sList))) as SupplierUserDefinedField8sList;
            list.RegisterToChannel("SupplierUserDefinedField8");
            return list;
        }
        #endregion

        #region Hook Methods

        /// <summary>
        /// Override to return the interface of a newly created item
        /// </summary>
        /// <returns></returns>
        public override ManagedListItemBase AddNew()
        {
			// Returns a fresh unsaved item with a session-issued ID; this method does not place it
			// in the list itself.
			return SupplierUserDefinedField8.NewSupplierUserDefinedField8();
        }

        #endregion
        #region DAL access methods

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Called for each row the base load reads; it delegates to the internal reader
            // overload of the item.
            return SupplierUserDefinedField8.GetSupplierUserDefinedField8(reader);
        }

		protected override BacchusRootCollectionBase2 GetNewList() {
			// The base receives an empty list that is already registered to the channel.
			return NewSupplierUserDefinedField8sList();
		}

        #endregion
		#region OLD FETCH CHILDREN METHODS

        protected override string GetFetchContext()
        {
            return "SupplierUserDefinedField8";
        }

        /// <summary>
        /// Loads only the items whose parent-ID path equals the given parent's ID.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetSupplierUserDefinedField8sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parentID of -1 means top-level items: DoFetchChildren(-1) filters on the parent
            // path being null, while DoFetchChildren(42) filters on the parent path equal to 42.
            if (parentID == -1)
            {
                return GetSupplierUserDefinedField8sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), OblaVo.Filters.Conditions.Operator.IsNull));
            }

            return GetSupplierUserDefinedField8sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentID));
        }

        #endregion
    }
}
