using System;

using CSLA.Data;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents {
	/// <summary>
	/// IncidentStageActionFolderIncidentStageActions business object collection.
	/// </summary>
	[Serializable()] 
	public class IncidentStageActionFolderIncidentStageActionsCollection : FolderRelatedObjectsCollection {
		#region Collection Business Methods

		/// <summary>
		/// Add a <see cref="IncidentStageActionFolderIncidentStageAction"/> item to the collection.
		/// </summary>
        public void Add(IncidentStageActionFolderIncidentStageAction item) {
		    AddItem(item);
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor. Private to force the use of the factory methods.
		/// </summary>
		private IncidentStageActionFolderIncidentStageActionsCollection() {
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
            // Registration makes this collection take part in the object notifications for its
            // type.
            RegisterToObjects();
		}
		#endregion

		#region Factory Methods

        internal static IncidentStageActionFolderIncidentStageActionsCollection NewIncidentStageActionFolderIncidentStageActionsCollection() {
            return new IncidentStageActionFolderIncidentStageActionsCollection();
        }
		/// <summary>
		/// Factory method. Loads a <see cref="IncidentStageActionFolderIncidentStageActionsCollection"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="IncidentStageActionFolderIncidentStageActionsCollection"/> collection.</returns>
        internal static IncidentStageActionFolderIncidentStageActionsCollection GetIncidentStageActionFolderIncidentStageActionsCollection(IncidentStageActionFolder incidentFolder) {
            IncidentStageActionFolderIncidentStageActionsCollection collection = new IncidentStageActionFolderIncidentStageActionsCollection();
			collection.Fetch(incidentFolder);
			// return the populated collection
			return collection;
		}
		#endregion		

		#region Data Access

		/// <summary>
        /// Creates a child object from the given reader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader) {
			return IncidentStageActionFolderIncidentStageAction.GetIncidentStageActionFolderIncidentStageAction(reader);
		}

        /// <summary>
        /// The base class calls this when an action is added to the folder by ID.
        /// </summary>
        protected override FolderRelatedObject CreateNewRelatedObject(int ID) {
            return IncidentStageActionFolderIncidentStageAction.NewIncidentStageActionFolderIncidentStageAction(ID);
        }

        /// <summary>
        /// The base Fetch runs this stored procedure, passing the folder, to load the links.
        /// </summary>
        protected override string FetchSprocName {
            get {
                return "SelectIncidentStageActionFolderIncidentStageActionsByIncidentStageActionFolderID";
            }
        }
		#endregion
	}
}
