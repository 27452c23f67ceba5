/*
 * Holds the occurrence links of one occurrence folder. It is created empty for a new folder,
 * filled from a reader, or loaded through the Session by folder ID. Its two overrides tell the
 * base collection how to build an item from reader data or from a new occurrence ID.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceFolderOccurrencesCollection : FolderRelatedObjectsCollection<OccurrenceFolderOccurrencesCollection, OccurrenceFolderOccurrence>
	{
		#region Factory Methods
		private OccurrenceFolderOccurrencesCollection()
		{ /* Require use of factory methods */ }

		internal static OccurrenceFolderOccurrencesCollection
			NewOccurrenceFolderOccurrencesCollection()
		{ return new OccurrenceFolderOccurrencesCollection(); }

		internal static OccurrenceFolderOccurrencesCollection
			GetOccurrenceFolderOccurrencesCollection(SafeDataReader reader)
		{
			OccurrenceFolderOccurrencesCollection list = new OccurrenceFolderOccurrencesCollection();
			list.Fetch(reader);
			return list;
		}

		internal static OccurrenceFolderOccurrencesCollection
			GetOccurrenceFolderOccurrencesCollection(OccurrenceFolder folder)
		{
			// The criteria carry the folder's ID and this collection type; a result of any other
			// type becomes null through the as cast.
			return Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceFolderOccurrencesCollection))) as OccurrenceFolderOccurrencesCollection;
		}
		#endregion

		protected override OccurrenceFolderOccurrence
			PopulateChildObject(SafeDataReader reader)
		{
			// Turns reader data into one OccurrenceFolderOccurrence for the base collection.
			return OccurrenceFolderOccurrence.GetOccurrenceFolderOccurrence(reader);
		}

		protected override OccurrenceFolderOccurrence
			CreateNewRelatedObject(int id)
		{
			// The id passed in becomes the new link's ID through SetID.
			return OccurrenceFolderOccurrence.NewOccurrenceFolderOccurrence(id);
		}
	}
}
