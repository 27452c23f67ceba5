/*
 * Holds editable SupplierUserDefinedField1 items and is obtained only through its static
 * factories, each of which registers the returned list on the "SupplierUserDefinedField1" channel.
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

	public class SupplierUserDefinedField1sList : ManagedListBase
	{
		#region Factory Methods

		private SupplierUserDefinedField1sList()
		{ /* require use of factory method */ }
				
		public SupplierUserDefinedField1 this[int index]
		{
			get
			{
				// Gives null instead of throwing if the entry is not a SupplierUserDefinedField1;
				// an out-of-range index still throws from List.
				return List[index] as SupplierUserDefinedField1;
			}
		}
				
		public void Add(SupplierUserDefinedField1 item)
		{
			base.Add(item);
		}

		public void Remove(SupplierUserDefinedField1 item)
		{
			base.Remove(item);
		}
				
		public bool Contains(SupplierUserDefinedField1 item)
		{
			return base.Contains(item);
		}

		public static SupplierUserDefinedField1sList NewSupplierUserDefinedField1sList()
		{
			SupplierUserDefinedField1sList coll = new SupplierUserDefinedField1sList();
            // Same channel string as GetFetchContext and the lookup list, so all refer to
            // "SupplierUserDefinedField1".
            coll.RegisterToChannel("SupplierUserDefinedField1");
			return coll;
		}

		public static SupplierUserDefinedField1sList GetSupplierUserDefinedField1sList()
		{
			// Uses the filtered overload, so both factories share the same GetList call and
			// channel registration.
			return GetSupplierUserDefinedField1sList(null);
		}

		public static SupplierUserDefinedField1sList GetSupplierUserDefinedField1sList(OblaVo.Filters.Conditions.Condition searchCondition)
		{
			SupplierUserDefinedField1sList list = Session.Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(SupplierUserDefinedField1sList))) as SupplierUserDefinedField1sList;

			// Relies on GetList returning this type; otherwise the as-cast leaves null and this
			// call throws NullReferenceException.
			list.RegisterToChannel("SupplierUserDefinedField1");
						
			return list;
		}

        public override ManagedListItemBase AddNew()
        {
            // Only creates an item with a fresh session ID; this override does not insert it into
            // the list.
            return SupplierUserDefinedField1.NewSupplierUserDefinedField1();
        }

        #endregion

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return SupplierUserDefinedField1.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Builds one item from the reader's current row through the public reader factory.
            return SupplierUserDefinedField1.GetSupplierUserDefinedField1(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return SupplierUserDefinedField1sList.NewSupplierUserDefinedField1sList();
        }

        protected override string GetFetchContext()
        {
            return "SupplierUserDefinedField1";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Selects items whose parent ID path equals the parent item's ID.
            return SupplierUserDefinedField1sList.GetSupplierUserDefinedField1sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 means no parent and gives an IsNull condition; any other value, such as 7, gives
            // the condition parentPath = 7.
            if(parentID == -1)
                return SupplierUserDefinedField1sList.GetSupplierUserDefinedField1sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), OblaVo.Filters.Conditions.Operator.IsNull));

            return SupplierUserDefinedField1sList.GetSupplierUserDefinedField1sList(new OblaVo.Filters.Conditions.SimpleCondition(GetParentIDPath(), "=", parentID));
        }
	}
}
