/*
 * Editable managed list of RootCause items. Fetches go through the Session2 instance with a
 * DefaultCriteria that carries the search condition, which may be null. Every list a factory
 * returns is registered on the RootCause channel. The overrides tell the base class how to create
 * an item, which fields to select, how to build an item from a reader row and how to make an empty
 * list. The tree methods fetch children by filtering on the parent ID path.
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
	public class RootCausesList : ManagedListBase
	{
		#region Constructors
		private RootCausesList()
		{
		}
		#endregion

		#region Properties
		public new RootCause this[int index]
		{
			get{return base.List[index] as RootCause;}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Typed wrapper over the base Add; Remove and Contains below do the same for removal and
		/// lookup, restricting callers to RootCause items.
		/// </summary>
		public void Add(RootCause rootCause)
		{
			base.Add(rootCause);
		}

		public void Remove(RootCause rootCause)
		{
			base.Remove(rootCause);
		}

		public bool Contains(RootCause item)
		{
			return base.Contains(item);
		}
		#endregion

		#region Object Factory
		public static RootCausesList NewRootCausesList()
		{
			RootCausesList droList = new RootCausesList();
			droList.RegisterToChannel("RootCause");
			return droList;
		}
		
		/// <summary>
		/// Fetch a RootCausesList.
		/// </summary>
		/// <returns>RootCausesList</returns>
		public static RootCausesList GetRootCausesList()
		{
			// Passes null as the condition, so the DefaultCriteria is built without a search
			// condition.
			return GetRootCausesList(null);
		}
		
		/// <summary>
		/// Fetch a RootCausesList.
		/// </summary>
		/// <param name="searchCondition">Contains the search condition used to retrieve
		/// the RootCausesList.</param>
		/// <returns>RootCausesList</returns>
		public static RootCausesList GetRootCausesList(OblaVo.Filters.Conditions.Condition searchCondition)
		{
			RootCausesList droList = 
				Session2.Instance().GetList(
					new DefaultCriteria(searchCondition, typeof(RootCausesList))) as RootCausesList;
			// Registration happens after the fetch; a session result that is not a RootCausesList
			// fails here with NullReferenceException.
			droList.RegisterToChannel("RootCause");
			return droList;
		}
		#endregion

		#region Overrided Properties & Methods
		
		/// <summary>
		/// Returns a new RootCause from NewRootCause; this method itself does not insert it into
		/// the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return RootCause.NewRootCause();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return RootCause.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
		{
			// Delegates to the reader overload of GetRootCause, which reads columns by position.
			return RootCause.GetRootCause(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return RootCausesList.NewRootCausesList();
		}
		
		#endregion

		#region Tree Methods

		protected override string GetFetchContext()
		{
			return "RootCause";
		}

		//Used for headless trees
		protected override System.Collections.IList DoFetchChildren(OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem parentItem)
		{
			// Children are the items whose parent ID path equals the given item's ID.
			return RootCausesList.GetRootCausesList(new SimpleCondition(this.GetParentIDPath(), "=", parentItem.ID));
		}

		//Used for headless tree collections
		protected override OblaVo.Bacchus.BusinessObjects.Common.ManagedListBase DoFetchChildren(int parentID)
		{
			// A parentID of -1 selects items whose parent ID path is null, the top level. Any
			// other value, say 7, selects items whose parent ID path equals 7.
			if(parentID == -1)
				return RootCausesList.GetRootCausesList(new SimpleCondition(this.GetParentIDPath(), Operator.IsNull));
			else
				return RootCausesList.GetRootCausesList(new SimpleCondition(this.GetParentIDPath(), "=", parentID));
		}

		#endregion
	}
}
