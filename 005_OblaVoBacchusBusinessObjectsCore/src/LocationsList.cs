/*
 * Holds the editable, hierarchical list of Location items, subscribed to Location events. Lists
 * are fetched through the session with an optional condition. Children are fetched by adding a
 * ParentID condition, and a parent ID of -1 means root items with a null parent. LocationByPath
 * searches only the items already loaded in this list by full name.
 */
using System;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using Csla;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	[Subscribe("Location")]
	[Register("___ALL_EVENTS___")]
	[List("Location", typeof(Location), ModuleKey.NA, true)]
	public class LocationsList : ManagedListBase<LocationsList, Location>
	{
        #region Constructor
		private LocationsList()
		{
			// Subscribes on creation so that Location "Added" notifications reach this list.
			RegisterAndSubscribe();
		}
		#endregion

		/// <summary>
		/// This version searches the whole hierarchy without descending the roots
		/// </summary>
		public Location LocationByPath(string fullName, bool matchCase)
		{
			// Only items already loaded are searched; children not yet fetched are never found.
			foreach (Location item in this)
			{
				// A case-sensitive match is tried first; with matchCase false, "Top/Sub" also
				// matches "top/sub". The first match in list order is returned.
				if (item.FullName == fullName || (!matchCase && item.FullName.ToLower() == fullName.ToLower()))
				{
					return item;
				}
			}
			return null;
		}

		public bool Contains(string fullName, bool matchCase)
		{
			return LocationByPath(fullName, matchCase) != null;
		}

		#region Factory Methods

		public static LocationsList NewLocationsList()
		{
			return new LocationsList();
		}

		public static LocationsList GetLocationsList()
		{
			return GetLocationsList(null);
		}

		public static LocationsList GetLocationsList(Condition condition)
		{
			return Session.Instance().GetList(
				new DefaultCriteria(condition, typeof(LocationsList))) as LocationsList;
		}

		#endregion

		#region ManagedListBase Implementation

		protected override FieldCollection GetSelectFields()
		{
			return Location.GetSelectProperties();
		}

		protected override Location PopulateObject(SafeDataReader reader)
		{
			return Location.GetLocation(reader);
		}

		protected override LocationsList GetNewList()
		{
			return LocationsList.NewLocationsList();
		}

		protected override string GetFetchContext()
		{
			return "Location";
		}

		public override Location AddNewItem()
		{
			return Location.NewLocation();
		}

		protected override IList<Location> DoFetchChildren(IReferenceItem parentItem)
		{
			// Filters on the item's ID, for example ParentID 12 gives the condition
			// "Location.ParentID" = 12.
			return GetLocationsList(new SimpleCondition(GetParentIDPath(), "=", new object[] { parentItem.ID }));
		}

		protected override LocationsList DoFetchChildren(int parentID)
		{
			// -1 stands for "no parent", so root locations are selected with an IsNull test
			// instead of an equality.
			if (parentID == -1)
			{
				return GetLocationsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			}
			return GetLocationsList(new SimpleCondition(GetParentIDPath(), "=", new object[] { parentID }));
		}

		#endregion
	}
}
