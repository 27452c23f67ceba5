/*
 * Read-only, typed lookup list of RODurationUnit items. GetDurationUnitLookupList asks Session2
 * for it with criteria naming only this type, and the overrides supply the SelectDurationUnits
 * procedure, the fetch context and the per-row factory. Items are read by position or found by id.
 * Creating an item from a root object is not supported and throws.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.Core;


using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// A simple collection of lightweight references to DurationUnit objects
	/// </summary>
	[Serializable]
	public class DurationUnitLookupList : BacchusLookupCollectionBase
	{
		#region Factory Methods

		private DurationUnitLookupList() {}


        // The item of collection, used to make the collection a typed collection
        public RODurationUnit this[int index]
        {
            get
            {
                // The 'as' cast yields null for an entry that is not an RODurationUnit.
                return List[index] as RODurationUnit;
            }
        }

        /// <summary>
        /// Linear scan that returns the first item whose ID matches, or null when none does.
        /// </summary>
        public RODurationUnit DurationUnitByID(int ID)
        {
            foreach (RODurationUnit obj in List)
            {
                if (obj.ID == ID) return obj;
            }
            return null;
        }

		public static DurationUnitLookupList NewDurationUnitLookupList()
		{
			return new DurationUnitLookupList( );
		}

		public static DurationUnitLookupList GetDurationUnitLookupList()
		{

			return (DurationUnitLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(DurationUnitLookupList)));
		}

		#endregion

		public override bool IsHierarchical
		{
			get
			{
				return false;
			}
		}

		#region Implementation Specific

		protected override FieldCollection GetSelectFields()
		{
			// No select field list is supplied for this lookup.
			return null;
		}
			
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// Using base class factory just passes reader to reference item's factory
			return RODurationUnit.GetRODurationUnit(reader);
		}

		protected override string FetchContext { get { return "DurationUnit"; } }
		protected override string FetchSprocName { get { return "SelectDurationUnits"; } }
		#endregion

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			throw new NotImplementedException("Method is not implemented in this class");
		}


	}
}
