/*
 * Defines the Country managed list item, used in the SystemSetup module and secured as
 * SecurableObjectType.Country. New instances get an ID from Session2.NewID, stored ones are
 * fetched through the session by ID, and CountryList builds items from its data reader by calling
 * the internal GetCountry overload. It adds no fields of its own, so its select list is the base
 * fields for the "Country" table.
 */
using System;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Xml.Serialization;


using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class Country : ManagedListItemBase
	{
		#region Constructors
		private Country()
			: base(false)
		{
		}

		private Country(int ID)
			: base(ID, false)
		{
		}

		#endregion

		#region Factory Methods

		public static Country NewCountry()
		{
			return new Country(Session2.NewID);
		}

		public static Country GetCountry(int id)
		{
			// The session result is cast with "as", so this returns null if the session hands back
			// an object of another type.
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(Country))) as Country;
		}

		internal static Country GetCountry(SafeDataReader reader)
		{
			// Builds an empty instance and fills it from the reader's current row using ordinal,
			// not named, column access.
			Country busObj = new Country();
			busObj.Fetch(reader, false);
			return busObj;
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("Country", false);
		}

		#endregion

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.Country; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.SystemSetup; }
		}
	}
}
