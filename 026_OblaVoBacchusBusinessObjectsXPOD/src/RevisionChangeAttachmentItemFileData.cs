/*
 * Maps binary attachment files onto the RevisionChangeAttachmentItem table, with index and
 * embedded flags, display name, delayed byte content, size, modification time and paths. Its
 * RevisionChangeAttachment reference reads the RevisionID column and pairs with
 * RevisionChangeAttachment.AttachmentItems. As a result, the column that
 * RevisionChangeAttachmentItem treats as a Revision link groups these rows under a change
 * attachment.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// The table name is given explicitly, so these rows live in the table that the
    /// RevisionChangeAttachmentItem type uses by its class name.
    /// </summary>
    [Persistent("RevisionChangeAttachmentItem")]
    public class RevisionChangeAttachmentItemFileData : DocumentBaseObject
    {
        public RevisionChangeAttachmentItemFileData(Session session) : base(session) { }

        bool fIsIndex;
        public bool IsIndex
        {
            get { return fIsIndex; }
            set { SetPropertyValue<bool>("IsIndex", ref fIsIndex, value); }
        }

        bool fIsEmbedded;
        public bool IsEmbedded
        {
            get { return fIsEmbedded; }
            set { SetPropertyValue<bool>("IsEmbedded", ref fIsEmbedded, value); }
        }

        bool fIsUrl;
        
        string fDisplayFileName;
        [Size(200)]
        public string DisplayFileName
        {
            get { return fDisplayFileName; }
            set { SetPropertyValue<string>("DisplayFileName", ref fDisplayFileName, value); }
        }

        byte[] fFileData;
        /// <summary>
        /// Delayed: the bytes are loaded on first access, not with the rest of the object.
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
            set { SetPropertyValue<long>("FileSize", ref fFileSize, value); }
        }

        DateTime? fModifiedDateTime;
        /// <summary>
        /// The ModifiedDateTime property is stored in column ModifiedDate, as in
        /// RevisionChangeAttachmentItem.
        /// </summary>
        [Persistent("ModifiedDate")]
        public DateTime? ModifiedDateTime
        {
            get { return fModifiedDateTime; }
            set { SetPropertyValue<DateTime?>("ModifiedDateTime", ref fModifiedDateTime, value); }
        }

        string fAbsolutePath;
        [Size(2000)]
        public string AbsolutePath
        {
            get { return fAbsolutePath; }
            set { SetPropertyValue<string>("AbsolutePath", ref fAbsolutePath, value); }
        }

        string fRelativePath;
        [Size(2000)]
        public string RelativePath
        {
            get { return fRelativePath; }
            set { SetPropertyValue<string>("RelativePath", ref fRelativePath, value); }
        }

        RevisionChangeAttachment fRevisionChangeAttachment;

        /// <summary>
        /// Hidden from reports. The association name must match
        /// RevisionChangeAttachment.AttachmentItems, and setting this reference places the row in
        /// that collection.
        /// </summary>
        [ReportBrowsable(false)]
        [Persistent("RevisionID")]
        [Association("RevisionChangeAttachmentItemFileDataReferencesRevisionChangeAttachment")]
        public RevisionChangeAttachment RevisionChangeAttachment
        {
            get { return fRevisionChangeAttachment; }
            set { SetPropertyValue<RevisionChangeAttachment>("RevisionChangeAttachment", ref fRevisionChangeAttachment, value); }
        }
    }
}
