/*
 * Fetches incident attachment file data. The factory wraps a fetch list and a content receiver in
 * an IncidentCriteria, and Session2 returns the object, cast to this type. The criteria records
 * this type, and SprocName names the stored procedure that reads an item's file data.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// Sumary description for IncidentAttachmentFileData.
    /// </summary>
    [Serializable()]
    public class IncidentAttachmentFileData : AttachmentFileData
    {        
        #region Construction and Initialisation

        /// <summary>
        /// Factory method.
        /// </summary>        
        public static IncidentAttachmentFileData GetAttachmentFileData(
            ArrayList fetchList, IContentReceiver contentReceiver)
        {
            // The result is null if Session2 returns an object of any other type.
            return Session2.Instance().GetObject(
                new IncidentCriteria(fetchList, contentReceiver)) as 
                    IncidentAttachmentFileData;
        }		
        #endregion //Construction and Initialisation

        #region Overrides
        /// <summary>
        /// The name of the stored procedure to call on the server to 
        /// retrieve the document.
        /// </summary>
        public override string SprocName
        {
            // Incident-specific stored procedure used for the read.
            get { return "SelectIncidentAttachmentItemFileDataByPK"; }
        }

        public override string FriendlyName
        {
            get{return "IncidentAttachmentItemUpdated";}
        }

        #endregion //Overrides

        #region Inner classes
        [Serializable()]
        private class IncidentCriteria : AttachmentFileData.Criteria
        {
            /// <summary>
            /// Passes typeof(IncidentAttachmentFileData) so the base criteria is tied to this type.
            /// </summary>
            public IncidentCriteria(
                ArrayList fetchList,
                IContentReceiver contentReceiver)
                : base(fetchList, contentReceiver, typeof(IncidentAttachmentFileData)) { }
        }
        #endregion //Inner classes
    }
}
