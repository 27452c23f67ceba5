/*
 * Holds the people and groups an incident action folder is published to. It is created empty, read
 * from a reader, or loaded through the Session by folder ID. Its overrides give the base
 * collection the fetch procedure name and the ways to build items from reader data or from a
 * person or group chosen in code.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceIncidentActionFolderPublishedToItemsCollection : FolderPublishedToItemsCollection<OccurrenceIncidentActionFolderPublishedToItemsCollection, OccurrenceIncidentActionFolderPublishedToItem>
	{
		#region Factory Methods
		private OccurrenceIncidentActionFolderPublishedToItemsCollection()
		{ /* Require use of factory methods */ }

		internal static OccurrenceIncidentActionFolderPublishedToItemsCollection 
			NewOccurrenceIncidentActionFolderPublishedToItemsCollection()
		{ return new OccurrenceIncidentActionFolderPublishedToItemsCollection(); }

		internal static OccurrenceIncidentActionFolderPublishedToItemsCollection
			GetOccurrenceIncidentActionFolderPublishedToItemsCollection(SafeDataReader reader)
		{
			OccurrenceIncidentActionFolderPublishedToItemsCollection list = new OccurrenceIncidentActionFolderPublishedToItemsCollection();
			list.Fetch(reader);
			return list;
		}

		internal static OccurrenceIncidentActionFolderPublishedToItemsCollection
			GetOccurrenceIncidentActionFolderPublishedToItemsCollection(OccurrenceIncidentActionFolder folder)
		{
			// The criteria use folder.ID and this collection type; a result of another type
			// becomes null.
			return Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceIncidentActionFolderPublishedToItemsCollection))) as OccurrenceIncidentActionFolderPublishedToItemsCollection;
		}
		#endregion

		protected override OccurrenceIncidentActionFolderPublishedToItem
			PopulateChildObject(SafeDataReader reader)
		{
			return OccurrenceIncidentActionFolderPublishedToItem.GetOccurrenceIncidentActionFolderPublishedToItem(reader);
		}

		protected override string FetchSprocName
		{
			get
			{
				// This stored procedure name is handed to the base collection for fetching by
				// folder ID.
				return "SelectOccurrenceIncidentActionFolderPublishedToItemsByFolderID";
			}
		}

		/// <summary>
		/// This creates a specific PublishedToItem
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		protected override OccurrenceIncidentActionFolderPublishedToItem
			CreateNewPublishedToItem(int id, string name, bool isGroup)
		{
			// The new item already has NewID as its ID, and isGroup chooses which pair to fill.
			// For example, (7, name, false) sets PersonID to 7 and PersonName to the name, and
			// this method leaves GroupID and GroupName unset.
			OccurrenceIncidentActionFolderPublishedToItem item = OccurrenceIncidentActionFolderPublishedToItem.NewOccurrenceIncidentActionFolderPublishedToItem();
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
