/*
 * Audit-specific attachment file data. It gives the base AttachmentFileData a friendly name and
 * the stored procedure that selects an audit attachment item's file data, and offers a factory
 * that asks Session2 for the object using a criteria holding the list of items to fetch and the
 * receiver for their content.
 */
using System;
using System.Collections;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Summary description for AuditAttachmentFileData.
    /// </summary>
    [Serializable]
    public class AuditAttachmentFileData : AttachmentFileData
    {
        #region Abstract Overrides

        public override string FriendlyName
        {
            get
            {
                return "AuditAttachmentItemUpdated";
            }
        }

        public override string SprocName
        {
            get
            {
                // The stored procedure used to select one audit attachment item's file data.
                return "SelectAuditAttachmentItemFileDataByPK";
            }
        }

        #endregion

        #region Criteria
        [Serializable]
        private class AuditCriteria : AttachmentFileData.Criteria
        {
            /// <summary>
            /// Passes this type to the base criteria so Session2 builds an AuditAttachmentFileData
            /// for it.
            /// </summary>
            public AuditCriteria(ArrayList fetchList, IContentReceiver contentReceiver ) : base( fetchList, contentReceiver, typeof(AuditAttachmentFileData))
            {
            }
        }
        #endregion
        
        #region Factory Method

        public static AuditAttachmentFileData GetAttachmentFileData( ArrayList fetchList, IContentReceiver contentReceiver )
        {
            // Returns null if Session2 hands back an object of some other type.
            return ( Session2.Instance().GetObject( new AuditCriteria( fetchList, contentReceiver ) ) as AuditAttachmentFileData );
        }
        #endregion
    #region Constructor

    public AuditAttachmentFileData()
    {
    }
    #endregion
    }
}
