/*
 * Maps a named change attachment, with a numeric storage type, onto the Revision table. It groups
 * its RevisionChangeAttachmentItemFileData rows through an association. HasAttachedFiles evaluates
 * a count alias once and caches the answer in a field.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// Persistent("Revision") sets the table name, so this type reads and writes rows of that table
    /// rather than a table named after the class.
    /// </summary>
    [DisplayName("ChangeAttachment")]
    [Persistent("Revision")]
    public class RevisionChangeAttachment : DocumentBaseObject
    {
        public RevisionChangeAttachment(Session session) : base(session) { }

        Revision fRevision;

        string _fChangeAttachmentName;
        [Size (200)]
        public string ChangeAttachmentName
        {
            get
            {
                return _fChangeAttachmentName;
            }

            set
            {
                SetPropertyValue("ChangeAttachmentName", ref _fChangeAttachmentName, value);
            }
        }

        int _fChangeAttachmentStorageType;
        public int ChangeAttachmentStorageType
        {
            get { return _fChangeAttachmentStorageType; }
            set { SetPropertyValue("ChangeAttachmentStorageType", ref _fChangeAttachmentStorageType, value); }
        }

        [Association("RevisionChangeAttachmentItemFileDataReferencesRevisionChangeAttachment", typeof(RevisionChangeAttachmentItemFileData))]
        public XPCollection<RevisionChangeAttachmentItemFileData> AttachmentItems { get { return GetCollection<RevisionChangeAttachmentItemFileData>("AttachmentItems"); } }


        bool? mHasAttachedFiles;
        /// <summary>
        /// Evaluated only when GetSessionValid() is true and nothing is cached yet. The result is
        /// true only if the alias value's text parses as true; for example, a boxed true gives
        /// "True", which TryParse accepts. With no valid session and no cache it returns null. Once
        /// set, later reads return the cached field without counting again.
        /// </summary>
        [PersistentAlias("[AttachmentItems].Count() > 0")]
        public bool? HasAttachedFiles
        {
            get
            {
                if (this.GetSessionValid() && !mHasAttachedFiles.HasValue)
                {
                    object tmpobject = this.EvaluateAlias("HasAttachedFiles");
                    bool result;
                    mHasAttachedFiles = tmpobject != null && bool.TryParse(tmpobject.ToString(), out result) && result;
                }
                return mHasAttachedFiles;
            }
        }
    }
}
