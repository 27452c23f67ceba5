/*
 * Lists the incident action folders of type DynamicSharedFolder that match a search condition,
 * fetched through the Session with a FolderCriteria. The constructor registers and subscribes the
 * list under the token given in the Subscribe attribute, which is the same string GetFetchContext
 * returns. The overrides supply the select fields, the step that turns reader data into a folder,
 * and an empty list of the same folder type.
 */
using System;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable()]
	[Subscribe("OccurrenceIncidentActionFolder")]
	public class OccurrenceIncidentActionFoldersList : FolderObjectsList<OccurrenceIncidentActionFoldersList, OccurrenceIncidentActionFolder>
	{
		#region Factory methods
		private OccurrenceIncidentActionFoldersList()
		{
			// Every instance, whether new or fetched, registers and subscribes here.
			RegisterAndSubscribe();
		}

		public static OccurrenceIncidentActionFoldersList NewOccurrenceIncidentActionFoldersList()
		{
			OccurrenceIncidentActionFoldersList list = new OccurrenceIncidentActionFoldersList();
			list.mFolderType = FolderType.DynamicSharedFolder;
			return list;

		}

		public static OccurrenceIncidentActionFoldersList GetOccurrenceIncidentActionFoldersList(Condition searchCondition)
		{
			// UpdateCriteria adjusts the caller's condition with DynamicSharedFolder and the
			// folder type name before the condition goes into the criteria.
			searchCondition = UpdateCriteria(searchCondition, FolderType.DynamicSharedFolder, typeof(OccurrenceIncidentActionFolder).Name);

			OccurrenceIncidentActionFoldersList list = Session.Instance().GetList(new FolderCriteria(FolderType.DynamicSharedFolder, searchCondition, typeof(OccurrenceIncidentActionFoldersList))) as OccurrenceIncidentActionFoldersList;
			// Sets the type again on the list the Session returned.
			list.mFolderType = FolderType.DynamicSharedFolder;
			return list;
		}

		public static OccurrenceIncidentActionFoldersList GetOccurrenceIncidentActionFoldersList()
		{
			// Passes an empty Conjunction as the search condition.
			return GetOccurrenceIncidentActionFoldersList(new Conjunction());
		}

		#endregion
		#region Csla Overrides
		protected override void DataPortal_Fetch(object criteria)
		{
			//Need to set the type before we do the fetch
			mFolderType = (criteria as FolderCriteria).FolderType;
			// The type comes from the FolderCriteria built in
			// GetOccurrenceIncidentActionFoldersList.
			base.DataPortal_Fetch(criteria);
		}

		protected override FieldCollection GetSelectFields()
		{
			return OccurrenceIncidentActionFolder.GetSelectProperties();
		}

		protected override OccurrenceIncidentActionFolder
			PopulateObject(SafeDataReader reader)
		{
			return OccurrenceIncidentActionFolder.GetOccurrenceIncidentActionFolder(reader);
		}

		protected override OccurrenceIncidentActionFoldersList GetNewList()
		{
			// Returns a new list of type DynamicSharedFolder, the same as the public factory does.
			return NewOccurrenceIncidentActionFoldersList();
		}
		#endregion
		#region Bacchus overrides
		protected override string GetFetchContext()
		{
			return "OccurrenceIncidentActionFolder";
		}
		#endregion
	}
}
