/*
 * Supplies a read-only lookup of ROSupplierUserDefinedField1 entries loaded through
 * Session2.GetList, with a type-only DefaultCriteria for all entries or a DynamicCriteria that
 * carries a search condition. Each factory registers the list on the "SupplierUserDefinedField1"
 * channel, shared with the editable SupplierUserDefinedField1sList. The overrides give the base
 * class the select fields, the per-row read-only builder, the fetch context, the stored procedure
 * name and the conversion of an updated SupplierUserDefinedField1 into a lookup entry. Entries can
 * be found by ID with a linear scan.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	#region using statements

	using System;
	using System.Data.SqlClient;
	using CSLA;
	using CSLA.Data;
	using GotDotNet.ApplicationBlocks.Data;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.Security.Common;
    using Session = OblaVo.CSLAUtils.Session;
    
	#endregion
	[Serializable]

	public class SupplierUserDefinedField1LookupList : BacchusLookupCollectionBase
	{
        #region Constants


        #endregion

		#region Factory Methods

		private SupplierUserDefinedField1LookupList()
		{ /* require use of factory method */ }

		public ROSupplierUserDefinedField1 this[int index]
		{
			get
			{
				// Gives null instead of throwing if the entry is not an
				// ROSupplierUserDefinedField1.
				return List[index] as ROSupplierUserDefinedField1;
			}
		}
		
		/// <summary>
		/// Returns the first entry whose ID equals the argument, or null when none does. An entry
		/// of another type makes the foreach cast throw InvalidCastException.
		/// </summary>
		public ROSupplierUserDefinedField1 ROSupplierUserDefinedField1ByID(int ID)
		{
			foreach (ROSupplierUserDefinedField1 item in base.List)
			{
				if (item.ID == ID)
				{
					return item;
				}

			}
			return null;
		}

		public bool Contains(ROSupplierUserDefinedField1 item)
		{
			// Narrows the base Contains to this entry type; equality is whatever the base uses.
			return base.Contains(item);
		}

		public static SupplierUserDefinedField1LookupList NewSupplierUserDefinedField1LookupList()
		{
			SupplierUserDefinedField1LookupList coll = new SupplierUserDefinedField1LookupList();
            coll.RegisterToChannel("SupplierUserDefinedField1");
			return coll;
		}

		public static SupplierUserDefinedField1LookupList GetSupplierUserDefinedField1LookupList()
		{

			// Type-only criteria, so no condition is applied; registration relies on GetList
			// returning this type, or the as-cast leaves null and the next line throws.
			SupplierUserDefinedField1LookupList lookUpList = Session.Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(SupplierUserDefinedField1LookupList))) as SupplierUserDefinedField1LookupList;
						
			lookUpList.RegisterToChannel("SupplierUserDefinedField1");
			return lookUpList;
		}

		public static SupplierUserDefinedField1LookupList GetSupplierUserDefinedField1LookupList(OblaVo.Filters.Conditions.Condition searchCondition)
		{

			// The search condition travels inside DynamicCriteria. It is the only difference from
			// the unfiltered factory.
			SupplierUserDefinedField1LookupList lookUpList = Session.Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(searchCondition, typeof(SupplierUserDefinedField1LookupList))) as SupplierUserDefinedField1LookupList;
						
			lookUpList.RegisterToChannel("SupplierUserDefinedField1");
			return lookUpList;
		}
		#endregion

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROSupplierUserDefinedField1.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to the read-only item's reader factory.
            return ROSupplierUserDefinedField1.GetROSupplierUserDefinedField1(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                return "SupplierUserDefinedField1";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                // Stored procedure name the base class is given for this lookup.
                return "SelectSupplierUserDefinedField1s";
            }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Any other object type gives null, so only SupplierUserDefinedField1 updates yield a
            // lookup entry.
            if (updatedObject is SupplierUserDefinedField1)
                return ROSupplierUserDefinedField1.NewROSupplierUserDefinedField1(updatedObject as SupplierUserDefinedField1);

            return null;
        }
    }
}
