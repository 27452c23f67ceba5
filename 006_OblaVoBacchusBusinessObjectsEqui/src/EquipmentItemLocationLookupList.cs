/*
 * Read-only lookup list of equipment item locations, fetched whole or filtered by a condition
 * through Session2 and registered to the "EquipmentItemLocation" channel. The base list calls back
 * here for the select fields, fetch procedure and context, and row conversion. NewROFromRootObject
 * turns a quick-added location into a read-only entry.
 */
using System;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// A list of equipment item locations that can be used as a lookup.
	/// </summary>
	[Serializable]
	public class EquipmentItemLocationLookupList : BacchusLookupCollectionBase
	{
		#region Constructors	
		private EquipmentItemLocationLookupList()
		{}
		#endregion

		#region Indexer
		/// <summary>
		/// Returns null for any entry that is not an ROEquipmentItemLocation.
		/// </summary>
		public new ROEquipmentItemLocation this[int index]
		{
			get
			{
				return List[index] as ROEquipmentItemLocation;
			}
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// An empty list still registers to the channel, so it can receive location events.
		/// </summary>
		public static EquipmentItemLocationLookupList NewEquipmentItemLocationLookupList()
		{
			EquipmentItemLocationLookupList lkupList = new EquipmentItemLocationLookupList();
			lkupList.RegisterToChannel("EquipmentItemLocation");
			return lkupList;
		}

		public static EquipmentItemLocationLookupList GetEquipmentItemLocationLookupList()
		{
			EquipmentItemLocationLookupList lkupList = Session2.Instance().GetList (new BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(EquipmentItemLocationLookupList))) as EquipmentItemLocationLookupList;
			lkupList.RegisterToChannel("EquipmentItemLocation");
			return lkupList;
		}

		/// <summary>
		/// Uses DynamicCriteria with the condition, while the parameterless overload uses
		/// DefaultCriteria.
		/// </summary>
		public static EquipmentItemLocationLookupList GetEquipmentItemLocationLookupList(Filters.Conditions.Condition searchCondition)
		{
			EquipmentItemLocationLookupList lkupList = Session2.Instance().GetList (new BacchusReadOnlyCollectionBase2.DynamicCriteria(searchCondition, typeof(EquipmentItemLocationLookupList))) as EquipmentItemLocationLookupList;
			lkupList.RegisterToChannel("EquipmentItemLocation");
			return lkupList;
		}

		#endregion

		#region GetList Overrides

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROEquipmentItemLocation.GetSelectProperties();
        }

		/// <summary>
		/// The textBased flag from the base is passed through to the read-only item.
		/// </summary>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROEquipmentItemLocation.GetROEquipmentItemLocation(reader, textBased);
		}

		protected override string FetchContext { get { return "EquipmentItemLocation"; } }

		protected override string FetchSprocName { get { return "SelectEquipmentItemLocations"; } }

        /// <summary>
        /// Returns null for any object that is not an EquipmentItemLocation, so other quick-added
        /// types produce no lookup entry.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            if (quickAddedObject is EquipmentItemLocation)
            {
                return ROEquipmentItemLocation.NewROEquipmentItemLocation (quickAddedObject as EquipmentItemLocation);
            }
            else
            {
                return null;
            }
        }
		#endregion
	}
}
