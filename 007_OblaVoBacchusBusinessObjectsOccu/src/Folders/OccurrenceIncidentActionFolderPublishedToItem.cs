/*
 * Represents one person or group an incident action folder is published to, as a Csla child
 * object. It is created blank with NewID as its ID, or loaded from a reader.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceIncidentActionFolderPublishedToItem : FolderPublishedToItem<OccurrenceIncidentActionFolderPublishedToItem>
	{
		private OccurrenceIncidentActionFolderPublishedToItem()
		{
			//Call NewID otherwise this field will not always be -1 particularly when persisted
			SetID(NewID);
			// Marking it as a child ties its saving to the published-to collection that the folder
			// updates.
			MarkAsChild();
		}

		internal static OccurrenceIncidentActionFolderPublishedToItem 
			NewOccurrenceIncidentActionFolderPublishedToItem()
		{ return new OccurrenceIncidentActionFolderPublishedToItem(); }

		internal static OccurrenceIncidentActionFolderPublishedToItem
			GetOccurrenceIncidentActionFolderPublishedToItem(SafeDataReader reader)
		{
			// The item is constructed like a new one, and then Fetch fills it from the reader.
			OccurrenceIncidentActionFolderPublishedToItem item = new OccurrenceIncidentActionFolderPublishedToItem();
			item.Fetch(reader);
			return item;
		}
	}
}
