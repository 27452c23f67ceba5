using System;

using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents {
	/// <summary>
    /// IncidentStageActionFoldersList business object list .
	/// </summary>
    public class IncidentStageActionFoldersList : FolderObjectsList {
        #region Indexers

		/// <summary>
		/// Gets the <see cref="IncidentStageActionFolder"/> at a given index.
		/// </summary>
		public new IncidentStageActionFolder this[int index] {
			get {
				// A null is returned if the item at the index is not an IncidentStageActionFolder.
				return List[index] as IncidentStageActionFolder;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
        /// Private constructor to force the use of the factory methods.
		/// </summary>
        private IncidentStageActionFoldersList() { /* require use of factory methods */ }
		#endregion

		#region Factory Methods
        public static IncidentStageActionFoldersList NewIncidentStageActionFoldersList(FolderType type) {

            IncidentStageActionFoldersList list = new IncidentStageActionFoldersList();
            list.mFolderType = type;
            list.RegisterToChannel("IncidentStageActionFolder");
            return list;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="IncidentStageActionFoldersList"/> object, based on given parameters.
        /// </summary>
        /// <param name="searchCondition">The search attributes</param>
        /// <param name="type">The type of folders to return; public or private</param>
        /// <returns>A reference to the fetched <see cref="IncidentStageActionFoldersList"/> object.</returns>
        public static IncidentStageActionFoldersList GetIncidentStageActionFoldersList(Condition searchCondition, FolderType type) {
            // The caller's condition is narrowed by folder type before fetching, and mFolderType
            // is set after the fetch.
            searchCondition = UpdateCriteria(searchCondition, type, typeof(IncidentStageActionFolder).Name);
            IncidentStageActionFoldersList list = (IncidentStageActionFoldersList) Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentStageActionFoldersList)));
            list.mFolderType = type;
            list.RegisterToChannel("IncidentStageActionFolder");
            return list;
        }
        /// <summary>
        /// Factory method. Loads a <see cref="IncidentStageActionFoldersList"/> object, based on given parameters.
        /// </summary>
        public static IncidentStageActionFoldersList GetIncidentStageActionFoldersList(FolderType type) {
            // An empty Conjunction adds no filter beyond the folder-type restriction.
            return GetIncidentStageActionFoldersList(new Conjunction(), type); 
        }

        /// <summary>
        /// Starts loading a <see cref="IncidentStageActionFoldersList"/> object asynchronously, based on given parameters.
        /// </summary>
        /// <param name="type">The type of folders to return; public or private</param>
        /// <param name="searchCondition">The search attributes</param>
        /// <returns>The <see cref="IAsyncResult"/> of the asynchronous fetch.</returns>
        public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state) {
            searchCondition = UpdateCriteria(searchCondition, type, typeof(IncidentStageActionFolder).Name);
            return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(IncidentStageActionFoldersList)), callback, state);
        }

        public static IncidentStageActionFoldersList EndGetList(IAsyncResult ar) {
            IncidentStageActionFoldersList list = (IncidentStageActionFoldersList)Session2.Instance().EndGetList(ar);
            // The folder type is restored only when the async state passed in was a FolderType.
            // Otherwise mFolderType keeps its default.
            if (ar.AsyncState is FolderType) {
                list.mFolderType = (FolderType)ar.AsyncState;
            }
            list.RegisterToChannel("IncidentStageActionFolder");
            return list;
        }
        #endregion

        #region Internal Methods

        protected override FieldCollection GetSelectFields() {
            return IncidentStageActionFolder.GetSelectProperties();
        }

		/// <summary>
		/// Populate a new instance of a <see cref="IncidentStageActionFolder"/> from the given SafeDataReader.
		/// </summary>
		/// <param name="reader">The SafeDataReader to use.</param>
		/// <returns>A new <see cref="IncidentStageActionFolder"/> object.</returns>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader) {
            return IncidentStageActionFolder.GetIncidentStageActionFolder(reader);
		}

        protected override BacchusRootCollectionBase2 GetNewList() {
            // A new empty list is always Public, whatever type the original list had.
            return NewIncidentStageActionFoldersList(FolderType.Public);
        }

        protected override string GetFetchContext() {
            return typeof(IncidentStageActionFolder).Name;
        }
		#endregion
	}
}
