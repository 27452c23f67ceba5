/*
 * Holds editable SupplierStandardType items and is obtained only through its static factories,
 * each of which registers the returned list on the "SupplierStandardType" channel. Loading goes
 * through Session2.GetList with a DefaultCriteria that carries an optional filter condition. The
 * overrides below give the base class the select fields, the per-row builder, an empty list of
 * this type and the fetch context. Child fetches turn a parent ID into a condition on
 * GetParentIDPath() and reload through the same filtered factory.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    using System;
    using CSLA.Data;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.Security.Common;
    using Session = OblaVo.CSLAUtils.Session;

    [Serializable]
	public class SupplierStandardTypeList : ManagedListBase
	{
		#region Factory Methods

		private SupplierStandardTypeList()
		{ /* require use of factory method */ }
				
		public SupplierStandardType this[int index]
		{
			get
			{
				// Returns null rather than throwing when the stored entry is not a
				// SupplierStandardType; an index out of range still throws from List.
				return List[index] as SupplierStandardType;
			}
		}
				
		public void Add(SupplierStandardType supplierStandardType)
		{
			base.Add(supplierStandardType);
		}

		public void Remove(SupplierStandardType supplierStandardType)
		{
			base.Remove(supplierStandardType);
		}
				
		public bool Contains(SupplierStandardType item)
		{
			return base.Contains(item);
		}

		public static SupplierStandardTypeList NewSupplierStandardTypeList()
		{
			SupplierStandardTypeList coll = new SupplierStandardTypeList();
			// The channel name matches GetFetchContext and the lookup list's channel, so all three
			// refer to the same "SupplierStandardType" string.
			coll.RegisterToChannel("SupplierStandardType");
			return coll;
		}

		public static SupplierStandardTypeList GetSupplierStandardTypeList()
		{
			// Uses the filtered overload, so both factories share the same GetList and channel
			// registration.
			return GetSupplierStandardTypeList(null);
		}

		public static SupplierStandardTypeList GetSupplierStandardTypeList(OblaVo.Filters.Conditions.Condition searchCondition)
		{
            SupplierStandardTypeList list = Session.Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(SupplierStandardTypeList))) as SupplierStandardTypeList;
						
			// Registration is done on what GetList returned, so this relies on it being a
			// SupplierStandardTypeList; any other result makes the as-cast null and this call
			// throws NullReferenceException.
			list.RegisterToChannel("SupplierStandardType");
			return list;
		}

        /// <summary>
        /// Only creates an item with a fresh session ID; this override does not put it into the
        /// list.
        /// </summary>
        public override ManagedListItemBase AddNew ()
        {
            return SupplierStandardType.NewSupplierStandardType ();
        }

   		#endregion

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return SupplierStandardType.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Builds one item from the reader's current row through the internal reader factory.
            return SupplierStandardType.GetSupplierStandardType(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return SupplierStandardTypeList.NewSupplierStandardTypeList ();
        }

        protected override string GetFetchContext()
        {
            return "SupplierStandardType";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Selects items whose parent ID path equals the parent item's ID.
            return SupplierStandardTypeList.GetSupplierStandardTypeList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 is treated as no parent: it yields an IsNull condition on the parent ID path,
            // while any other value, such as 42, yields the condition parentPath = 42.
            if(parentID == -1)
                return SupplierStandardTypeList.GetSupplierStandardTypeList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), OblaVo.Filters.Conditions.Operator.IsNull));

            return SupplierStandardTypeList.GetSupplierStandardTypeList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentID));
        }
	}
}
