/*
 * Represents one action's place in an incident action folder as a Csla child object. Its ID is the
 * action ID passed in when created new, or is read from a reader when loaded.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceIncidentActionFolderAction : FolderRelatedObject<OccurrenceIncidentActionFolderAction>
	{
		private OccurrenceIncidentActionFolderAction()
		{
			// As a child object, it is saved through the folder's actions collection, whose Update
			// the folder calls.
			MarkAsChild();
		}

		private OccurrenceIncidentActionFolderAction(int objectID)
			: this()
		{
			SetID(objectID);
		}

		#region Factory Methods
		internal static OccurrenceIncidentActionFolderAction
			GetOccurrenceIncidentActionFolderAction(SafeDataReader reader)
		{
			OccurrenceIncidentActionFolderAction action = new OccurrenceIncidentActionFolderAction();
			action.Fetch(reader);
			return action;
		}

		internal static OccurrenceIncidentActionFolderAction
			NewOccurrenceIncidentActionFolderAction(int objectID)
		{
			return new OccurrenceIncidentActionFolderAction(objectID);
		}

		#endregion
	}
}
