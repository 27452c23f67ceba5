/*
 * Child collection of the people and groups a TrainingEventFolder is published to. The constructor
 * turns on sorting and finding, marks the collection as a child and registers it to objects. New
 * folders get an empty collection. Existing folders are loaded by Fetch(folder), which uses
 * FetchSprocName and turns each row into an item through PopulateChildObject.
 * CreateNewPublishedToItem makes an entry for either a person or a group.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.DataAccess;

using CSLA;
using CSLA.Data;

using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{   
	[Serializable]
	public class TrainingEventFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
	{
		#region Constructors

		private TrainingEventFolderPublishedToItemsCollection() : base()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
			RegisterToObjects();
		}
		#endregion
		#region Data Access

		internal static TrainingEventFolderPublishedToItemsCollection NewTrainingEventFolderPublishedToItemsCollection()
		{
			return new TrainingEventFolderPublishedToItemsCollection();
		}

		internal static TrainingEventFolderPublishedToItemsCollection GetTrainingEventFolderPublishedToItemsCollection(TrainingEventFolder folder)
		{
			TrainingEventFolderPublishedToItemsCollection publishedToItems = new TrainingEventFolderPublishedToItemsCollection();
			// Loads the rows for this folder into the new collection before it is returned.
			publishedToItems.Fetch(folder);	
			return publishedToItems;
		}

		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return TrainingEventFolderPublishedToItem.GetTrainingEventFolderPublishedToItem(reader);
		}

		protected override string FetchSprocName{get{return "SelectTrainingEventFolderPublishedToItemsByTrainingEventFolderIDOnTrainingEventFolderID";}}

		/// <summary>
		/// Builds the item but does not add it here. For example, (7, "Trainers", true) sets
		/// GroupID 7 and GroupName "Trainers" and leaves the person fields unset. With isGroup
		/// false the same values go to PersonID and PersonName instead.
		/// </summary>
		protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
		{
			TrainingEventFolderPublishedToItem pti = TrainingEventFolderPublishedToItem.NewTrainingEventFolderPublishedToItem();

			if (!isGroup)
			{
				pti.PersonID = id;
				pti.PersonName = name;
			}
			else
			{
				pti.GroupID = id;
				pti.GroupName = name;
			}
			return pti;
		}
		#endregion
	}
}
