/*
 * Maps a change request to the database through XPO. It holds the request's number, text, dates,
 * the people and revisions it refers to, and its status and severity lookups. Stored values live
 * in private fields that are written through SetPropertyValue, so each change raises XPO's change
 * notification and marks the object modified for the next commit. Most read-only members are
 * PersistentAlias expressions read through EvaluateAlias, so the same expression works in memory
 * and in server-side criteria, sorting and reports. Attachment files and folder links are reached
 * through associated collections. The attachment count is a stored column that has no setter.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;
using System;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class ChangeRequest : DocumentBaseObject
    {
        private string _fNumber;
        private string _fNumberSort;
        private Document _fDocument;
        private Revision _fImplementedInRevision;
        private Revision _fRaisedAgainstRevision;
        private Person _fRaisedByPerson;
        private Person _fOwnerPerson;
        private Person _fCreatedByPerson;
        private String _fDetails;
        private DateTime? _fRaisedDateTime;
        private DateTime? _fTargetDateTime;
        private String _fResponseComment;
        private ChangeRequestStatus _fStatus;
        private String _fAttachmentName;
        /// <summary>
        /// Bound to the AttachmentItemCount column. XPO fills it when the row is loaded and nothing
        /// in this class writes it, so it reflects what the database holds rather than the live
        /// AttachmentItems collection.
        /// </summary>
        [PersistentAttribute("AttachmentItemCount")]
        private int _AttachmentItemCount;
        private DateTime? fResponseDateTime;
        private int mAttachmentCount = Int32.MinValue;
        private ChangeRequestSeverity _fSeverity;


        /// <summary>
        /// XPO calls this session overload when it loads rows. New instances must also be created
        /// with a session so that it tracks them for commit.
        /// </summary>
        public ChangeRequest(Session session)
            : base(session) { }

        /// <summary>
        /// Stored in DocumentID. The association name pairs this reference with the collection of
        /// the same name on the other end. ExplicitLoading asks XPO to fetch the referenced object
        /// together with this one, and ReportBrowsable(false) keeps the property out of the report
        /// field list.
        /// </summary>
        [ReportBrowsable(false)]
        [ExplicitLoading]
        [Association("ChangeRequestReferencesDocument")]
        [PersistentAttribute("DocumentID")]
        public Document Document
        {
            get { return _fDocument; }
            set { SetPropertyValue("Document", ref _fDocument, value); }
        }

        [ExplicitLoading]
        [PersistentAttribute("RaisedByPersonID")]
         public Person RaisedByPerson
        {
            get { return _fRaisedByPerson; }
            set { SetPropertyValue("RaisedByPerson", ref _fRaisedByPerson, value); }
        }

        /// <summary>
        /// Gives the raised-by person's FullName, or null when no person is set, because the Iif
        /// guard stops the expression from navigating through a null reference. OwnerPersonName and
        /// CreatedByPersonName follow the same pattern.
        /// </summary>
        [PersistentAlias("Iif(RaisedByPerson is null,null,RaisedByPerson.FullName)")]
        public String RaisedByPersonName
        {
            get { return (string)EvaluateAlias("RaisedByPersonName"); }
        }

        [ExplicitLoading]
        [PersistentAttribute("OwnerPersonID")]
        public Person OwnerPerson
        {
            get { return _fOwnerPerson; }
            set { SetPropertyValue("OwnerPerson", ref _fOwnerPerson, value); }
        }

        [PersistentAlias("Iif(OwnerPerson is null,null,OwnerPerson.FullName)")]
        public string OwnerPersonName
        {
            get { return (string)EvaluateAlias("OwnerPersonName"); }
        }

        [ExplicitLoading]
        [PersistentAttribute("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value); }
        }

        [PersistentAlias("Iif(CreatedByPerson is null,null,CreatedByPerson.FullName)")]
        public String CreatedByPersonName
        {
            get { return (string)EvaluateAlias("CreatedByPersonName"); }
        }

        /// <summary>
        /// A one-way reference stored in ImplementedInRevisionID. Unlike RaisedAgainstRevision it
        /// carries no Association, so XPO maintains no inverse collection for it.
        /// </summary>
        [ReportBrowsable(false)]
        [PersistentAttribute("ImplementedInRevisionID")]
        public Revision ImplementedInRevision
        {
            get { return _fImplementedInRevision; }
            set { SetPropertyValue("ImplementedInRevision", ref _fImplementedInRevision, value); }
        }

        [ReportBrowsable(false)]
        [ExplicitLoading]
        [Association("ChangeRequestReferencesRevision")]
        [PersistentAttribute("RaisedAgainstRevisionID")]
        public Revision RaisedAgainstRevision
        {
            get { return _fRaisedAgainstRevision; }
            set { SetPropertyValue("RaisedAgainstRevision", ref _fRaisedAgainstRevision, value); }
        }


        [Size(200)]
        public string Number
        {
            get { return _fNumber; }
            set { SetPropertyValue("Number", ref _fNumber, value); }
        }

        /// <summary>
        /// Nothing in this class derives NumberSort from Number, so the two values are written
        /// separately.
        /// </summary>
        [Size(600)]
        public string NumberSort
        {
            get { return _fNumberSort; }
            set { SetPropertyValue("NumberSort", ref _fNumberSort, value); }
        }

        /// <summary>
        /// Display name equal to Number, read through the alias so that it can also be used in
        /// criteria.
        /// </summary>
        [PersistentAlias("Number")]
        public string FriendlyName
        {
            get { return ((string)(EvaluateAlias("FriendlyName"))); }
        }


        /// <summary>
        /// Unlimited size maps Details to a large text column instead of a bounded one.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Details
        {
            get { return _fDetails; }
            set { SetPropertyValue("Details", ref _fDetails, value); }
        }

        /// <summary>
        /// The property name differs from its RaisedDate column, so criteria and aliases must use
        /// RaisedDateTime. TargetDateTime and ResponseDateTime likewise map to TargetDate and
        /// ResponseDate.
        /// </summary>
        [PersistentAttribute("RaisedDate")]
        public DateTime? RaisedDateTime
        {
            get { return _fRaisedDateTime; }
            set { SetPropertyValue("RaisedDateTime", ref _fRaisedDateTime, value); }
        }

        [PersistentAttribute("TargetDate")]
        public DateTime? TargetDateTime
        {
            get { return _fTargetDateTime; }
            set { SetPropertyValue("TargetDateTime", ref _fTargetDateTime, value); }
        }

        [PersistentAttribute("ResponseDate")]
        public DateTime? ResponseDateTime
        {
            get { return fResponseDateTime; }
            set { SetPropertyValue("ResponseDateTime", ref fResponseDateTime, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public string ResponseComment
        {
            get { return _fResponseComment; }
            set { SetPropertyValue("ResponseComment", ref _fResponseComment, value); }
        }


        /// <summary>
        /// The association name must match the one on the ChangeRequestStatus side exactly as
        /// written, or XPO cannot pair the two ends.
        /// </summary>
        [ExplicitLoading]
        [Association("ChangeRequestReferenceszChangeRequestStatus")]
        [PersistentAttribute("StatusID")]
        public ChangeRequestStatus Status
        {
            get { return _fStatus; }
            set { SetPropertyValue("Status", ref _fStatus, value); }
        }

        /// <summary>
        /// Null when Status is unset, otherwise the status Name.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(Status), Status.Name, null)")]
        public string StatusName
        {
            get { return (String)EvaluateAlias(nameof(StatusName)); }
        }

        [ExplicitLoading]
        [Association("ChangeRequestReferenceszChangeRequestSeverity")]
        [PersistentAttribute("SeverityID")]
        public ChangeRequestSeverity Severity
        {
            get { return _fSeverity; }
            set { SetPropertyValue(nameof(Severity), ref _fSeverity, value); }
        }

        /// <summary>
        /// Navigates Severity.Name directly. When Severity is null, XPO's evaluation of the path
        /// yields null.
        /// </summary>
        [PersistentAlias("Severity.Name")]
        public String SeverityName
        {
            get { return (String)EvaluateAlias(nameof(SeverityName)); }
        }


        [Size(200)]
        public string AttachmentName
        {
            get { return _fAttachmentName; }
            set { SetPropertyValue("AttachmentName", ref _fAttachmentName, value); }
        }

        /// <summary>
        /// Attachment rows whose ChangeRequestID points at this request. Adding to or removing from
        /// this collection sets or clears each item's ChangeRequest reference.
        /// </summary>
        [Association("ChangeRequestAttachmentItemReferencesChangeRequest", typeof(ChangeRequestAttachmentItem))]
        public XPCollection<ChangeRequestAttachmentItem> AttachmentItems
        {
            get { return GetCollection<ChangeRequestAttachmentItem>("AttachmentItems"); }
        }

        /// <summary>
        /// Link rows from the xChangeRequestFolderChangeRequest table. Adding a row through this
        /// collection sets that row's ChangeRequest to this request.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("ChangeRequest-ChangeRequestFolders")]
        public XPCollection<ChangeRequestFolder> ChangeRequestFolders
        {
            get { return GetCollection<ChangeRequestFolder>("ChangeRequestFolders"); }
        }

        /// <summary>
        /// Read-only. The alias names the private field so criteria read the stored column, and the
        /// getter returns the loaded field rather than counting AttachmentItems.
        /// </summary>
        [PersistentAlias("_AttachmentItemCount")]
        public int AttachmentItemCount
        {
            get { return _AttachmentItemCount; }
        }

        /// <summary>
        /// True when the stored count is positive: a count of 3 gives true, 0 gives false. It does
        /// not change when items are added to AttachmentItems in memory, because nothing here
        /// updates the count.
        /// </summary>
        [PersistentAlias("_AttachmentItemCount > 0")]
        public bool HasAttachedFiles
        {
            get { return (bool)EvaluateAlias(nameof(HasAttachedFiles)); }
        }

        #region Properties that are only here to supprt the ReportDesigner

        /// <summary>
        /// Each member in this region restates another value under a prefixed name and is hidden
        /// from IntelliSense by EditorBrowsableState.Never. Members that name another property,
        /// such as RaisedByPersonName, follow any change to that property's alias; members that
        /// repeat an expression must be edited on their own.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("Number")]
        public string ChangeRequestNumber
        {
            get { return (string)EvaluateAlias("ChangeRequestNumber"); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Details")]
        public String ChangeRequestDetails
        {
            get { return (String)EvaluateAlias(nameof(ChangeRequestDetails)); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("RaisedByPersonName")]
        public string ChangeRequestRaisedByPersonName
        {           
            get { return (string)EvaluateAlias(nameof(ChangeRequestRaisedByPersonName)); }
        }

        /// <summary>
        /// Repeats StatusName's expression rather than naming StatusName, so an edit to one does
        /// not reach the other. The trailing space inside the string does not affect parsing.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), PersistentAlias("Iif(Not IsNull(Status), Status.Name, null) ")]
        public string ChangeRequestStatusDescription
        {
            get { return (string)EvaluateAlias("ChangeRequestStatusDescription"); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), PersistentAlias("RaisedDateTime")]
        public DateTime? ChangeRequestRaisedDateTime
        {
            get { return (DateTime?)EvaluateAlias("ChangeRequestRaisedDateTime"); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("OwnerPersonName")]
        public string ChangeRequestOwnerPersonName
        {
            get { return (string)EvaluateAlias(nameof(ChangeRequestOwnerPersonName)); }
        }

        /// <summary>
        /// Guarded form of SeverityName: null when no severity is set, otherwise its Name.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(Severity), Severity.Name, null)")]
        public string ChangeRequestSeverityDescription
        {
            get { return (string)EvaluateAlias(nameof(ChangeRequestSeverityDescription)); }
        }


        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
        [PersistentAlias("TargetDateTime")]
        public DateTime? ChangeRequestTargetDateTime
        {
            get { return (DateTime?)EvaluateAlias("ChangeRequestTargetDateTime"); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
        [PersistentAlias("AttachmentName")]
        public string ChangeRequestAttachmentDescription
        {
            get { return (string)EvaluateAlias("ChangeRequestAttachmentDescription"); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("ResponseComment")]
        public string ChangeRequestResponseComment
        {
            get { return (string)EvaluateAlias("ChangeRequestResponseComment"); }
        }

        /// <summary>
        /// Joins the revision's Number and Title with one space; for example, Number R-1 and Title
        /// Spec give "R-1 Spec". The result is null when no revision is referenced.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), Concat(RaisedAgainstRevision.Number, ' ', RaisedAgainstRevision.Title), null)")]
        public String RaisedAgainstDocument
        {
            get { return (String)EvaluateAlias(nameof(RaisedAgainstDocument)); }        }

        /// <summary>
        /// This and the next RaisedAgainst members read OwnerPersonName, AuthorPersonName, Keywords
        /// and RevisionReference on Revision, so Revision must expose members with exactly those
        /// names.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.OwnerPersonName, null)")]
        public String RaisedAgainstOwnerPersonName
        {
            get { return (String)EvaluateAlias(nameof(RaisedAgainstOwnerPersonName)); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.AuthorPersonName, null)")]
        public String RaisedAgainstAuthorPersonName
        {
            get { return (String)EvaluateAlias(nameof(RaisedAgainstAuthorPersonName)); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.Keywords, null)")]
        public String RaisedAgainstKeywords
        {
            get { return (string)EvaluateAlias(nameof(RaisedAgainstKeywords)); }
        }

        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.RevisionReference, null)")]
        public String RaisedAgainstRevisionReference
        {
            get { return (String)EvaluateAlias(nameof(RaisedAgainstRevisionReference)); }
        }

        /// <summary>
        /// Null when no implementing revision is set. The "is null" and "Not IsNull" forms used
        /// across this class test the same condition.
        /// </summary>
        [PersistentAlias("Iif(ImplementedInRevision is null,null,ImplementedInRevision.RevisionReference)")]
        public string ImplementedInRevisionReference
        {
            get { return (string)EvaluateAlias("ImplementedInRevisionReference"); }
        }

        [PersistentAlias("Iif(Not IsNull(ImplementedInRevision),ImplementedInRevision.Title, null)")]
        public String ImplementedInRevisionTitle
        {
            get { return (String)EvaluateAlias(nameof(ImplementedInRevisionTitle)); }
        }

        [PersistentAlias("Iif(RaisedAgainstRevision is null,null,RaisedAgainstRevision.Title)")] 
        public string RaisedAgainstRevisionTitle
        {
            get { return (string)EvaluateAlias("RaisedAgainstRevisionTitle"); }
        }

        /// <summary>
        /// Reads DocumentTypeDescription from the linked Document, giving null when this change
        /// request has no Document.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(Document), Document.DocumentTypeDescription, null)")] 
        public string DocumentTypeDescription
        {
            get { return (string)EvaluateAlias("DocumentTypeDescription"); }
        }


        #endregion

    }

}
