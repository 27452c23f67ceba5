/*
 * Lookup collection of read-only RORootCause items. The factories obtain the list from the
 * Session2 instance, using DefaultCriteria when no condition is given and DynamicCriteria when one
 * is, and then register it on the RootCause channel. The overrides supply the base class with its
 * select fields, row reader, fetch context and procedure name. NewROFromRootObject turns an
 * updated RootCause into a read-only item.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class RootCauseLookupList : BacchusLookupCollectionBase
	{
		#region Constructors
		private RootCauseLookupList()
		{
		}
		#endregion

		#region Properties
		public new RORootCause this[int index]
		{
			// Returns null when the entry is not an RORootCause; an index out of range fails in
			// the underlying list.
			get{return base.List[index] as RORootCause;}
		}
		#endregion

		#region Object Factory

		public static RootCauseLookupList NewRootCauseLookupList()
		{
			RootCauseLookupList rootCauseLookupList = new RootCauseLookupList();
			rootCauseLookupList.RegisterToChannel("RootCause");
			return rootCauseLookupList;
		}

		public static RootCauseLookupList GetRootCauseLookupList()
		{
			RootCauseLookupList rootCauseLookupList = 
				Session2.Instance().GetList(
					new DefaultCriteria(typeof(RootCauseLookupList))) as RootCauseLookupList;
			// The cast result is not null-checked, so a session result of another type fails here
			// with NullReferenceException.
			rootCauseLookupList.RegisterToChannel("RootCause");
			return rootCauseLookupList;
		}

		/// <summary>
		/// Fetch a RootCauseLookupList.
		/// </summary>
		/// <param name="searchCondition">Contains the search condition used to retrieve
		/// the RootCauseLookupList.</param>
		/// <returns>RootCauseLookupList</returns>
		public static RootCauseLookupList GetRootCauseLookupList(Condition searchCondition)
		{
			RootCauseLookupList rootCauseLookupList = 
				Session2.Instance().GetList(
				new DynamicCriteria(searchCondition, typeof(RootCauseLookupList))) as RootCauseLookupList;
			rootCauseLookupList.RegisterToChannel("RootCause");
			return rootCauseLookupList;
		}
		#endregion

		#region Overrided Properties

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			// Uses the read-only item's field list, so the columns line up with what
			// GetRORootCause reads.
			return RORootCause.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			return RORootCause.GetRORootCause(reader, textBased);
		}

		/// <summary>
		/// Same string as the channel name the factories register on.
		/// </summary>
		protected override string FetchContext
		{
			get {return "RootCause";}
		}

		protected override string FetchSprocName
		{
			// Returns SelectRootCauses as the procedure name for the base class fetch.
			get {return "SelectRootCauses";}
		}
		#endregion

		#region Overrided Methods
		/// <summary>
		/// Only a RootCause is converted; any other updated object yields null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			if (updatedObject is RootCause)
			{
				return RORootCause.NewRORootCause(updatedObject as RootCause);
			}
			return null;
		}
		#endregion
	}
}
