/*
 * Child record of one person or group that a training-event folder is published to. Each instance
 * is marked as a child in the parameterless constructor. New items take a session-issued ID.
 * Stored items are filled from a reader row when
 * TrainingEventFolderPublishedToItemsCollection.PopulateChildObject calls the reader factory.
 */
using System;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable]
	public class TrainingEventFolderPublishedToItem : FolderPublishedToItem
	{
		#region Constructors

		private TrainingEventFolderPublishedToItem() : base()
		{
			// Both constructors reach this line, so items from either factory are marked as
			// children.
			MarkAsChild();
		}

		private TrainingEventFolderPublishedToItem(int ID) : this()
		{
			SetID(ID);
		}
		#endregion
		#region Factory Methods

		internal static TrainingEventFolderPublishedToItem NewTrainingEventFolderPublishedToItem()
		{
			return new TrainingEventFolderPublishedToItem(Session2.NewID);
		}

		internal static TrainingEventFolderPublishedToItem GetTrainingEventFolderPublishedToItem(SafeDataReader reader)
		{
			TrainingEventFolderPublishedToItem item = new TrainingEventFolderPublishedToItem();
			item.Fetch(reader);

			return item;
		}
		#endregion
	}
	
}
