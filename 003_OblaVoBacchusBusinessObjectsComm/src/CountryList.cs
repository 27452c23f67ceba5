/*
 * Editable list of Country items, loaded through the session and registered on the "Country"
 * channel after each factory call. The base list calls back into the overrides here to create new
 * items, pick the select fields, build each Country from a reader row and create empty lists. Both
 * DoFetchChildren overloads ignore their parent argument and return the full country list.
 */
using System;
using System.Collections;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;




using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class CountryList : ManagedListBase
	{
		#region Contructors
		private CountryList()
		{
		}

		#endregion
		#region Factory Methods

		/// <summary>
		/// Hides the base indexer and returns the item as a Country, or null if it is some other
		/// type.
		/// </summary>
		public new Country this[int index]
		{
			get { return base.List[index] as Country; }
		}
	
		public void Add(Country country)
		{
			base.Add(country);
		}

		public void Remove(Country country)
		{
			base.Remove(country);
		}

		public bool Contains(Country item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Creates a new collection
		/// </summary>
		public static CountryList NewCountryList()
		{
			CountryList list = new CountryList();
			// Each list from a factory is registered on the "Country" channel before it is
			// returned.
			list.RegisterToChannel("Country");
			return list;
		}

		public static CountryList GetCountryList()
		{
			return GetCountryList(null);
		}

		public static CountryList GetCountryList(Condition searchCondition)
		{
			// The result is cast with "as" and then used directly, so this relies on the session
			// returning a CountryList; otherwise RegisterToChannel throws a
			// NullReferenceException.
			CountryList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(CountryList))) as CountryList;
			list.RegisterToChannel("Country");
			return list;
		}

		#endregion
		#region Abstract Method Overrides
		/// <summary>
		/// Returns a new Country with a new session ID; this method does not put it into the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return Country.NewCountry();
		}

		protected override FieldCollection GetSelectFields() 
		{
			return Country.GetSelectProperties();
		}

		/// <summary>
		/// Each reader row becomes a Country through its internal reader factory.
		/// </summary>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return Country.GetCountry(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewCountryList();
		}
		#endregion
		#region Virtual Method Overrides
		protected override string GetFetchContext()
		{
			return "Country";
		}

		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			// The parent is not used to filter, so every caller receives all countries.
			return GetCountryList();
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			return GetCountryList();
		}
		#endregion
	}
}
