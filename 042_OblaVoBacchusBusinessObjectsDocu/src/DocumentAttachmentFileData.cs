/*
 * Fetches the file content of document attachment items. GetAttachmentFileData wraps a fetch list
 * and a content receiver in a DocumentCriteria and asks Session2 for the object. The overrides
 * give the base class the stored procedure name, plus Document as both the attachment module and
 * the object type.
 */
#region Using directives

using System;
using System.Collections;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class DocumentAttachmentFileData : AttachmentFileData
    {
        #region Public Properties

        public override string FriendlyName
        {
            get { return "DocumentAttachmentItemUpdated"; }
        }

        public override string SprocName
        {
            // The base fetch logic runs this stored procedure.
            get { return "SelectDocumentRevisionAttachmentItemFileDataByPK"; }
        }

        protected override CommonTypes.Attachment.ObjectType AttachmentItemObjectType
        {
            get
            {
                return CommonTypes.Attachment.ObjectType.Document;
            }
        }

        protected override CommonTypes.Attachment.Module AttachmentItemModule
        {
            get
            {
                return CommonTypes.Attachment.Module.Document;
            }
        }

        #endregion

        #region Factory Methods

        public static Documents.DocumentAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver)
        {
            // The result is cast with as, so any object Session2 returns that is not a
            // DocumentAttachmentFileData yields null.
            return
                Session2.Instance().GetObject(new DocumentCriteria(fetchList, contentReceiver)) as
                    Documents.DocumentAttachmentFileData;
        }

        #endregion

        #region Data Access

        #region Criteria

        [Serializable]
        private class DocumentCriteria : AttachmentFileData.Criteria
        {
            /// <summary>
            /// Passes typeof(DocumentAttachmentFileData) so the criteria identify this subclass,
            /// not the base type.
            /// </summary>
            public DocumentCriteria(ArrayList fetchList, IContentReceiver contentReceiver)
                : base(fetchList, contentReceiver, typeof(DocumentAttachmentFileData))
            {
            }
        }

        #endregion

        #endregion
    }
}
