/*
 * Defines a folder of occurrences with two child collections: the linked occurrences and the
 * people or groups the folder is published to. A new folder gets NewID as its ID and always an
 * empty published-to collection, but it gets an empty occurrences collection only when its type is
 * DynamicSharedFolder. A loaded folder gets its collections from the Fetch overrides, either from
 * a reader or through a Session lookup keyed on the folder's ID. On save, DoUpdateChildCollections
 * passes the folder and the update arguments to each collection that exists.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
	[Serializable]
	public class OccurrenceFolder : Folder<OccurrenceFolder>
	{
		#region Csla Factory methods
		private OccurrenceFolder()
		{ /* require use of factory methods */ }

		/// <summary>
		/// Published-to items are created for every folder type, but related objects only for
		/// DynamicSharedFolder. For any other type, this constructor leaves
		/// mRelatedObjectsCollection untouched.
		/// </summary>
		private OccurrenceFolder(FolderType type):this()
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
		/// The as cast gives null when no collection is held or when it is of another type.
		/// </summary>
		public OccurrenceFolderOccurrencesCollection Occurrences
		{
			get { return mRelatedObjectsCollection as OccurrenceFolderOccurrencesCollection; }
		}

		public OccurrenceFolderPublishedToItemsCollection PublishedToItems
		{ get { return mPublishedToItemsCollection as OccurrenceFolderPublishedToItemsCollection; } }
		#endregion
		#region Csla override
		private void InitialiseRelatedObjects()
		{
			mRelatedObjectsCollection = OccurrenceFolderOccurrencesCollection.NewOccurrenceFolderOccurrencesCollection();
		}

		private void InitialisePublishedToItems()
		{
			mPublishedToItemsCollection = OccurrenceFolderPublishedToItemsCollection.NewOccurrenceFolderPublishedToItemsCollection();
		}
		#endregion
		public static FieldCollection GetSelectProperties()
		{ return GetSelectProperties(typeof(OccurrenceFolder).Name); }
		#region Factory methods
		public static OccurrenceFolder NewOccurrenceFolder(FolderType type)
		{ return new OccurrenceFolder(type); }

		/// <summary>
		/// Loads through the Session with a DefaultCriteria of the ID and this type; any other
		/// result becomes null through the as cast.
		/// </summary>
		public static OccurrenceFolder GetOccurrenceFolder(int id)
		{ return Session.Instance().GetObject(new DefaultCriteria(id,
			typeof(OccurrenceFolder))) as OccurrenceFolder; }

		/// <summary>
		/// Builds a folder from reader data already positioned by a list query, passing false as
		/// the second Fetch argument like the other reader factories here.
		/// </summary>
		internal static OccurrenceFolder GetOccurrenceFolder(SafeDataReader reader)
		{
			OccurrenceFolder item = new OccurrenceFolder();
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
		{ return OccurrenceFolderPublishedToItemsCollection.GetOccurrenceFolderPublishedToItemsCollection(reader); }

		protected override IFolderRelatedObjectsCollection FetchRelatedObjects(SafeDataReader reader)
		{ return OccurrenceFolderOccurrencesCollection.GetOccurrenceFolderOccurrencesCollection(reader); }

		protected override IFolderPublishedToItemsCollection FetchPublishedToItems()
		{ return OccurrenceFolderPublishedToItemsCollection.GetOccurrenceFolderPublishedToItemsCollection(this); }

		protected override IFolderRelatedObjectsCollection FetchRelatedObjects()
		{
			return OccurrenceFolderOccurrencesCollection.GetOccurrenceFolderOccurrencesCollection(this);
		}

		/// <summary>
		/// Sets mCanView to true with no check.
		/// </summary>
		protected override void ApplySecurity()
		{ mCanView = true; }

		/// <summary>
		/// The null checks skip collections that were never assigned, such as the occurrences of a
		/// new folder whose type is not DynamicSharedFolder.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mRelatedObjectsCollection != null)
				(mRelatedObjectsCollection as OccurrenceFolderOccurrencesCollection).Update(this, args);

			if (mPublishedToItemsCollection != null)
				(mPublishedToItemsCollection as OccurrenceFolderPublishedToItemsCollection).Update(this, args);
		}
		#endregion
	}
}
