/*
 * Represents one person or group an occurrence folder is published to, as a Csla child object. It
 * is created blank or read from a reader.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceFolderPublishedToItem : FolderPublishedToItem<OccurrenceFolderPublishedToItem>
	{
		private OccurrenceFolderPublishedToItem()
		{
			//Call NewID otherwise this field will not always be -1 particularly when persisted
			SetID(NewID);
			MarkAsChild();
		}

		internal static OccurrenceFolderPublishedToItem 
			NewOccurrenceFolderPublishedToItem()
		{ return new OccurrenceFolderPublishedToItem(); }

		internal static OccurrenceFolderPublishedToItem
			GetOccurrenceFolderPublishedToItem(SafeDataReader reader)
		{
			// A loaded item also starts with NewID from the constructor before Fetch reads the
			// reader data.
			OccurrenceFolderPublishedToItem item = new OccurrenceFolderPublishedToItem();
			item.Fetch(reader);
			return item;
		}
	}
}
