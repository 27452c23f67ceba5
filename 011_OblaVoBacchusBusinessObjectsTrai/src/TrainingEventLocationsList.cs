/*
 * Holds a typed list of TrainingEventLocation items built on ManagedListBase. Factories either
 * create an empty list or fetch one through the session, with an optional Condition wrapped in
 * DefaultCriteria. Either way the list is registered to the channel named after the location type.
 * The overrides let the base class get select fields, map reader rows to locations and create
 * empty lists. The DoFetchChildren overloads filter on the parent ID path to load child locations
 * as a new list.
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
	#region TrainingEventLocationsList

	[Serializable()]
	public class TrainingEventLocationsList : ManagedListBase
	{
		#region Constructors
		private TrainingEventLocationsList() : base() {}
		#endregion

		#region Data Access

		/// <summary>
		/// Hides the base indexer with a typed one; an item of another type comes back as null
		/// because of the as-cast.
		/// </summary>
		public new TrainingEventLocation this[int index]
		{
			get {return List[index] as TrainingEventLocation;}
		}

		public void Add(TrainingEventLocation type)
		{
			base.Add(type);
		}

		public void Remove(TrainingEventLocation type)
		{
			base.Remove(type);
		}

		public bool Contains(TrainingEventLocation type)
		{
			return base.Contains(type);
		}

		public static TrainingEventLocationsList NewTrainingEventLocationsList()
		{
			TrainingEventLocationsList list = new TrainingEventLocationsList();

			// Registers under the channel "TrainingEventLocation", the same name used for fetched
			// lists.
			list.RegisterToChannel(typeof(TrainingEventLocation).Name);

			return list;
		}

		public static TrainingEventLocationsList GetTrainingEventLocationsList()
		{
			// Fetches with no condition.
			return GetTrainingEventLocationsList(null);
		}

		public static TrainingEventLocationsList GetTrainingEventLocationsList(Condition searchCondition)
		{
			// Cast with as, so the registration below relies on the session returning a
			// TrainingEventLocationsList.
			TrainingEventLocationsList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(TrainingEventLocationsList))) as TrainingEventLocationsList;
			list.RegisterToChannel(typeof(TrainingEventLocation).Name);
			return list;
		}

		#endregion

		#region My Implementation

		/// <summary>
		/// Returns a fresh location without adding it to the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return TrainingEventLocation.NewTrainingEventLocation();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return TrainingEventLocation.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return TrainingEventLocation.GetTrainingEventLocation(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewTrainingEventLocationsList();
		}

		protected override string GetFetchContext()
		{
			return typeof(TrainingEventLocation).Name;
		}
		
		protected override IList DoFetchChildren(IReferenceItem parentItem)
		{
			// Selects locations whose parent ID path equals the reference item's ID.
			return GetTrainingEventLocationsList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}
		
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// -1 switches to a condition with Operator.None and no value; any other ID, such as 5,
			// filters on "parent ID = 5".
			if(parentID == -1)
			{
				return GetTrainingEventLocationsList(new SimpleCondition(GetParentIDPath(), Operator.None));
			}
			else
			{
				return GetTrainingEventLocationsList(new SimpleCondition(GetParentIDPath(), "=", parentID));
			}
		}
		#endregion
	}
	#endregion
}
