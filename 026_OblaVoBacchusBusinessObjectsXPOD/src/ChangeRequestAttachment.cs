/*
 * Maps to the table named ChangeRequest and exposes only the attachment name, the storage type and
 * the linked file-data rows. HasAttachedFiles is computed at most once per instance and then
 * cached.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;
using System;
using System.ComponentModel;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [DisplayName("Attachment")]
    [PersistentAttribute("ChangeRequest")]
    public class ChangeRequestAttachment : DocumentBaseObject
    {
        private String _fAttachmentName;
        ChangeRequest fChangeRequest;
        int _fAttachmentStorageType;
        Nullable<bool> mHasAttachedFiles;

        public ChangeRequestAttachment(Session session)
           : base(session)
        { }


        [Size(200)]
        public string AttachmentName
        {
            get { return _fAttachmentName; }
            set { SetPropertyValue("AttachmentName", ref _fAttachmentName, value); }
        }

        #region AttachmentStorageType

        public int AttachmentStorageType
        {
            get { return _fAttachmentStorageType; }
            set { SetPropertyValue("AttachmentStorageType", ref _fAttachmentStorageType, value); }
        }

        #endregion

        /// <summary>
        /// File-data rows joined to this object on their ChangeRequestID column.
        /// </summary>
        [Association("ChangeRequestAttachmentItemFileDataReferencesChangeRequestAttachment", typeof(ChangeRequestAttachmentItemFileData))]
        public XPCollection<ChangeRequestAttachmentItemFileData> AttachmentItems
        {
            get { return GetCollection<ChangeRequestAttachmentItemFileData>("AttachmentItems"); }
        }

		
        #region HasAttachedFiles

        /// <summary>
        /// True when at least one linked file row exists.
        /// </summary>
        [PersistentAlias("[AttachmentItems].Count() > 0")]
        public Nullable<bool> HasAttachedFiles
        {
            get
            {
                // When the session check fails, the cached value is returned as it is, which is
                // null if nothing has been computed yet.
                if (!this.GetSessionValid()) return mHasAttachedFiles;
                // Computed once and then kept, so items added or removed later do not change the
                // answer for this instance.
                if (mHasAttachedFiles == null)
                {
                    var obj = EvaluateAlias("HasAttachedFiles");
                    bool result;
                    // Parses the text of the alias result, so a boolean True gives true. A null
                    // result, unparsable text or False gives false.
                    mHasAttachedFiles = (obj != null && Boolean.TryParse(obj.ToString(), out result) && result);

                }
                return mHasAttachedFiles;
            }
        }
        #endregion

    }
}
