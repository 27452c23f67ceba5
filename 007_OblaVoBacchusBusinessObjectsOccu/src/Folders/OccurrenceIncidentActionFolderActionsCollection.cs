/*
 * Holds the actions in one incident action folder. It is created empty, read from a reader, or
 * loaded through the Session by folder ID. Its overrides build items from reader data or from a
 * new action ID, and they name the stored procedure used to fetch by folder ID.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceIncidentActionFolderActionsCollection : FolderRelatedObjectsCollection<OccurrenceIncidentActionFolderActionsCollection, OccurrenceIncidentActionFolderAction>
	{
		#region Factory Methods
		private OccurrenceIncidentActionFolderActionsCollection()
		{ /* Require use of factory methods */ }

		internal static OccurrenceIncidentActionFolderActionsCollection
			NewOccurrenceIncidentActionFolderActionsCollection()
		{ return new OccurrenceIncidentActionFolderActionsCollection(); }

		internal static OccurrenceIncidentActionFolderActionsCollection
			GetOccurrenceIncidentActionFolderActionsCollection(SafeDataReader reader)
		{
			OccurrenceIncidentActionFolderActionsCollection list = new OccurrenceIncidentActionFolderActionsCollection();
			list.Fetch(reader);
			return list;
		}

		internal static OccurrenceIncidentActionFolderActionsCollection
			GetOccurrenceIncidentActionFolderActionsCollection(OccurrenceIncidentActionFolder folder)
		{
			// The criteria are the folder's ID plus this collection type; the as cast turns any
			// other result into null.
			return Session.Instance().GetList(new DefaultCriteria(folder.ID, typeof(OccurrenceIncidentActionFolderActionsCollection))) as OccurrenceIncidentActionFolderActionsCollection;
		}

		#endregion

		protected override OccurrenceIncidentActionFolderAction 
			PopulateChildObject(SafeDataReader reader)
		{
			return OccurrenceIncidentActionFolderAction.GetOccurrenceIncidentActionFolderAction(reader);
		}

		protected override OccurrenceIncidentActionFolderAction
			CreateNewRelatedObject(int id)
		{
			// The id passed in becomes the item's ID through SetID.
			return OccurrenceIncidentActionFolderAction.NewOccurrenceIncidentActionFolderAction(id);
		}

		protected override string FetchSprocName
		{
			get
			{
				// This name is returned to the base collection, so renaming the stored procedure
				// means changing this string.
				return "SelectOccurrenceIncidentActionFolderActionsByFolderID";
			}
		}
	}
}
