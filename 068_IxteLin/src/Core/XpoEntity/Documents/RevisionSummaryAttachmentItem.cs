/*
 * Maps RevisionAttachmentItem rows, each describing one file attached to a RevisionSummary: its
 * display name, extension, size, paths and modification time. The IsIndex flag feeds the
 * RevisionSummary aliases that pick an index or default attachment.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("RevisionAttachmentItem")]
    public class RevisionSummaryAttachmentItem : DocumentBaseObject
    {
        public RevisionSummaryAttachmentItem(Session session) : base(session) { }

        private RevisionSummary fRevision;
        [Persistent("RevisionID"), Association("RevisionSummaryAttachmentItemReferencesRevisionSummary")]
        public RevisionSummary Revision
        {
            get { return fRevision; }
            set { SetPropertyValue<RevisionSummary>("Revision", ref fRevision, value); }
        }

        private bool fIsIndex;
        /// <summary>
        /// RevisionSummary.IndexAttachmentItem is null unless exactly one item of the revision is
        /// flagged here.
        /// </summary>
        public bool IsIndex { get { return fIsIndex; } set { SetPropertyValue<bool>("IsIndex", ref fIsIndex, value); } }

        private string fDisplayFileName;
        [Size(200)]
        public string DisplayFileName { get { return fDisplayFileName; } set { SetPropertyValue<string>("DisplayFileName", ref fDisplayFileName, value); } }

        private string fExtension;
        /// <summary>
        /// Delayed makes XPO leave Extension out of the initial load and fetch it on first read
        /// through GetDelayedPropertyValue.
        /// </summary>
        [Size(200), Delayed]
        public string Extension { get { return GetDelayedPropertyValue<string>("Extension"); } set { SetDelayedPropertyValue<string>("Extension", value); } }

        private string fFileData;

        private long fFileSize;
        /// <summary>
        /// FileSize is a long, so sizes beyond the int range still fit.
        /// </summary>
        public long FileSize { get { return fFileSize; } set { SetPropertyValue<long>("FileSize", ref fFileSize, value); } }

        private string fAbsolutePath;
        /// <summary>
        /// AbsolutePath allows up to 2000 characters, against 200 for RelativePath and the other
        /// text columns.
        /// </summary>
        [Size(2000)]
        public string AbsolutePath { get { return fAbsolutePath; } set { SetPropertyValue<string>("AbsolutePath", ref fAbsolutePath, value); } }

        private string fRelativePath;
        [Size(200)]
        public string RelativePath { get { return fRelativePath; } set { SetPropertyValue<string>("RelativePath", ref fRelativePath, value); } }

        private DateTime? fModifiedDateTime;
        /// <summary>
        /// Stored in the ModifiedDate column; null means no modification time is recorded.
        /// </summary>
        [Persistent("ModifiedDate")]
        public DateTime? ModifiedDateTime { get { return fModifiedDateTime; } set { SetPropertyValue<DateTime?>("ModifiedDateTime", ref fModifiedDateTime, value); } }
    }
}
