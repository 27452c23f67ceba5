/*
 * Supplies a read-only lookup list of locations, built from ROLocation entries. It subscribes to
 * Location events on creation. Lists come from the session either whole or filtered by a
 * condition, and can also be paged through a callback. The overrides name the procedure, the fetch
 * context and the select fields. They also build a read-only entry from an updated Location and
 * create a new empty list.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable]
    [Subscribe("Location")]
    [Register("___ALL_EVENTS___")]
	[ReferenceList(typeof(Location), SecurableCommandID.ListLocations, FieldDataSubType.ValueText)]
    public class LocationLookupList
        : BacchusLookupListBase<LocationLookupList, ROLocation, Location>
    {
        #region Constructors

        private LocationLookupList()
        {
            // Subscribes when constructed, so every instance, including empty ones from
            // CreateNewList, receives Location events.
            RegisterAndSubscribe();
        }

        #endregion

		#region Factory Methods

		public static LocationLookupList NewLocationLookupList()
		{
			return new LocationLookupList();
		}

		public static LocationLookupList GetLocationLookupList()
		{
			// The direct cast throws if the session returns another type, while the condition
			// overload below uses as and yields null.
			return (LocationLookupList)Session.Instance().GetList(new DefaultCriteria(
					typeof(LocationLookupList)));
		}

		public static LocationLookupList GetLocationLookupList(Condition condition)
		{
			// A DynamicCriteria carries the condition, unlike LocationsList, which wraps its
			// condition in a DefaultCriteria.
			return Session.Instance().GetList(new DynamicCriteria(
				condition, typeof(LocationLookupList))) as LocationLookupList;
		}

		#endregion

		/// <summary>
		/// Returns nothing; the results arrive through listPaged, with state passed along by the
		/// session.
		/// </summary>
		public static void PageList(Condition condition, ListPagedCallback listPaged, Object state)
		{
			Session.Instance().PageList(new DynamicCriteria(
				condition, typeof(LocationLookupList)), listPaged, state);
		}

        #region LookupListBase Implementation

        protected override FieldCollection GetSelectFields()
        {
            return ROLocation.GetSelectProperties();
        }

        protected override ROLocation PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROLocation.GetROLocation(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "Location"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectLocations"; }
        }

		/// <summary>
		/// Converts an edited Location into its read-only form so the lookup list can hold the
		/// updated values.
		/// </summary>
		protected override ROLocation NewROFromRootObject(Location updatedObject)
		{
			return ROLocation.NewROLocation(updatedObject);
		}

		/// <summary>
		/// Returns an empty, subscribed list.
		/// </summary>
		protected override LocationLookupList CreateNewList()
		{
			return LocationLookupList.NewLocationLookupList();
		}

        #endregion
    }
}
