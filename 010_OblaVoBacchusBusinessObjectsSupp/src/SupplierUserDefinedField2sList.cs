/*
 * Holds editable SupplierUserDefinedField2 items and is obtained only through its static
 * factories, each of which registers the returned list on the "SupplierUserDefinedField2" channel.
 * Loading goes through Session2.GetList with a DefaultCriteria that carries an optional search
 * condition. The overrides give the base class the select fields, the per-row builder, an empty
 * list of this type and the fetch context. Child fetches turn a parent ID into a condition on
 * GetParentIDPath() and reload through the filtered factory.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    using System;
    using CSLA.Data;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.Security.Common;
    using Session = OblaVo.CSLAUtils.Session;

	[Serializable]

	public class SupplierUserDefinedField2sList : ManagedListBase
	{
		#region Factory Methods

		private SupplierUserDefinedField2sList()
		{ /* require use of factory method */ }
				
		public SupplierUserDefinedField2 this[int index]
		{
			get
			{
				// Gives null instead of throwing if the entry is not a SupplierUserDefinedField2;
				// an out-of-range index still throws from List.
				return List[index] as SupplierUserDefinedField2;
			}
		}
				
		public void Add(SupplierUserDefinedField2 item)
		{
			base.Add(item);
		}

		public void Remove(SupplierUserDefinedField2 item)
		{
			base.Remove(item);
		}
				
		public bool Contains(SupplierUserDefinedField2 item)
		{
			return base.Contains(item);
		}

		public static SupplierUserDefinedField2sList NewSupplierUserDefinedField2sList()
		{
			SupplierUserDefinedField2sList coll = new SupplierUserDefinedField2sList();
            // Same channel string as GetFetchContext and the lookup list, so all refer to
            // "SupplierUserDefinedField2".
            coll.RegisterToChannel("SupplierUserDefinedField2");
			return coll;
		}

		public static SupplierUserDefinedField2sList GetSupplierUserDefinedField2sList()
		{
			// Uses the filtered overload, so both factories share the same GetList call and
			// channel registration.
			return GetSupplierUserDefinedField2sList(null);
		}

		public static SupplierUserDefinedField2sList GetSupplierUserDefinedField2sList(OblaVo.Filters.Conditions.Condition searchCondition)
		{
			SupplierUserDefinedField2sList list = Session.Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(SupplierUserDefinedField2sList))) as SupplierUserDefinedField2sList;

			// Relies on GetList returning this type; otherwise the as-cast leaves null and this
			// call throws NullReferenceException.
			list.RegisterToChannel("SupplierUserDefinedField2");
						
			return list;
		}

        public override ManagedListItemBase AddNew()
        {
            // Only creates an item with a fresh session ID; this override does not insert it into
            // the list.
            return SupplierUserDefinedField2.NewSupplierUserDefinedField2();
        }

        #endregion

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return SupplierUserDefinedField2.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Builds one item from the reader's current row through the internal reader factory.
            return SupplierUserDefinedField2.GetSupplierUserDefinedField2(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return SupplierUserDefinedField2sList.NewSupplierUserDefinedField2sList();
        }

        protected override string GetFetchContext()
        {
            return "SupplierUserDefinedField2";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Selects items whose parent ID path equals the parent item's ID.
            return SupplierUserDefinedField2sList.GetSupplierUserDefinedField2sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 means no parent and gives an IsNull condition; any other value, such as 7, gives
            // the condition parentPath = 7.
            if(parentID == -1)
                return SupplierUserDefinedField2sList.GetSupplierUserDefinedField2sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), OblaVo.Filters.Conditions.Operator.IsNull));

            return SupplierUserDefinedField2sList.GetSupplierUserDefinedField2sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentID));
        }
	}
}
