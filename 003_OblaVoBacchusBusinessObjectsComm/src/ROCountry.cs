/*
 * Read-only reference item for a country with no fields beyond ReferenceItem's, exposing its name
 * as FriendlyName. It is built from a reader row through GetROCountry or from an editable Country,
 * and its query columns come from the base GetSelectProperties for the Country alias.
 */
using System;
using CSLA;
using CSLA.Data;
using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROCountry : ReferenceItem
	{
		protected ROCountry()	: base(false)
		{
		}

		private ROCountry(Country country) : base(country)
		{
		}

		private ROCountry(ROCountry fromItem) : base(fromItem)
		{
		}

		public new static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("Country", false);
		}

		#region Data Access

		protected override string DBAlias
		{
			get
			{
				return "Country";
			}
		}

		internal static ROCountry GetROCountry(SafeDataReader reader, bool textBased)
		{
			ROCountry country = new ROCountry();
			country.Fetch(reader, textBased);
			return country;
		}

		internal static ROCountry NewROCountry(Country country)
		{
			return new ROCountry(country);
		}
		#endregion

		public string FriendlyName
		{
			get
			{
				return mName;
			}
		}
	}
}
