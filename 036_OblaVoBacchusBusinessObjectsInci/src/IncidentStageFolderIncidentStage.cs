using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using CSLA.Core;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    //< doc:Base/Business Base or Business Base Ex inheritance
    /// <summary>
    /// This is a generated <see cref="IncidentStageFolderIncidentStage"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an immediate child of <see cref="FolderRelatedObject"/>.<br/>
    /// </remarks>
    [Serializable()]
    public class IncidentStageFolderIncidentStage : FolderRelatedObject
    {
        #region Authorization Rules

        #endregion

        #region Constructors

        /// <summary>
        /// Marked as child so it is saved through its parent collection, not on its own.
        /// </summary>
        private IncidentStageFolderIncidentStage()
        {
            //< doc:ClassLibNTemplate/ChildObjectConstructor
            // require use of factory methods
            MarkAsChild();
            //>
        }

        private IncidentStageFolderIncidentStage(int ID) : this()
        {
            SetID(ID);
        }

        #endregion

        #region Factory Methods


        //< doc:ClassLibNTemplate/NewChild
        public static IncidentStageFolderIncidentStage NewIncidentStageFolderIncidentStage(int objectID)
        {
            // objectID becomes this link's own ID through SetID, unlike the published-to item,
            // which gets a new session ID.
            return new IncidentStageFolderIncidentStage(objectID);
        }
        //>

        //< doc:ClassLibNTemplate/GetChild
        internal static IncidentStageFolderIncidentStage GetIncidentStageFolderIncidentStage(SafeDataReader reader)
        {
            IncidentStageFolderIncidentStage folderRO = new IncidentStageFolderIncidentStage();
            // Loads from a reader owned by the caller. The base Fetch reads the row's fields.
            folderRO.Fetch(reader);
            return folderRO;
        }
        #endregion
        //>
    }
}
