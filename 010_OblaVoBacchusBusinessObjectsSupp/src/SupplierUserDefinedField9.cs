/*
 * Defines the editable item for the ninth supplier user-defined field and the managed list that
 * holds it. Its constructors pass true to the base, and the ID constructor also hands the ID to
 * the base. Items are made new with Session2.NewID, loaded by id through Session2.GetObject, or
 * filled from a reader row when the list's PopulateObject hook calls the internal overload. Every
 * list comes from Session2.GetList with a condition and is then registered to the
 * "SupplierUserDefinedField9" channel, the string it also returns as its fetch context. Child
 * fetches build a parent-ID condition and go through that same loader.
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
    /// Summary description for SupplierUserDefinedField9
    /// </summary>
	[Serializable()]
	public class SupplierUserDefinedField9 : ManagedListItemBase
    {
        #region Factory Methods

        ///<summary>
        /// Create a new SupplierUserDefinedField9
        ///</summary>
        private SupplierUserDefinedField9()
            : base(true)
		{
            
    	}

        ///<summary>
        /// Create a new SupplierUserDefinedField9 with ID
        ///</summary>
        private SupplierUserDefinedField9(int ID)
            : base(ID, true)
        {
    	}

        ///<summary>
        ///Create a default instance of  SupplierUserDefinedField9
        ///</summary>
        public static SupplierUserDefinedField9 NewSupplierUserDefinedField9()
        {
            // The ID is issued by the session, and the ID constructor passes it to the base along
            // with true.
            return new SupplierUserDefinedField9(Session2.NewID);
        }

        /// <summary>
        /// Gets an existing SupplierUserDefinedField9
        /// </summary>
        public static SupplierUserDefinedField9 GetSupplierUserDefinedField9(int id)
        {
            // The lookup is keyed by id and type; the as-cast gives null when the session returns
            // nothing or an object of another type.
            return Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(id, typeof(SupplierUserDefinedField9))) as SupplierUserDefinedField9;
        }

        // called to load data from the DbDataReader
        internal static SupplierUserDefinedField9 GetSupplierUserDefinedField9(SafeDataReader reader)
        {
            // Uses the parameterless constructor, which passes true to the base; the reader row
            // then supplies the ID.
            SupplierUserDefinedField9 obj  = new SupplierUserDefinedField9();
            // The reader must already be positioned on the row to load.
            obj.Fetch(reader, false);
            return obj;
        }

        public static FieldCollection GetSelectProperties()
        {
            // Keyed by the type name; the list's GetSelectFields reuses this set, so the list
            // query and Fetch use the same columns.
            return GetSelectProperties(typeof(SupplierUserDefinedField9).Name, true);
        }

		#endregion

        #region SecurableObject overrides

        /// <summary>
        /// Security checks on this item use the SupplierUDF9 object type within the Suppliers
        /// module.
        /// </summary>
        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.SupplierUDF9;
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
    /// An editable list of SupplierUserDefinedField9 items; with a private constructor, instances
    /// come only from the static factories, which register each one to its channel.
    /// </summary>
    [Serializable()]
    public class SupplierUserDefinedField9sList : ManagedListBase
    {
        #region Constructors
        /// <summary>
        /// Taking the item's select fields keeps the columns queried here in step with those the
        /// item reads.
        /// </summary>
        protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields() { return SupplierUserDefinedField9.GetSelectProperties(); }

        //Create blank private list
        private SupplierUserDefinedField9sList()
        { }

        #endregion

        #region Business Methods

        /// <summary>
        /// A typed indexer that hides the base one; an entry of another type returns null.
        /// </summary>
        public new SupplierUserDefinedField9 this[int index]
        {
            get
            { return base.List[index] as SupplierUserDefinedField9; }
        }

        /// <summary>
        /// Add, Remove and Contains narrow the parameter type and pass it straight to the base.
        /// </summary>
        public void Add(SupplierUserDefinedField9 item)
        {
            base.Add(item);
        }

        public void Remove(SupplierUserDefinedField9 item)
        {
            base.Remove(item);
        }

        public bool Contains(SupplierUserDefinedField9 item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a Default Instance
        /// </summary>
        public static SupplierUserDefinedField9sList NewSupplierUserDefinedField9sList()
        {
            SupplierUserDefinedField9sList list = new SupplierUserDefinedField9sList();
            // Every list is registered to the channel before it is returned, including this empty
            // one.
            list.RegisterToChannel("SupplierUserDefinedField9");
            return list;
        }

        /// <summary>
        /// Get the list from the database, satisfying the passed in condition
        /// </summary>
        public static SupplierUserDefinedField9sList GetSupplierUserDefinedField9sList()
        {
            return GetSupplierUserDefinedField9sList(null);
        }

        /// <summary>
        /// Get the list from the database, satisfying the passed in condition
        /// </summary>
        public static SupplierUserDefinedField9sList GetSupplierUserDefinedField9sList(OblaVo.Filters.Conditions.Condition searchCondition)
        {
            // GetList must yield this list type; reloads from DoFetchChildren register the result
            // to the channel again.
            SupplierUserDefinedField9sList list = Session2.Instance().GetList(new BacchusRootCollectionBase2.DefaultCriteria(searchCondition, typeof(SupplierUserDefinedField9sList))) as SupplierUserDefinedField9sList;
            list.RegisterToChannel("SupplierUserDefinedField9");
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
			// Builds an unsaved item with a fresh session ID and does not add it to the list.
			return SupplierUserDefinedField9.NewSupplierUserDefinedField9();
        }

        #endregion
        #region DAL access methods

        /// <summary>
        /// Invoked per row during a base load; it delegates to the item's internal reader overload.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return SupplierUserDefinedField9.GetSupplierUserDefinedField9(reader);
        }

		protected override BacchusRootCollectionBase2 GetNewList() {
			// Hands the base an empty list that is already registered to the channel.
			return NewSupplierUserDefinedField9sList();
		}

        #endregion
		#region OLD FETCH CHILDREN METHODS

        protected override string GetFetchContext()
        {
            return "SupplierUserDefinedField9";
        }

        /// <summary>
        /// Restricts the load to items whose parent-ID path equals the parent item's ID.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetSupplierUserDefinedField9sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 selects top-level items: DoFetchChildren(-1) filters on a null parent path, while
            // DoFetchChildren(7) filters on a parent path equal to 7.
            if (parentID == -1)
            {
                return GetSupplierUserDefinedField9sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), OblaVo.Filters.Conditions.Operator.IsNull));
            }

            return GetSupplierUserDefinedField9sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentID));
        }

        #endregion
    }
}
