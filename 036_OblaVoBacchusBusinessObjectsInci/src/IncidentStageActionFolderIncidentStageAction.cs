/*
 * Represents one link between an incident stage action folder and an object, held as a child item
 * in the folder's related-objects collection. The ID-taking factory builds a new link whose ID is
 * the objectID it is given. The reader factory builds an empty item and lets the inherited Fetch
 * fill it from the row.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents {
    /// <summary>
    /// IncidentStageActionFolderIncidentStageAction business object .
    /// </summary>
    [Serializable()]
    public class IncidentStageActionFolderIncidentStageAction : FolderRelatedObject {
        #region Constructors
        private IncidentStageActionFolderIncidentStageAction() {
            MarkAsChild();
        }

        /// <summary>
        /// The objectID from NewIncidentStageActionFolderIncidentStageAction becomes this item's
        /// ID; no fresh ID is issued.
        /// </summary>
        private IncidentStageActionFolderIncidentStageAction(int ID) : this() {
            SetID(ID);
        }
        #endregion

        #region Factory Methods
        public static IncidentStageActionFolderIncidentStageAction NewIncidentStageActionFolderIncidentStageAction(int objectID) {
            return new IncidentStageActionFolderIncidentStageAction(objectID);
        }
        /// <summary>
        /// Factory method. Loads an <see cref="IncidentStageActionFolderIncidentStageAction"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        /// <returns>A IncidentStageActionFolderIncidentStageAction object.</returns>
        internal static IncidentStageActionFolderIncidentStageAction GetIncidentStageActionFolderIncidentStageAction(SafeDataReader reader) {
            IncidentStageActionFolderIncidentStageAction itefs = new IncidentStageActionFolderIncidentStageAction();
            itefs.Fetch(reader);
            return itefs;
        }
        #endregion
    }
}
