/*
 * Child entry linking an incident folder to one related object; it is either created from that
 * object's ID or loaded from a row by the base Fetch.
 */
using System;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentFolderIncident : FolderRelatedObject
    {
        private IncidentFolderIncident()
        {
            MarkAsChild();
        }
         
        private IncidentFolderIncident(int ID)
            : this()
        {
            // The ID given is the related object's ID, set after MarkAsChild has run.
            SetID(ID);
        }

        #region Public

        public static IncidentFolderIncident NewIncidentFolderIncident(int objectID)
        {
            return new IncidentFolderIncident(objectID);
        }

        #endregion

        #region Internal

        internal static IncidentFolderIncident GetIncidentFolderIncident(SafeDataReader reader)
        {
            IncidentFolderIncident returnObj = new IncidentFolderIncident();
            returnObj.Fetch(reader);
            return returnObj;
        }

        #endregion
    }
}
