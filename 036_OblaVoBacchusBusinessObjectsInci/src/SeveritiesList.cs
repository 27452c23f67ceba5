/*
 * Editable managed list of Severity items. Its factories fetch through the Session2 instance with
 * a DefaultCriteria and register each list on the Severity channel. Overrides give the base class
 * the item factory, select fields, row reader and empty-list creation. Severities are flat, so
 * both tree methods return the unfiltered list whatever parent is asked for.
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
using OblaVo.Bacchus.BusinessObjects.Incidents;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class SeveritiesList : ManagedListBase
	{
		#region Constructors
		private SeveritiesList()
		{
		}
		#endregion

		#region Properties
		public new Severity this[int index]
		{
			get{return base.List[index] as Severity;}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Typed wrapper over the base Add; Remove and Contains below do the same, limiting callers
		/// to Severity items.
		/// </summary>
		public void Add(Severity severity)
		{
			base.Add(severity);
		}

		public void Remove(Severity severity)
		{
			base.Remove(severity);
		}

		public bool Contains(Severity item)
		{
			return base.Contains(item);
		}
		#endregion

		#region Object Factory
		public static SeveritiesList NewSeveritiesList()
		{
			SeveritiesList severitiesList = new SeveritiesList();
			severitiesList.RegisterToChannel("Severity");
			return severitiesList;
		}
		
		/// <summary>
		/// Fetch a SeveritiesList.
		/// </summary>
		/// <returns>SeveritiesList</returns>
		public static SeveritiesList GetSeveritiesList()
		{
			// Passes null as the condition, so the DefaultCriteria carries no search condition.
			return GetSeveritiesList(null);
		}
		
		/// <summary>
		/// Fetch a SeveritiesList.
		/// </summary>
		/// <param name="searchCondition">Contains the search condition used to retrieve
		/// the SeveritiesList.</param>
		/// <returns>SeveritiesList</returns>
		public static SeveritiesList GetSeveritiesList(OblaVo.Filters.Conditions.Condition searchCondition)
		{
			SeveritiesList severitiesList = 
				Session2.Instance().GetList(
					new DefaultCriteria(searchCondition, typeof(SeveritiesList))) as SeveritiesList;
			// The as-cast is not null-checked, so a result of another type fails here with
			// NullReferenceException.
			severitiesList.RegisterToChannel("Severity");
			return severitiesList;
		}
		#endregion

		#region Overrided Properties & Methods
		
		/// <summary>
		/// Returns a new Severity; this method itself does not add it to the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return Severity.NewSeverity();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return Severity.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
		{
			// Uses the reader overload of GetSeverity, which reads columns by position.
			return Severity.GetSeverity(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return SeveritiesList.NewSeveritiesList();
		}
		
		#endregion

		#region Tree Methods

		protected override string GetFetchContext()
		{
			return "Severity";
		}

		//Used for headless trees
		protected override System.Collections.IList DoFetchChildren(OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem parentItem)
		{
			// Ignores parentItem and returns GetSeveritiesList() with no condition, so every
			// severity is listed as a child of any node.
			return SeveritiesList.GetSeveritiesList();
		}

		//Used for headless tree collections
		protected override OblaVo.Bacchus.BusinessObjects.Common.ManagedListBase DoFetchChildren(int parentID)
		{
			// parentID, including -1, is ignored, and the full list is returned.
			return SeveritiesList.GetSeveritiesList();
		}

		#endregion
	}
}
