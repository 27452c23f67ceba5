/*
 * A second mapping of attachment file rows, bound to the table name ChangeRequestAttachmentItem.
 * It links each file to ChangeRequestAttachment rather than to ChangeRequest, and it loads the
 * file bytes only on demand. Its column names match those used by ChangeRequestAttachmentItem:
 * ModifiedDateTime is mapped to ModifiedDate and the parent reference to ChangeRequestID. Other
 * properties are plain persisted fields written through SetPropertyValue.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;
using System;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [PersistentAttribute("ChangeRequestAttachmentItem")]
    public class ChangeRequestAttachmentItemFileData : DocumentBaseObject
    {
        public ChangeRequestAttachmentItemFileData(Session session)
           : base(session)
        { }

        bool fIsIndex;
        public bool IsIndex
        {
            get { return fIsIndex; }
            set { SetPropertyValue("IsIndex", ref fIsIndex, value); }
        }

        bool fIsEmbedded;
        public bool IsEmbedded
        {
            get { return fIsEmbedded; }
            set { SetPropertyValue("IsEmbedded", ref fIsEmbedded, value); }
        }

        bool fIsUrl;


        string fDisplayFileName;
        [Size(200)]
        public string DisplayFileName
        {
            get { return fDisplayFileName; }
            set { SetPropertyValue("DisplayFileName", ref fDisplayFileName, value); }
        }

        byte[] fFileData;
        /// <summary>
        /// Delayed means the bytes are not read with the rest of the row. The first get issues a
        /// separate query, so listing files does not pull their content, and only items that are
        /// read pay for it. The value is held by XPO's delayed storage, not by a field of this
        /// class.
        /// </summary>
        [Delayed]
        public byte[] FileData
        {
            get { return GetDelayedPropertyValue<byte[]>("FileData"); }
            set { SetDelayedPropertyValue<byte[]>("FileData", value); }
        }

        long fFileSize;
        public long FileSize
        {
            get { return fFileSize; }
            set { SetPropertyValue("FileSize", ref fFileSize, value); }
        }


        DateTime? fModifiedDateTime;
        /// <summary>
        /// The property name differs from the ModifiedDate column, so criteria must use
        /// ModifiedDateTime.
        /// </summary>
        [PersistentAttribute("ModifiedDate")]
        public DateTime? ModifiedDateTime
        {
            get { return fModifiedDateTime; }
            set { SetPropertyValue("ModifiedDateTime", ref fModifiedDateTime, value); }
        }

        string fAbsolutePath;
        [Size(2000)]
        public string AbsolutePath
        {
            get { return fAbsolutePath; }
            set { SetPropertyValue("AbsolutePath", ref fAbsolutePath, value); }
        }

        string fRelativePath;
        [Size(2000)]
        public string RelativePath
        {
            get { return fRelativePath; }
            set { SetPropertyValue("RelativePath", ref fRelativePath, value); }
        }

        ChangeRequestAttachment fChangeRequestAttachment;
        /// <summary>
        /// Other end of ChangeRequestAttachment.AttachmentItems. Setting this reference adds the
        /// row to that collection, and it is stored in the same ChangeRequestID column that the
        /// attachment-item mapping uses.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("ChangeRequestAttachmentItemFileDataReferencesChangeRequestAttachment")]
        [PersistentAttribute("ChangeRequestID")]
        public ChangeRequestAttachment ChangeRequestAttachment
        {
            get { return fChangeRequestAttachment; }
            set { SetPropertyValue("ChangeRequestAttachment", ref fChangeRequestAttachment, value); }
        }
    }
}
