using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.Incidents {
    /// <summary>
    /// IncidentStageActionFolderPublishedToItems business object collection.
    /// </summary>
    [Serializable()]
    public class IncidentStageActionFolderPublishedToItemsCollection : FolderPublishedToItemsCollection {
        #region Constructors

        /// <summary>
        /// Constructor. Private to force the use of the factory methods.
        /// </summary>
        private IncidentStageActionFolderPublishedToItemsCollection() {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
            RegisterToObjects();
        }
        #endregion

        #region Factory Methods

        internal static IncidentStageActionFolderPublishedToItemsCollection NewIncidentStageActionFolderPublishedToItemsCollection() {
            return new IncidentStageActionFolderPublishedToItemsCollection();
        }
        /// <summary>
        /// Factory method. Loads a <see cref="IncidentStageActionFolderPublishedToItemsCollection"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="IncidentStageActionFolderPublishedToItemsCollection"/> collection.</returns>
        internal static IncidentStageActionFolderPublishedToItemsCollection GetIncidentStageActionFolderPublishedToItemsCollection(IncidentStageActionFolder parent) {
            IncidentStageActionFolderPublishedToItemsCollection collection = new IncidentStageActionFolderPublishedToItemsCollection();
            collection.Fetch(parent);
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
            return IncidentStageActionFolderPublishedToItem.GetIncidentStageActionFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName {
            get {
                return "SelectIncidentStageActionFolderPublishedToItemsByIncidentStageActionFolderID";
            }
        }

        /// <summary>
        /// The isGroup flag decides whether id and name fill the person fields or the group fields.
        /// The other pair is left unset.
        /// </summary>
        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup) {
            IncidentStageActionFolderPublishedToItem item = IncidentStageActionFolderPublishedToItem.NewIncidentStageActionFolderPublishedToItem();
            if (!isGroup) {
                item.PersonID = id;
                item.PersonName = name;
            } else {
                item.GroupID = id;
                item.GroupName = name;
            }

            return item;
        }
        #endregion
    }
}
