/*
 * Fetches the incident, incident stage and incident action folder lists with one search condition
 * and merges their folders into a single combined list. Callers write field names with the
 * "Folder" token, and before each fetch a clone of the condition gets that token replaced by the
 * list's folder type name. The combined list is built on first access or by Apply. It then follows
 * the three source lists through their ListChanged events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	/// <summary>
	/// This class fetches the Folders list for the incident, The Incident stage and the Incident action
	/// And stitches them into one virtual collection. This virtual collection is used in the 
	/// IncidentTreeView to populate the folder tree.
	/// </summary>
	[Serializable]
	public class OccurrenceIncidentCombinedVirtualListFetcher : BacchusReadOnlyBase<OccurrenceIncidentCombinedVirtualListFetcher>
	{
		#region Folder Criteria
		[Serializable]
		protected class FolderCriteria : CriteriaBase
		{
			public FolderCriteria(Condition fetchCondition, Type type)
				: base(type) { mCondition = fetchCondition; }

			private Condition mCondition;
			public Condition SearchCondition
			{
				get { return mCondition; }
			}
		}

		#endregion
		/// <summary>
		/// This placeholder in condition field names is replaced per list with
		/// "OccurrenceIncidentFolder", "OccurrenceIncidentStageFolder" or
		/// "OccurrenceIncidentActionFolder".
		/// </summary>
		public const string FolderMetadataToken = "Folder";

		#region Data Members
		private OccurrenceIncidentFoldersList mIncidentFolders;
		private OccurrenceIncidentStageFoldersList mIncidentStageFolders;
		private OccurrenceIncidentActionFoldersList mIncidentActionFolders;
		private OccurrenceIncidentVirtualFolderCombinedList mCombinedList;
		#endregion

		private OccurrenceIncidentCombinedVirtualListFetcher()
		{ /* Require use of factory methods */ }

		#region Business Methods
		/// <summary>
		/// Creates a virtual list of all the basic folders
		/// </summary>
		/// <returns></returns>
		public static OccurrenceIncidentCombinedVirtualListFetcher NewOccurrenceIncidentCombinedVirtualListFetcher()
		{
			return new OccurrenceIncidentCombinedVirtualListFetcher();
		}

		/// <summary>
		/// A null condition stays null through GetFormattedCondition, so each list is fetched with
		/// a null condition.
		/// </summary>
		public static OccurrenceIncidentCombinedVirtualListFetcher
			GetOccurrenceIncidentCombinedVirtualListFetcher()
		{ return GetOccurrenceIncidentCombinedVirtualListFetcher(null); }

		public static OccurrenceIncidentCombinedVirtualListFetcher
			GetOccurrenceIncidentCombinedVirtualListFetcher(Condition condition)
		{
			return Session.Instance().GetObject(new FolderCriteria(condition,
				typeof(OccurrenceIncidentCombinedVirtualListFetcher))) as OccurrenceIncidentCombinedVirtualListFetcher;
		}

		/// <summary>
		/// Takes the source lists from another fetcher, such as one returned by the Session
		/// factory, then adds their folders and hooks their ListChanged events.
		/// </summary>
		public void Apply(OccurrenceIncidentCombinedVirtualListFetcher fetchedCombinedLists)
		{
			mIncidentFolders = fetchedCombinedLists.mIncidentFolders;
			mIncidentStageFolders = fetchedCombinedLists.mIncidentStageFolders;
			mIncidentActionFolders = fetchedCombinedLists.mIncidentActionFolders;
			if (mCombinedList == null)
				mCombinedList = new OccurrenceIncidentVirtualFolderCombinedList();

			//Need to do some manual work here to add all the children and add a 
			//listchanged handler
			AddFolders(mIncidentFolders);
			AddFolders(mIncidentStageFolders);
			AddFolders(mIncidentActionFolders);
		}

		public OccurrenceIncidentVirtualFolderCombinedList CombinedList
		{
			get
			{
				// The list is built once from whatever source lists are set at first access, and
				// null lists are skipped.
				if (mCombinedList == null)
				{
					mCombinedList = new OccurrenceIncidentVirtualFolderCombinedList();
					AddFolders(mIncidentFolders);
					AddFolders(mIncidentStageFolders);
					AddFolders(mIncidentActionFolders);
				}
				return mCombinedList;
			}
		}

		/// <summary>
		/// Copies every folder of the list with no duplicate check, then listens for the list's
		/// changes if it is an IBindingList; a null list is ignored.
		/// </summary>
		private void AddFolders(IBacchusRootListBase foldersList)
		{
			if (foldersList != null)
			{
				foreach (IFolder folder in (IEnumerable)foldersList)
					mCombinedList.Add(folder);

				if (foldersList is IBindingList)
					(foldersList as IBindingList).ListChanged +=
						new System.ComponentModel.ListChangedEventHandler(FoldersListChanged);
			}
		}

		/// <summary>
		/// Only ItemAdded and ItemDeleted are handled; other change types are ignored, as is any
		/// sender that is not an IBacchusRootListBase.
		/// </summary>
		private void FoldersListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			//Keep the combined list in step with items added to or deleted from the fetched collections
			IBacchusRootListBase foldersList = sender as IBacchusRootListBase;
			if (foldersList == null)
				return;
			switch (e.ListChangedType)
			{
				case System.ComponentModel.ListChangedType.ItemAdded:
					IFolder newFolder = (foldersList as IList)[e.NewIndex] as IFolder;
					AddFolder(newFolder);
					break;
				case System.ComponentModel.ListChangedType.ItemDeleted:
					// A deleted item is no longer in the source list, so it cannot be read by
					// index and must be found by comparison.
					FolderDeleted(foldersList);
					break;
			}
		}

		private void AddFolder(IFolder folder)
		{
			// This duplicate check keeps a folder that is already in the combined list from being
			// added twice.
			if (!Contains(folder))
				mCombinedList.Add(folder);
		}

		/// <summary>
		/// Matches the sender by reference to find out which folder type was removed; a sender that
		/// matches none of the three lists does nothing.
		/// </summary>
		private void FolderDeleted(IBacchusRootListBase foldersList)
		{
			if (foldersList == mIncidentFolders)
				CheckFolders(foldersList, typeof(OccurrenceIncidentFolder));
			else if (foldersList == mIncidentStageFolders)
				CheckFolders(foldersList, typeof(OccurrenceIncidentStageFolder));
			else if (foldersList == mIncidentActionFolders)
				CheckFolders(foldersList, typeof(OccurrenceIncidentActionFolder));
		}

		/// <summary>
		/// Removes the first combined entry whose exact type is folderType and that the source list
		/// no longer holds, so at most one entry goes per event. Because the check uses GetType,
		/// subclasses do not match. For example, if the combined list holds incident A, stage B and
		/// stage C and the stage list drops B, only B is removed.
		/// </summary>
		private void CheckFolders(IBacchusRootListBase foldersList, Type folderType)
		{
			IFolder itemToBeDeleted = null;
			//Find the deleted folder
			foreach (IFolder folder in mCombinedList)
				if (folder.GetType() == folderType && !foldersList.Contains(folder))
				{
					itemToBeDeleted = folder;
					break;
				}
			if (itemToBeDeleted != null)
				mCombinedList.Remove(itemToBeDeleted);
		}

		private bool Contains(IFolder folder)
		{
			return !(mCombinedList.IndexOf(folder) == -1);
		}
		#endregion

		public OccurrenceIncidentFoldersList IncidentFolders
		{ get { return mIncidentFolders; } }

		public OccurrenceIncidentStageFoldersList IncidentStageFolders
		{ get { return mIncidentStageFolders; } }

		public OccurrenceIncidentActionFoldersList IncidentActionFolders
		{ get { return mIncidentActionFolders; } }

		#region Data Access
		protected override void DataPortal_Fetch(object criteria)
		{
			// Each list is fetched with its own rewritten copy of the condition, and the incident
			// folders are asked for DynamicSharedFolder explicitly.
			FolderCriteria searchCriteria = criteria as FolderCriteria;
			//Fetch the incident folders
			Condition condition = GetFormattedCondition(searchCriteria.SearchCondition, "OccurrenceIncidentFolder");
			mIncidentFolders = OccurrenceIncidentFoldersList.GetOccurrenceIncidentFoldersList(condition, FolderType.DynamicSharedFolder);

			//Fetch the incident stage folders
			condition = GetFormattedCondition(searchCriteria.SearchCondition, "OccurrenceIncidentStageFolder");
			mIncidentStageFolders = OccurrenceIncidentStageFoldersList.GetOccurrenceIncidentStageFoldersList(condition);

			//Fetch the incident action folders
			condition = GetFormattedCondition(searchCriteria.SearchCondition, "OccurrenceIncidentActionFolder");
			mIncidentActionFolders = OccurrenceIncidentActionFoldersList.GetOccurrenceIncidentActionFoldersList(condition);
		}

		/// <summary>
		/// Cloning leaves the caller's condition intact and gives each list a fresh copy. A shared
		/// copy would break, because "OccurrenceIncidentFolder" itself contains "Folder" and a
		/// later Replace would rewrite it again.
		/// </summary>
		private static Condition GetFormattedCondition(Condition origCondition, string replaceToken)
		{
			if (origCondition == null)
				return origCondition;

			Condition newCondition = origCondition.Clone();
			UpdateCondition(newCondition, replaceToken);
			return newCondition;
		}

		private static void UpdateCondition(Condition origCondition, string replaceToken)
		{
			if (origCondition is SimpleCondition)
			{

				SimpleCondition simpleCondition = (SimpleCondition)origCondition;
				// Replace changes every "Folder" in the name; for the stage list, "Folder.Name"
				// becomes "OccurrenceIncidentStageFolder.Name" and "FolderID" becomes
				// "OccurrenceIncidentStageFolderID".
				simpleCondition.FieldName = simpleCondition.FieldName.Replace(FolderMetadataToken, replaceToken);
			}
			else
			{
				// Any condition that is not a SimpleCondition is cast to CompoundCondition and its
				// parts are rewritten recursively, so a condition of neither kind makes the cast
				// throw InvalidCastException.
				foreach (Condition cond in ((CompoundCondition)origCondition).Conditions)
					UpdateCondition(cond, replaceToken);
			}
		}

		#endregion
	}
}
