/*
 * Read-only lookup list of ROCountry items, loaded through the session and registered on the
 * "Country" channel by each factory. Factories either load all rows with DefaultCriteria or filter
 * them with DynamicCriteria, built from a condition or from an ID. The base class calls the
 * overrides to get select fields, the "SelectCountries" procedure name, row-to-ROCountry mapping
 * and empty lists, and to turn a saved Country into a read-only entry.
 */
using System;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;



using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class CountryLookupList : BacchusLookupCollectionBase
	{
		#region Contructors
		private CountryLookupList()
		{
		}

		#endregion
		#region Factory Methods

		/// <summary>
		/// Hides the base indexer; an item that is not an ROCountry reads as null.
		/// </summary>
		public new ROCountry this[int index]
		{
			get { return List[index] as ROCountry; }
		}

		/// <summary>
		/// Creates a new collection
		/// </summary>
		public static CountryLookupList NewCountryLookupList()
		{
			CountryLookupList list =  new CountryLookupList();
			list.RegisterToChannel("Country");
			return list;
		}

		public static CountryLookupList GetCountryLookupList()
		{
			// A direct cast is used here, so an unexpected session result throws
			// InvalidCastException instead of yielding null.
			CountryLookupList list = (CountryLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(CountryLookupList))); 
			list.RegisterToChannel("Country");
			return list;
		}

		public static CountryLookupList GetCountryLookupList(Condition searchCondition)
		{
			CountryLookupList list = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(CountryLookupList))) as CountryLookupList;
			list.RegisterToChannel("Country");
			return list;
		}

		public static CountryLookupList GetCountryLookupList(int id)
		{
			// Filters on Country.ID equal to id, so the list holds only the rows with that ID.
			CountryLookupList list = Session2.Instance().GetList(new DynamicCriteria(new SimpleCondition("Country.ID", Operator.Equals, id), typeof(CountryLookupList))) as CountryLookupList;
			list.RegisterToChannel("Country");
			return list;
		}
		#endregion

		#region Abstract Method Overrides
		protected override FieldCollection GetSelectFields() 
		{
			return ROCountry.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased) 
		{
			// The textBased flag is passed through so ROCountry reads columns by name or by
			// ordinal.
			return ROCountry.GetROCountry(reader, textBased);
		}

		protected override string FetchContext 
		{
			get { return "Country"; }
		}

		protected override string FetchSprocName 
		{
			get { return "SelectCountries";}
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// A saved Country becomes a new read-only entry; any other object type yields null,
			// which the base receives as is.
			if (updatedObject is Country)
				return ROCountry.NewROCountry(updatedObject as Country);

			return null;
		}

		protected override BacchusReadOnlyCollectionBase2 CreateNewList() 
		{
			// Unlike NewCountryLookupList, this returns an empty list that is not registered on
			// the "Country" channel.
			return new CountryLookupList();
		}
		#endregion
	}
}
