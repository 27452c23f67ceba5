/*
 * Child link between a training-event folder and one related object, marked as a child when it is
 * constructed. A new link takes the given objectID as its own ID instead of a session-issued one.
 * A stored link is filled from a reader row.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.CSLAUtils.Session;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable]
	public class TrainingEventFolderTrainingEvent : FolderRelatedObject
	{
		#region Constructors

		private TrainingEventFolderTrainingEvent() : base()
		{
			MarkAsChild();
		}

		private TrainingEventFolderTrainingEvent(int objectID) : this()
		{
			// The link's ID is the related object's ID, so one folder can hold one link per
			// object.
			SetID(objectID);
		}
		#endregion

		internal static TrainingEventFolderTrainingEvent GetTrainingEventFolderTrainingEvent(SafeDataReader reader)
		{
			TrainingEventFolderTrainingEvent folderTrainingEvent = new TrainingEventFolderTrainingEvent();
			folderTrainingEvent.Fetch(reader);
			return folderTrainingEvent;
		}

		internal static TrainingEventFolderTrainingEvent NewTrainingEventFolderTrainingEvent(int objectID)
		{
			return new TrainingEventFolderTrainingEvent(objectID);
		}
	}
}
