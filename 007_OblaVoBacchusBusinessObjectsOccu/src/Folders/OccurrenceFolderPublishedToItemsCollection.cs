/*
 * Holds the people and groups an occurrence folder is published to. It is built empty, from a
 * reader, or through the Session by folder ID. Its overrides give the base collection the fetch
 * procedure name and the way to make items from reader data or from a person or group chosen in
 * code.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceFolderPublishedToItemsCollection : FolderPublishedToItemsCollection<OccurrenceFolderPublishedToItemsCollection, OccurrenceFolderPublishedToItem>
	{
		#region Factory Methods
		private OccurrenceFolderPublishedToItemsCollection()
		{ /* Require use of factory methods */ }

		internal static OccurrenceFolderPublishedToItemsCollection 
			NewOccurrenceFolderPublishedToItemsCollection()
		{ return new OccurrenceFolderPublishedToItemsCollection(); }

		internal static OccurrenceFolderPublishedToItemsCollection
			GetOccurrenceFolderPublishedToItemsCollection(SafeDataReader reader)
		{
			OccurrenceFolderPublishedToItemsCollection list = new OccurrenceFolderPublishedToItemsCollection();
			list.Fetch(reader);
			return list;
		}

		internal static OccurrenceFolderPublishedToItemsCollection
			GetOccurrenceFolderPublishedToItemsCollection(OccurrenceFolder folder)
		{
			// Uses the same Session lookup as the occurrences collection, keyed on folder.ID; a
			// result of any other type becomes null.
			return Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceFolderPublishedToItemsCollection))) as OccurrenceFolderPublishedToItemsCollection;
		}
		#endregion

		protected override OccurrenceFolderPublishedToItem
			PopulateChildObject(SafeDataReader reader)
		{
			return OccurrenceFolderPublishedToItem.GetOccurrenceFolderPublishedToItem(reader);
		}

		protected override string FetchSprocName
		{
			get
			{
				// This stored procedure name is returned to the base collection, so renaming the
				// procedure means changing this string.
				return "SelectOccurrenceFolderPublishedToItemsByFolderID";
			}
		}

		/// <summary>
		/// This creates a specific PublishedToItem
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		protected override OccurrenceFolderPublishedToItem
			CreateNewPublishedToItem(int id, string name, bool isGroup)
		{
			// isGroup picks which pair is set. For id 42 with isGroup true, GroupID becomes 42 and
			// GroupName the name, while PersonID and PersonName stay as the new item had them.
			OccurrenceFolderPublishedToItem item = OccurrenceFolderPublishedToItem.NewOccurrenceFolderPublishedToItem();
			if (!isGroup)
			{
				item.PersonID = id;
				item.PersonName = name;
			}
			else
			{
				item.GroupID = id;
				item.GroupName = name;
			}
			return item;
		}
	}
}
