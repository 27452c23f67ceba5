/*
 * Child entry recording one person or group that an incident folder is published to. Loading is
 * done by the base class, and FolderIDString gives it the folder-ID name for incident folders.
 */
using System;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentFolderPublishedToItem : FolderPublishedToItem
    {
        #region Private Members

        #region Constructors

        private IncidentFolderPublishedToItem()
        {
            MarkAsChild();
        }

        private IncidentFolderPublishedToItem(int ID)
            : this()
        {
            SetID(ID);
        }

        #endregion

        #endregion

        #region Internal

        internal static IncidentFolderPublishedToItem NewIncidentFolderPublishedToItem()
        {
            // Each new entry gets a fresh session ID; the collection then fills in the person or
            // group fields.
            return new IncidentFolderPublishedToItem(Session2.NewID);
        }

        internal static IncidentFolderPublishedToItem GetIncidentFolderPublishedToItem(SafeDataReader reader)
        {
            IncidentFolderPublishedToItem returnObj = new IncidentFolderPublishedToItem();
            returnObj.Fetch(reader);
            return returnObj;
        }

        #endregion

        protected override string FolderIDString
        {
            get
            {
                // The name the base class uses for this folder kind's ID.
                return "IncidentFolderID";
            }
        }
    }
}
