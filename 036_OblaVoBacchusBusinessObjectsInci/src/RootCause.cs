/*
 * Editable root cause list item. NewRootCause creates one with an ID from Session2.NewID.
 * GetRootCause(int) asks the Session2 instance for the object by ID. The internal reader overload,
 * which RootCausesList.PopulateObject calls, fills a fresh instance from a row. It passes true to
 * its base in both constructors and in GetSelectProperties.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using System.Reflection;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class RootCause : ManagedListItemBase
	{

		#region Construcors

		private RootCause()
			: base(true)
		{
		}

		private RootCause(int ID)
			: base(ID, true)
		{
		}
		
		#endregion

		#region Properties Overrides

		protected override SecurableObjectType ObjectType
		{
			get{ return SecurableObjectType.RootCause;}
		}

		protected override ModuleKey Module
		{
			get{ return ModuleKey.Structure; }
		}

		#endregion

		#region Object Factory
		public static RootCause NewRootCause()
		{
			return new RootCause(Session2.NewID);
		}
		
		public static RootCause GetRootCause(int id)
		{
			// The as-cast gives null when the session returns something other than a RootCause.
			return Session2.Instance().GetObject(
				new DefaultCriteria(id, typeof(RootCause)))
				as RootCause;
		}
		
		internal static RootCause GetRootCause(CSLA.Data.SafeDataReader reader)
		{
			RootCause rootCause = new RootCause();
			// The false flag selects the non-text-based read, so the row should come from a query
			// built on GetSelectProperties.
			rootCause.Fetch(reader, false);    //not text based
			return rootCause;
		}

		public static FieldCollection GetSelectProperties()
		{
			// typeof(RootCause).Name evaluates to RootCause, and true matches the flag given to
			// the base constructors.
			return RootCause.GetSelectProperties(typeof(RootCause).Name, true);
		}
                
		#endregion
	}
}
