/*
 * Records one person or group that an incident stage action folder is published to, as a child
 * item of the folder's published-to collection. The collection's CreateNewPublishedToItem fills
 * either the person fields or the group fields. New entries get a fresh ID from Session2.NewID,
 * and reader-loaded entries are filled by the inherited Fetch.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;


namespace OblaVo.Bacchus.BusinessObjects.Incidents {
    /// <summary>
    /// IncidentStageActionFolderPublishedToItem business object .
    /// </summary>
    [Serializable()]
    public class IncidentStageActionFolderPublishedToItem : FolderPublishedToItem {
        #region Constructors
        private IncidentStageActionFolderPublishedToItem() {
            MarkAsChild();
        }

        private IncidentStageActionFolderPublishedToItem(int ID) : this() {
            SetID(ID);
        }
        #endregion

        #region Factory Methods
        internal static IncidentStageActionFolderPublishedToItem NewIncidentStageActionFolderPublishedToItem() {
            // Unlike related-object links, a published-to entry always receives a newly issued ID
            // rather than the ID of a person or group.
            return new IncidentStageActionFolderPublishedToItem(Session2.NewID);
        }
        /// <summary>
        /// Factory method. Loads an <see cref="IncidentStageActionFolderPublishedToItem"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        /// <returns>A IncidentStageActionFolderPublishedToItem object.</returns>
        internal static IncidentStageActionFolderPublishedToItem GetIncidentStageActionFolderPublishedToItem(SafeDataReader reader) {
            IncidentStageActionFolderPublishedToItem itefs = new IncidentStageActionFolderPublishedToItem();
            itefs.Fetch(reader);
            return itefs;
        }
        #endregion
    }
}
