/*
 * Root list of TrainingEventFolder records of one FolderType. The synchronous and asynchronous
 * fetches first pass the search condition through UpdateCriteria with the type and the folder type
 * name, then query through the session. Each factory path stores the folder type on the list and
 * registers it to a channel named after TrainingEventFolder. EndGetList stores the type only when
 * the async state holds one. The overrides give the base class the select fields, the
 * row-to-folder mapping and new empty lists.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{	
	[Serializable]
	public class TrainingEventFoldersList : FolderObjectsList
	{
		#region Constructors
		private TrainingEventFoldersList() : base() { }
		#endregion
		#region Data Access

		public new TrainingEventFolder this[int index]
		{
			get
			{
				// The as-cast yields null rather than throwing if an item is not a
				// TrainingEventFolder.
				return List[index] as TrainingEventFolder;
			}
		}

		public static TrainingEventFoldersList NewTrainingEventFoldersList(FolderType type)
		{
			TrainingEventFoldersList items = new TrainingEventFoldersList();
			items.mFolderType = type;
			items.RegisterToChannel(typeof(TrainingEventFolder).Name);
			return items;
		}

		public static TrainingEventFoldersList GetTrainingEventFoldersList(Condition searchCondition, FolderType type)
		{
			// Merges the folder type into the caller's condition before the query is built.
			searchCondition = UpdateCriteria(searchCondition, type, typeof(TrainingEventFolder).Name);

			TrainingEventFoldersList items = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(TrainingEventFoldersList))) as TrainingEventFoldersList;
			items.mFolderType = type;
			items.RegisterToChannel(typeof(TrainingEventFolder).Name);
			return items;
		}
		public static TrainingEventFoldersList GetTrainingEventFoldersList(FolderType type)
		{
			// An empty Conjunction is passed, so only the type-based criteria added by
			// UpdateCriteria filter the list.
			return GetTrainingEventFoldersList(new Conjunction(), type);
		}

		public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state)
		{
      searchCondition = UpdateCriteria(searchCondition, type, typeof(TrainingEventFolder).Name);
      // The async path sends a FolderCriteria that also carries the type, unlike the synchronous
      // DefaultCriteria.
      return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(TrainingEventFoldersList)), callback, state);
    }
    
		public static TrainingEventFoldersList EndGetList(IAsyncResult ar)
		{
			TrainingEventFoldersList items = (TrainingEventFoldersList)Session2.Instance().EndGetList(ar);
			// The folder type is set only when the state object holds a FolderType; otherwise
			// mFolderType keeps the value the list was built with.
			if (ar.AsyncState is FolderType)
				items.mFolderType = (FolderType)ar.AsyncState;
			items.RegisterToChannel(typeof(TrainingEventFolder).Name);
			return items;
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return TrainingEventFolder.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return TrainingEventFolder.GetTrainingEventFolder(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			// Lists made through this hook always use the RelatedObject type.
			return NewTrainingEventFoldersList( FolderType.RelatedObject);
		}

		protected override string GetFetchContext()
		{
			return typeof(TrainingEventFolder).Name;
		}
		#endregion
	}
}
