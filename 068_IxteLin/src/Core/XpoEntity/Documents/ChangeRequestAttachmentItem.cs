/*
 * Maps one attachment row belonging to a change request. The ChangeRequest reference, stored in
 * ChangeRequestID, is the owning end of the association whose other end is
 * ChangeRequest.AttachmentItems. ChangeRequest.AttchmentCount counts these rows by that link.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace IxteLin.Core.XpoEntity.Documents
{
    public class ChangeRequestAttachmentItem : XPLiteObject
    {
        int fID;
        /// <summary>
        /// The database assigns the ID when the row is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        ChangeRequest fChangeRequest;
        [Persistent("ChangeRequestID"), Association("ChangeRequestAttachmentItemReferencesChangeRequest") ]
        public ChangeRequest ChangeRequest
        {
            get { return fChangeRequest; }
            set { SetPropertyValue<ChangeRequest>("ChangeRequest", ref fChangeRequest, value); }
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

        public ChangeRequestAttachmentItem(Session session) : base(session) { }
    }
}
