/*
 * Child collection of a folder's related training-event links. Sorting and finding are on, and the
 * collection is registered to objects. New folders get an empty collection. Existing folders are
 * loaded by Fetch(folder), which uses FetchSprocName and builds each row through
 * PopulateChildObject. The base class calls CreateNewRelatedObject to make a link whose ID is the
 * related object's ID.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Filters.Conditions;

using CSLA;
using CSLA.Data;

using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable]
	public class TrainingEventFolderTrainingEventsCollection : FolderRelatedObjectsCollection
	{
		#region Constructors

		private TrainingEventFolderTrainingEventsCollection() : base()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
			RegisterToObjects();
		}
		#endregion
		#region Data Access

		/// <summary>
		/// Typed entry point: only TrainingEventFolderTrainingEvent items can be added through this
		/// overload.
		/// </summary>
		public void Add(TrainingEventFolderTrainingEvent item)
		{
			AddItem(item);
		}

		internal static TrainingEventFolderTrainingEventsCollection NewTrainingEventFolderTrainingEventsCollection()
		{
			return new TrainingEventFolderTrainingEventsCollection();
		}

		internal static TrainingEventFolderTrainingEventsCollection GetTrainingEventFolderTrainingEventsCollection(TrainingEventFolder folder)
		{
			TrainingEventFolderTrainingEventsCollection items = new TrainingEventFolderTrainingEventsCollection();
			// Loads this folder's links before the collection is returned.
			items.Fetch(folder);	
			return items;
		}

		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return TrainingEventFolderTrainingEvent.GetTrainingEventFolderTrainingEvent(reader);
		}

		protected override FolderRelatedObject CreateNewRelatedObject(int ID)
		{
			return TrainingEventFolderTrainingEvent.NewTrainingEventFolderTrainingEvent(ID);
		}

		protected override string FetchSprocName{get{return "SelectTrainingEventFolderTrainingEventsByTrainingEventFolderIDOnTrainingEventFolderID";}}
		#endregion
	}
}
