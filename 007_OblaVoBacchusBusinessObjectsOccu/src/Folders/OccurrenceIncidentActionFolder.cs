/*
 * Defines a folder of incident actions, set up in the same way as the occurrence folder. A new
 * folder gets NewID as its ID, an empty published-to collection and, only for DynamicSharedFolder,
 * an empty actions collection. A loaded folder gets both collections from the fetch overrides,
 * either from a reader or through a Session lookup by folder ID. DoUpdateChildCollections hands
 * the folder and the update arguments to whichever collections exist.
 * OccurrenceIncidentActionFoldersList builds its rows through the reader factory and gets its
 * select fields from GetSelectProperties.
 */
using System;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceIncidentActionFolder : Folder<OccurrenceIncidentActionFolder>
	{
		#region Csla Factory methods
		/// <summary>
		/// This constructor is protected, so derived classes can call it as well.
		/// </summary>
		protected OccurrenceIncidentActionFolder()
		{ /* required by Csla */ }

		/// <summary>
		/// Published-to items are created for every type, but the actions collection only for
		/// DynamicSharedFolder.
		/// </summary>
		protected OccurrenceIncidentActionFolder(FolderType type)
		{
			SetID(NewID);
			InitialisePublishedToItems();
			mFolderType = type;
			if (mFolderType == FolderType.DynamicSharedFolder)
				InitialiseRelatedObjects();
		}
		#endregion
		#region Properties
		/// <summary>
		/// Returns null when no actions collection is held or when it is of another type.
		/// </summary>
		public OccurrenceIncidentActionFolderActionsCollection Actions
		{
			get { return mRelatedObjectsCollection as OccurrenceIncidentActionFolderActionsCollection; }
		}

		public OccurrenceIncidentActionFolderPublishedToItemsCollection PublishedToItems
		{ get { return mPublishedToItemsCollection as OccurrenceIncidentActionFolderPublishedToItemsCollection; } }
		#endregion
		#region Csla override
		private void InitialiseRelatedObjects()
		{
			mRelatedObjectsCollection = OccurrenceIncidentActionFolderActionsCollection
				.NewOccurrenceIncidentActionFolderActionsCollection();
		}

		private void InitialisePublishedToItems()
		{
			mPublishedToItemsCollection = OccurrenceIncidentActionFolderPublishedToItemsCollection
				.NewOccurrenceIncidentActionFolderPublishedToItemsCollection();
		}
		#endregion
		/// <summary>
		/// The field list is keyed by the type name "OccurrenceIncidentActionFolder", the same
		/// string the folders list uses as its fetch context and Subscribe token.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{ return GetSelectProperties(typeof(OccurrenceIncidentActionFolder).Name); }
		#region Factory methods
		public static OccurrenceIncidentActionFolder NewOccurrenceIncidentActionFolder(FolderType type)
		{ return new OccurrenceIncidentActionFolder(type); }

		public static OccurrenceIncidentActionFolder GetOccurrenceIncidentActionFolder(int id)
		{
			// Looks the folder up by ID and type; any other result comes back as null.
			return Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentActionFolder))) as OccurrenceIncidentActionFolder;
		}

		internal static OccurrenceIncidentActionFolder GetOccurrenceIncidentActionFolder(SafeDataReader reader)
		{
			// Called from the folders list's PopulateObject with that list's reader, passing false
			// as the second Fetch argument.
			OccurrenceIncidentActionFolder item = new OccurrenceIncidentActionFolder();
			item.Fetch(reader, false);
			return item;
		}
		#endregion
		#region FetchChildCollections
		/// <summary>
		/// Override of the abstract FetchPublishedToItems method
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override IFolderPublishedToItemsCollection FetchPublishedToItems(SafeDataReader reader)
		{
			return OccurrenceIncidentActionFolderPublishedToItemsCollection.GetOccurrenceIncidentActionFolderPublishedToItemsCollection(reader);
		}

		protected override IFolderRelatedObjectsCollection FetchRelatedObjects(SafeDataReader reader)
		{
			return OccurrenceIncidentActionFolderActionsCollection.GetOccurrenceIncidentActionFolderActionsCollection(reader);
		}

		protected override IFolderPublishedToItemsCollection FetchPublishedToItems()
		{
			return OccurrenceIncidentActionFolderPublishedToItemsCollection.GetOccurrenceIncidentActionFolderPublishedToItemsCollection(this);
		}

		protected override IFolderRelatedObjectsCollection FetchRelatedObjects()
		{
			return OccurrenceIncidentActionFolderActionsCollection.GetOccurrenceIncidentActionFolderActionsCollection(this);
		}

		protected override void ApplySecurity()
		{
			// Sets viewing to allowed with no check.
			mCanView = true;
		}

		/// <summary>
		/// Each collection is updated only if it exists; a new folder of a type other than
		/// DynamicSharedFolder may have no actions collection.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mRelatedObjectsCollection != null)
				(mRelatedObjectsCollection as OccurrenceIncidentActionFolderActionsCollection).Update(this, args);

			if (mPublishedToItemsCollection != null)
				(mPublishedToItemsCollection as OccurrenceIncidentActionFolderPublishedToItemsCollection).Update(this, args);
		}
		#endregion
	}
}
