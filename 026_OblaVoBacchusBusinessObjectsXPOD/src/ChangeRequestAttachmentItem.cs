/*
 * One attachment file of a change request, stored in its own row with the file bytes, display
 * name, extension, size, paths, modified date and flags. The row links back to its request through
 * ChangeRequestID. It derives from XPLiteObject and carries an explicit integer key. Every
 * property is a persisted field written through SetPropertyValue, so changes raise notifications
 * and mark the row for the next commit. Size attributes bound the text columns, from 200
 * characters for names up to 2000 for AbsolutePath.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;
using System;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class ChangeRequestAttachmentItem : XPLiteObject
    {
        int fID;
        /// <summary>
        /// Key(true) has XPO generate the key when the row is saved, rather than callers setting
        /// it.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }

        ChangeRequest fChangeRequest;
        
        /// <summary>
        /// Other end of ChangeRequest.AttachmentItems. Setting this reference adds the item to that
        /// collection, and clearing it removes the item.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("ChangeRequestAttachmentItemReferencesChangeRequest")]
        [PersistentAttribute("ChangeRequestID")]
        public ChangeRequest ChangeRequest
        {
            get { return fChangeRequest; }
            set { SetPropertyValue("ChangeRequest", ref fChangeRequest, value); }
        }


        bool fIsIndex;
        public bool IsIndex
        {
            get { return fIsIndex; }
            set { SetPropertyValue("IsIndex", ref fIsIndex, value); }
        }

        string fDisplayFileName;
        [Size(200)]
        public string DisplayFileName
        {
            get { return fDisplayFileName; }
            set { SetPropertyValue("DisplayFileName", ref fDisplayFileName, value); }
        }

        byte[] fFileData;
        /// <summary>
        /// Unlimited size maps FileData to a binary column large enough for the whole file. The
        /// bytes load with every other column of the row, unlike the delayed property in
        /// ChangeRequestAttachmentItemFileData.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public byte[] FileData
        {
            get { return fFileData; }
            set { SetPropertyValue("FileData", ref fFileData, value); }
        }

        string fExtension;
        [Size(200)]
        public string Extension
        {
            get { return fExtension; }
            set { SetPropertyValue("Extension", ref fExtension, value); }
        }

        /// <summary>
        /// FileSize is stored apart from FileData, and nothing in this class keeps the two
        /// consistent.
        /// </summary>
        long fFileSize;
        public long FileSize
        {
            get { return fFileSize; }
            set { SetPropertyValue("FileSize", ref fFileSize, value); }
        }


        string fAbsolutePath;
        [Size(2000)]
        public string AbsolutePath
        {
            get { return fAbsolutePath; }
            set { SetPropertyValue("AbsolutePath", ref fAbsolutePath, value); }
        }

        string fRelativePath;
        [Size(200)]
        public string RelativePath
        {
            get { return fRelativePath; }
            set { SetPropertyValue("RelativePath", ref fRelativePath, value); }
        }

        DateTime? fModifiedDate;
        public DateTime? ModifiedDate
        {
            get { return fModifiedDate; }
            set { SetPropertyValue("ModifiedDate", ref fModifiedDate, value); }
        }

        bool fIsEmbedded;
        public bool IsEmbedded
        {
            get { return fIsEmbedded; }
            set { SetPropertyValue("IsEmbedded", ref fIsEmbedded, value); }
        }

        public ChangeRequestAttachmentItem(Session session) : base(session) { }

    }
}
