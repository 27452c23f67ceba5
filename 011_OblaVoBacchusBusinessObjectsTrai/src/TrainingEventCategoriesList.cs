/*
 * Holds a typed list of TrainingEventCategory items on top of ManagedListBase. A list is either
 * created empty or fetched through the session with an optional Condition wrapped in
 * DefaultCriteria. Both paths register the list to a channel named after the item type. The base
 * class calls the overrides to get select fields, to turn each reader row into a category and to
 * create empty lists. The two DoFetchChildren overloads build a condition on the parent ID path
 * and fetch the matching categories as a new list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.ServiceClient;

using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	#region TrainingEventCategoriesList

	[Serializable()]
	public class TrainingEventCategoriesList : ManagedListBase
	{
		#region Constructors
		private TrainingEventCategoriesList() : base() {}
		#endregion

		#region Data Access

		/// <summary>
		/// Hides the base indexer so callers get a TrainingEventCategory; the as-cast yields null
		/// rather than throwing when the stored item is another type.
		/// </summary>
		public new TrainingEventCategory this[int index]
		{
			get {return List[index] as TrainingEventCategory;}
		}

		public void Add(TrainingEventCategory type)
		{
			base.Add(type);
		}

		public void Remove(TrainingEventCategory type)
		{
			base.Remove(type);
		}

		public bool Contains(TrainingEventCategory type)
		{
			return base.Contains(type);
		}

		public static TrainingEventCategoriesList NewTrainingEventCategoriesList()
		{
			TrainingEventCategoriesList list = new TrainingEventCategoriesList();

			// The channel name is the item type's name, "TrainingEventCategory", so this list and
			// fetched lists share one channel.
			list.RegisterToChannel(typeof(TrainingEventCategory).Name);

			return list;
		}

		public static TrainingEventCategoriesList GetTrainingEventCategoriesList()
		{
			// Delegates with a null condition.
			return GetTrainingEventCategoriesList(null);
		}

		public static TrainingEventCategoriesList GetTrainingEventCategoriesList(Condition searchCondition)
		{
			// The session result is cast with as, so the RegisterToChannel call below relies on
			// the session returning this list type.
			TrainingEventCategoriesList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(TrainingEventCategoriesList))) as TrainingEventCategoriesList;
			list.RegisterToChannel(typeof(TrainingEventCategory).Name);
			return list;
		}

		#endregion

		#region My Implementation

		/// <summary>
		/// Only creates a new category; it is not added to this list here.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return TrainingEventCategory.NewTrainingEventCategory();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return TrainingEventCategory.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return TrainingEventCategory.GetTrainingEventCategory(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewTrainingEventCategoriesList();
		}

		protected override string GetFetchContext()
		{
			return typeof(TrainingEventCategory).Name;
		}
		
		protected override IList DoFetchChildren(IReferenceItem parentItem)
		{
			// Matches children whose parent ID path equals the ID of the given reference item.
			return GetTrainingEventCategoriesList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}
		
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// A parentID of -1 takes the branch that builds the condition with Operator.None and
			// no value; any other number, such as 12, gives an equality match "parent ID = 12".
			if(parentID == -1)
			{
				return GetTrainingEventCategoriesList(new SimpleCondition(GetParentIDPath(), Operator.None));
			}
			else
			{
				return GetTrainingEventCategoriesList(new SimpleCondition(GetParentIDPath(), "=", parentID));
			}
		}
		#endregion
	}
	#endregion
}
