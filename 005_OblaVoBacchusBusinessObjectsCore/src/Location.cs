/*
 * Represents one editable location item in a hierarchical managed list. New instances get a fresh
 * ID, and instances from a reader are filled by the base Fetch. Single locations are fetched
 * through the session by ID. Every location can be viewed, and the class reports itself as
 * hierarchical with the Location object type and no module.
 */
using System;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public class Location : ManagedListItemBase<Location>
	{
		#region Factory methods

		private Location() : base(true)
		{
			// Only new objects keep this ID; the reader path overwrites it during Fetch.
			SetID(NewID);
		}

		public static Location NewLocation()
		{
			return new Location();
		}

		public static Location GetLocation(int id)
		{
			return Session.Instance().GetObject(
				new DefaultCriteria(id, typeof(Location))) as Location;
		}

		internal static Location GetLocation(SafeDataReader reader)
		{
			Location newObject = new Location();
			// Used by LocationsList for each row it reads, with textBased passed as false.
			newObject.Fetch(reader, false);
			return newObject;
		}

		#endregion

		#region Common methods

		public static FieldCollection GetSelectProperties()
		{
			// The select fields are looked up by the type name "Location".
			return GetSelectProperties(typeof(Location).Name, true);
		}

		#endregion

		protected override void ApplySecurity()
		{
			// Sets view rights unconditionally, with no permission check.
			mCanView = true; 
		}

		#region ManagedListItemBase Implementation

		public override bool IsHierarchical
		{
			get { return true; }
		}

        protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.Location; }
		}

        protected override ModuleKey Module
        {
            get { return ModuleKey.NA; }
        }

		#endregion

	}
}
