/*
 * Supplies the change-request-specific settings that the shared attachment file-data loader needs.
 * These are the stored procedure name, module and object type, and a friendly name. Callers use
 * GetAttachmentFileData, which wraps the list of items to fetch and a content receiver in a
 * criteria. That criteria goes to the session singleton, which creates and returns the object.
 */
using System;
using System.Collections;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestAttachmentFileData : AttachmentFileData
    {
        #region Public Properties

        public override string FriendlyName
        {
            get
            {
                // A constant string returned for every instance, not derived from any loaded data.
                return "ChangeRequestAttachmentItemUpdated";
            }
        }

        public override String SprocName
        {
            get
            {
                // The stored procedure that the base class uses to read an item's file data by
                // key.
                return "SelectDocumentChangeRequestAttachmentItemFileDataByPK";
            }
        }

        protected override CommonTypes.Attachment.ObjectType AttachmentItemObjectType
        {
            get
            {
                return CommonTypes.Attachment.ObjectType.ChangeRequestAttachment;
            }
        }

        protected override CommonTypes.Attachment.Module AttachmentItemModule
        {
            get
            {
                return CommonTypes.Attachment.Module.ChangeRequest;
            }
        }

        #endregion

        #region Public Methods

        public static ChangeRequestAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver)
        {
            // The `as` cast yields null if the session returns anything other than this type.
            return Session2.Instance().GetObject(new ChangeRequestCriteria(fetchList, contentReceiver)) as ChangeRequestAttachmentFileData;
        }

        #endregion

        #region Criteria

        [Serializable]
        private class ChangeRequestCriteria : Criteria
        {
            #region Constructor

            /// <summary>
            /// Passes this class's type to the base criteria, alongside the fetch list and
            /// receiver.
            /// </summary>
            public ChangeRequestCriteria(ArrayList fetchList, IContentReceiver contentReceiver)
                : base(fetchList, contentReceiver, typeof(ChangeRequestAttachmentFileData))
            {
            }

            #endregion
        }

        #endregion
    }
}
