/*
 * Describes one file of a revision's change attachment: display name, extension, read-only
 * extension and size, paths, modification time and an index flag, with the content held as a
 * delayed string. Each item belongs to a Revision through the RevisionID column.
 * RevisionChangeAttachmentItemFileData names the same table and reads the same RevisionID column
 * as a link to a RevisionChangeAttachment, and it holds the content as bytes instead.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class RevisionChangeAttachmentItem : DocumentBaseObject
    {
        public RevisionChangeAttachmentItem(Session session) : base(session) { }

        Revision fRevision;

        /// <summary>
        /// Stored in column RevisionID and hidden from reports; the association name must match the
        /// collection on the Revision side.
        /// </summary>
        [ReportBrowsable(false)]
        [Persistent("RevisionID")]
        [Association("RevisionChangeAttachmentItemReferencesRevision")]
        public Revision Revision
        {
            get { return fRevision; }
            set { SetPropertyValue<Revision>("Revision", ref fRevision, value); }
        }

        bool fIsIndex;
        public bool IsIndex
        {
            get { return fIsIndex; }
            set { SetPropertyValue<bool>("IsIndex", ref fIsIndex, value); }
        }

        string fDisplayFileName;
        [Size(200)]
        public string DisplayFileName
        {
            get { return fDisplayFileName; }
            set { SetPropertyValue<string>("DisplayFileName", ref fDisplayFileName, value); }
        }

        string fExtension;
        [Size(200)]
        public string Extension
        {
            get { return fExtension; }
            set { SetPropertyValue<string>("Extension", ref fExtension, value); }
        }

        string fFileData;
        /// <summary>
        /// Delayed loads the string content only when FileData is first read, so listing items does
        /// not fetch it.
        /// </summary>
        [Delayed]
        public string FileData
        {
            get { return GetDelayedPropertyValue<string>("FileData"); }
            set { SetDelayedPropertyValue<string>("FileData", value); }
        }

        string fReadOnlyFileExtension;
        [Size(200)]
        public string ReadOnlyFileExtension
        {
            get { return fReadOnlyFileExtension; }
            set { SetPropertyValue<string>("ReadOnlyFileExtension", ref fReadOnlyFileExtension, value); }
        }
		
        /// <summary>
        /// FileSize and ReadOnlyFileSize are plain stored values; nothing here computes them from
        /// FileData.
        /// </summary>
        long fFileSize;
        public long FileSize
        {
            get { return fFileSize; }
            set { SetPropertyValue<long>("FileSize", ref fFileSize, value); }
        }
        
        long fReadOnlyFileSize;
        public long ReadOnlyFileSize
        {
            get { return fReadOnlyFileSize; }
            set { SetPropertyValue<long>("ReadOnlyFileSize", ref fReadOnlyFileSize, value); }
        }

        string fAbsolutePath;
        /// <summary>
        /// AbsolutePath allows 2000 characters, while RelativePath in this class allows 200.
        /// </summary>
        [Size(2000)]
        public string AbsolutePath
        {
            get { return fAbsolutePath; }
            set { SetPropertyValue<string>("AbsolutePath", ref fAbsolutePath, value); }
        }

        string fRelativePath;
        [Size(200)]
        public string RelativePath
        {
            get { return fRelativePath; }
            set { SetPropertyValue<string>("RelativePath", ref fRelativePath, value); }
        }

        DateTime? fModifiedDateTime;
        /// <summary>
        /// The ModifiedDateTime property is stored in column ModifiedDate.
        /// </summary>
        [Persistent("ModifiedDate")]
        public DateTime? ModifiedDateTime
        {
            get { return fModifiedDateTime; }
            set { SetPropertyValue<DateTime?>("ModifiedDateTime", ref fModifiedDateTime, value); }
        }
    }
}
