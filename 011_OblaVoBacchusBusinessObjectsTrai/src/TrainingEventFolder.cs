/*
 * Builds the training-event kind of Folder. A new folder takes a session-issued ID and gets an
 * empty published-to collection. It gets an empty related-events collection only when its type is
 * RelatedObject. Stored folders are loaded through the session by ID or built from a reader row
 * during list fetches. Their child collections come back through the two Fetch overrides, which
 * hand this folder to the matching collection factory. Security grants view rights.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.DataAccess;

using CSLA;
using CSLA.Data;

using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable]
	public class TrainingEventFolder : Folder
	{
		#region Constructors

		private TrainingEventFolder() : base() { }

		/// <summary>
		/// Only RelatedObject folders get a related-objects collection; for any other type the
		/// field is left as the base class sets it.
		/// </summary>
		private TrainingEventFolder(int ID, FolderType type) : this()
		{
			SetID(ID);
			InitialisePublishedToItems();
			mFolderType = type;
			if(mFolderType == FolderType.RelatedObject)
				InitialiseRelatedObjects();
		}

		private void InitialiseRelatedObjects()
		{
			mRelatedObjectsCollection = TrainingEventFolderTrainingEventsCollection.NewTrainingEventFolderTrainingEventsCollection();
		}

		private void InitialisePublishedToItems()
		{
			mPublishedToItemsCollection = TrainingEventFolderPublishedToItemsCollection.NewTrainingEventFolderPublishedToItemsCollection() ;
		}
	
		#endregion
		#region Data Access

		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties(typeof(TrainingEventFolder).Name);
		}

		public static TrainingEventFolder NewTrainingEventFolder(FolderType type)
		{
			return new TrainingEventFolder(Session2.NewID, type);
		}

		public static TrainingEventFolder GetTrainingEventFolder(int ID)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(TrainingEventFolder))) as TrainingEventFolder;
		}

		/// <summary>
		/// Builds a folder from the current reader row; TrainingEventFoldersList.PopulateObject
		/// calls it for each row of a list fetch.
		/// </summary>
		internal static TrainingEventFolder GetTrainingEventFolder(SafeDataReader reader)
		{
			TrainingEventFolder folder = new TrainingEventFolder();
			folder.Fetch(reader, false);
			return folder;
		}

		protected override OblaVo.Bacchus.BusinessObjects.Common.FolderPublishedToItemsCollection FetchPublishedToItems()
		{
			return TrainingEventFolderPublishedToItemsCollection.GetTrainingEventFolderPublishedToItemsCollection(this);
		}

		protected override OblaVo.Bacchus.BusinessObjects.Common.FolderRelatedObjectsCollection FetchRelatedObjects()
		{
			return TrainingEventFolderTrainingEventsCollection.GetTrainingEventFolderTrainingEventsCollection(this);
		}


		#endregion
		#region Security

		protected override void ApplySecurity()
		{
			// Sets only the view flag; the other permission fields keep whatever the base class
			// gives them.
			mCanView = true;
		}
		#endregion		
	}
}
