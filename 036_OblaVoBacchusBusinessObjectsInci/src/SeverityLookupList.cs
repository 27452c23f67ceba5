/*
 * Lookup collection of read-only ROSeverity items. Its factories fetch through the Session2
 * instance, with DefaultCriteria when there is no condition and DynamicCriteria when there is one,
 * and register each list on the Severity channel. It declares itself non-hierarchical. Its
 * overrides supply the field list, row reader, fetch context and procedure name.
 * NewROFromRootObject maps an updated Severity to an ROSeverity.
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
	public class SeverityLookupList : BacchusLookupCollectionBase
	{
		#region Constructors
		private SeverityLookupList()
		{
		}
		#endregion

		#region Properties
		public new ROSeverity this[int index]
		{
			// Yields null when the entry is not an ROSeverity; an out-of-range index fails in the
			// underlying list.
			get{return base.List[index] as ROSeverity;}
		}
		#endregion

		#region Object Factory

		public static SeverityLookupList NewSeverityLookupList()
		{
			SeverityLookupList severityLookupList = new SeverityLookupList();
			severityLookupList.RegisterToChannel("Severity");
			return severityLookupList;
		}

		public static SeverityLookupList GetSeverityLookupList()
		{
			SeverityLookupList severityLookupList = 
				Session2.Instance().GetList(
					new DefaultCriteria(typeof(SeverityLookupList))) as SeverityLookupList;
			// A session result that is not a SeverityLookupList makes this call throw
			// NullReferenceException, since the cast is not checked.
			severityLookupList.RegisterToChannel("Severity");
			return severityLookupList;
		}

		/// <summary>
		/// Fetch a SeverityLookupList.
		/// </summary>
		/// <param name="searchCondition">Contains the search condition used to retrieve
		/// the SeverityLookupList.</param>
		/// <returns>SeverityLookupList</returns>
		public static SeverityLookupList GetSeverityLookupList(Condition searchCondition)
		{
			SeverityLookupList severityLookupList = 
				Session2.Instance().GetList(
				new DynamicCriteria(searchCondition, typeof(SeverityLookupList))) as SeverityLookupList;
			severityLookupList.RegisterToChannel("Severity");
			return severityLookupList;
		}
		#endregion

		#region Overrided Properties

		/// <summary>
		/// Always false, in line with the false flag ROSeverity and Severity pass to their bases.
		/// </summary>
		public override bool IsHierarchical
		{get{return false;}}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			// Takes the read-only item's field list, so the columns match what GetROSeverity
			// reads.
			return ROSeverity.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			return ROSeverity.GetROSeverity(reader, textBased);
		}

		protected override string FetchContext
		{
			// Same string as the channel the factories register on.
			get {return "Severity";}
		}

		protected override string FetchSprocName
		{
			// Returns SelectSeverities as the procedure name for the base class fetch.
			get {return "SelectSeverities";}
		}
		#endregion

		#region Overrided Methods
		/// <summary>
		/// Only a Severity is converted; any other updated object gives null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			if (updatedObject is Severity)
			{
				return ROSeverity.NewROSeverity(updatedObject as Severity);
			}
			return null;
		}
		#endregion
	}
}
