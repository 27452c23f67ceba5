/*
 * Maps one file attached to a revision as an XPO persistent object, holding its display name,
 * extensions, sizes, paths, a delayed-loaded byte column and the time it was last modified. Every
 * setter goes through SetPropertyValue, so the owning Session tracks each change and saves it with
 * the object. The Revision reference is one side of an association whose other side is
 * Revision.AttachmentItems. Revision reads IsIndex and ModifiedDateTime to choose its index and
 * default attachment items.
 */
using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class RevisionAttachmentItem : DocumentBaseObject
    {
        public RevisionAttachmentItem(Session session) : base(session)
        {
        }

        /// <summary>
        /// Marks an index item. Revision counts items with this flag set and, among them, picks the
        /// one with the latest ModifiedDateTime as IndexAttachmentItem.
        /// </summary>
        private bool fIsIndex;
        public bool IsIndex
        {
            get { return fIsIndex; }
            set { SetPropertyValue("IsIndex", ref fIsIndex, value); }
        }

        private string fDisplayFileName;
        [Size(200)]
        public string DisplayFileName
        {
            get { return fDisplayFileName; }
            set { SetPropertyValue("DisplayFileName", ref fDisplayFileName, value); }
        }

        private string fExtension;
        [Size(200)]
        public string Extension
        {
            get { return fExtension; }
            set { SetPropertyValue("Extension", ref fExtension, value); }
        }

        private string fReadOnlyFileExtension;
        [Size(200)]
        public string ReadOnlyFileExtension
        {
            get { return fReadOnlyFileExtension; }
            set { SetPropertyValue("ReadOnlyFileExtension", ref fReadOnlyFileExtension, value); }
        }

        private string fFileData;
        /// <summary>
        /// The file's bytes, loaded only on access; the document search's full-text condition
        /// reads this column.
        /// </summary>
        [Delayed]
        public byte[] FileData
        {
            // The column is fetched only when this getter first runs, so loading attachment rows
            // does not pull the file bytes.
            get { return GetDelayedPropertyValue<byte[]>("FileData"); }
            set { SetDelayedPropertyValue<byte[]>("FileData", value); }
        }

        private long fFileSize;
        public long FileSize
        {
            get { return fFileSize; }
            set { SetPropertyValue("FileSize", ref fFileSize, value); }
        }

        private long fReadOnlyFileSize;
        public long ReadOnlyFileSize
        {
            get { return fReadOnlyFileSize; }
            set { SetPropertyValue("ReadOnlyFileSize", ref fReadOnlyFileSize, value); }
        }

        private string fAbsolutePath;
        [Size(2000)]
        public string AbsolutePath
        {
            get { return fAbsolutePath; }
            set { SetPropertyValue("AbsolutePath", ref fAbsolutePath, value); }
        }


        [Size(200)]
        public String RelativePath
        {
            get { return fRelativePath; }
            set { SetPropertyValue("RelativePath", ref fRelativePath, value); }
        }

        private string fRelativePath;

        private Revision fRevision;
        /// <summary>
        /// Stored in the RevisionID column. The association name matches the one on
        /// Revision.AttachmentItems, which lets XPO pair the two sides.
        /// </summary>
        [Persistent("RevisionID")]
        [Association("RevisionAttachmentItemReferencesRevision")]
        public Revision Revision
        {
            get
            {
                return fRevision;
            }
            set
            {
                SetPropertyValue("Revision", ref fRevision, value);
            }
        }

        DateTime? fModifiedDateTime;
        /// <summary>
        /// Stored in the ModifiedDate column. Revision compares it with the latest value among
        /// index items to find IndexAttachmentItem.
        /// </summary>
        [Persistent("ModifiedDate")]
        public DateTime? ModifiedDateTime
        {
            get
            {
                return fModifiedDateTime;
            }
            set
            {
                SetPropertyValue("ModifiedDateTime", ref fModifiedDateTime, value);
            }
        }
    }
}
