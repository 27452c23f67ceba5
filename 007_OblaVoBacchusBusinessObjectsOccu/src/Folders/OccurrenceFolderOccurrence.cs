/*
 * Represents one occurrence's place in an occurrence folder as a Csla child object. Its ID is the
 * occurrence ID passed in when created new, or is read from a reader when loaded.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceFolderOccurrence : FolderRelatedObject<OccurrenceFolderOccurrence>
	{
		private OccurrenceFolderOccurrence()
		{
			// MarkAsChild makes Csla treat it as part of its parent collection rather than as a
			// root object saved on its own.
			MarkAsChild();
		}

		private OccurrenceFolderOccurrence(int objectID)
			: this()
		{
			SetID(objectID);
		}

		#region Factory Methods
		internal static OccurrenceFolderOccurrence
			GetOccurrenceFolderOccurrence(SafeDataReader reader)
		{
			OccurrenceFolderOccurrence action = new OccurrenceFolderOccurrence();
			action.Fetch(reader);
			return action;
		}

		internal static OccurrenceFolderOccurrence
			NewOccurrenceFolderOccurrence(int objectID)
		{
			return new OccurrenceFolderOccurrence(objectID);
		}
		#endregion
	}
}
