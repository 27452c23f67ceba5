/*
 * Supplies a read-only lookup of ROSupplierUserDefinedField2 entries loaded through
 * Session2.GetList, with a type-only DefaultCriteria for all entries or a DynamicCriteria that
 * carries a search condition. Each factory registers the list on the "SupplierUserDefinedField2"
 * channel, shared with the editable SupplierUserDefinedField2sList. The overrides give the base
 * class the select fields, the per-row read-only builder, the fetch context, the stored procedure
 * name and the conversion of an updated SupplierUserDefinedField2 into a lookup entry. Entries can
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

	public class SupplierUserDefinedField2LookupList : BacchusLookupCollectionBase
	{
        #region Constants


        #endregion

		#region Factory Methods

		private SupplierUserDefinedField2LookupList()
		{ /* require use of factory method */ }

		public ROSupplierUserDefinedField2 this[int index]
		{
			get
			{
				// Gives null instead of throwing if the entry is not an
				// ROSupplierUserDefinedField2.
				return List[index] as ROSupplierUserDefinedField2;
			}
		}				
		
		/// <summary>
		/// Returns the first entry whose ID equals the argument, or null when none does. An entry
		/// of another type makes the foreach cast throw InvalidCastException.
		/// </summary>
		public ROSupplierUserDefinedField2 ROSupplierUserDefinedField2ByID(int ID)
		{
			foreach (ROSupplierUserDefinedField2 item in base.List)
			{
				if (item.ID == ID)
				{
					return item;
				}

			}
			return null;
		}

		public static SupplierUserDefinedField2LookupList NewSupplierUserDefinedField2LookupList()
		{
			SupplierUserDefinedField2LookupList coll = new SupplierUserDefinedField2LookupList();
            coll.RegisterToChannel("SupplierUserDefinedField2");
			return coll;
		}

		public static SupplierUserDefinedField2LookupList GetSupplierUserDefinedField2LookupList()
		{

			// Type-only criteria, so no condition is applied; registration relies on GetList
			// returning this type, or the as-cast leaves null and the next line throws.
			SupplierUserDefinedField2LookupList lookUpList = Session.Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(SupplierUserDefinedField2LookupList))) as SupplierUserDefinedField2LookupList;
						
			lookUpList.RegisterToChannel("SupplierUserDefinedField2");
			return lookUpList;
		}

		public static SupplierUserDefinedField2LookupList GetSupplierUserDefinedField2LookupList(OblaVo.Filters.Conditions.Condition searchCondition)
		{

			// The search condition travels inside DynamicCriteria. It is the only difference from
			// the unfiltered factory.
			SupplierUserDefinedField2LookupList lookUpList = Session.Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(searchCondition, typeof(SupplierUserDefinedField2LookupList))) as SupplierUserDefinedField2LookupList;
						
			lookUpList.RegisterToChannel("SupplierUserDefinedField2");
			return lookUpList;
		}
		#endregion

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROSupplierUserDefinedField2.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to the read-only item's reader factory.
            return ROSupplierUserDefinedField2.GetROSupplierUserDefinedField2(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                return "SupplierUserDefinedField2";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                // Stored procedure name the base class is given for this lookup.
                return "SelectSupplierUserDefinedField2s";
            }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Any other object type gives null, so only SupplierUserDefinedField2 updates yield a
            // lookup entry.
            if (updatedObject is SupplierUserDefinedField2)
                return ROSupplierUserDefinedField2.NewROSupplierUserDefinedField2(updatedObject as SupplierUserDefinedField2);

            return null;
        }
    }
}
