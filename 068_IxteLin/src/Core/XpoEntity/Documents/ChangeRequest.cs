/*
 * Maps a change request raised against a document revision. It holds references to the document,
 * to the persons who created, raised and own the request, to the revision it was raised against
 * and the one it was implemented in, and to its status and severity, along with free text and
 * dates. Most read-only members are PersistentAlias expressions: EvaluateAlias computes them on
 * read, and XPO can also use them in criteria and sorting. When a reference is null, an ID alias
 * gives -1 and a name alias gives null. The attachment count is queried from
 * ChangeRequestAttachmentItem rows and then cached on the instance.
 */
using System;
using System.ComponentModel;
using OblaVo.Bacchus.Xpo.Common;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace IxteLin.Core.XpoEntity.Documents
{
    public class ChangeRequest : DocumentBaseObject
    {
        public ChangeRequest(Session session) : base(session) { }

        Document _fDocument;
        /// <summary>
        /// ExplicitLoading(2) has XPO load the referenced Document together with this object, up to
        /// the given depth, instead of waiting for first access.
        /// </summary>
        [Association("ChangeRequestReferencesDocument"), Persistent("DocumentID"), ExplicitLoading(2)]
        public Document Document
        {
            get { return _fDocument; }
            set { SetPropertyValue<Document>("Document", ref _fDocument, value); }
        }

        Person _fCreatedByPerson;
        /// <summary>
        /// Person who created the record.
        /// </summary>
        [Association("ChangeRequestReferencesPerson3"), Persistent("CreatedByPersonID"), ExplicitLoading(2)]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue<Person>("CreatedByPerson", ref _fCreatedByPerson, value); }
        }
        /// <summary>
        /// Name of the person who created the record
        /// </summary>
        [PersistentAlias("Iif(CreatedByPerson is null,null,CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get { return (string)(EvaluateAlias("CreatedByPersonName")); }
        }

        /// <summary>
        /// The three Person references use three different association names. Each name must match
        /// its own member on the Person side, so the three links stay separate.
        /// </summary>
        Person _fRaisedByPerson;
        [Persistent("RaisedByPersonID"), Association("ChangeRequestReferencesPerson1"), ExplicitLoading(2)]
        public Person RaisedByPerson
        {
            get { return _fRaisedByPerson; }
            set { SetPropertyValue<Person>("RaisedByPerson", ref _fRaisedByPerson, value); }
        }

        /// <summary>
        /// Gives -1 when no person is set, so callers compare against -1 instead of handling null.
        /// For example, RaisedByPerson with ID 7 gives 7, and no person gives -1.
        /// </summary>
        [PersistentAlias("Iif(RaisedByPerson is null,-1,RaisedByPerson.ID)")]
        public int RaisedByPersonID
        {
            get { return (int)(EvaluateAlias("RaisedByPersonID")); }
        }

        [PersistentAlias("Iif(RaisedByPerson is null,null,RaisedByPerson.FullName)")]
        public string RaisedByPersonName
        {
            get { return (string)(EvaluateAlias("RaisedByPersonName")); }
        }

        Person _fOwnerPerson;
        [Persistent("OwnerPersonID"), Association("ChangeRequestReferencesPerson2"), ExplicitLoading(2)]
        public Person OwnerPerson
        {
            get { return _fOwnerPerson; }
            set { SetPropertyValue<Person>("OwnerPerson", ref _fOwnerPerson, value); }
        }

        /// <summary>
        /// Uses the same -1 convention as RaisedByPersonID for an unset owner.
        /// </summary>
        [PersistentAlias("Iif(OwnerPerson is null,-1,OwnerPerson.ID)")]
        public int OwnerPersonID
        {
            get { return (int)(EvaluateAlias("OwnerPersonID")); }
        }

        [PersistentAlias("Iif(OwnerPerson is null,null,OwnerPerson.FullName)")]
        public string OwnerPersonName
        {
            get { return (string)(EvaluateAlias("OwnerPersonName")); }
        }

        /// <summary>
        /// Stored in the ImplementedInRevisionID column with no Association attribute, so this
        /// reference has no paired collection on Revision.
        /// </summary>
        Revision _fImplementedInRevision;
        [Persistent("ImplementedInRevisionID")]
        public Revision ImplementedInRevision
        {
            get { return _fImplementedInRevision; }
            set { SetPropertyValue<Revision>("ImplementedInRevision", ref _fImplementedInRevision, value); }
        }
        [PersistentAlias("Iif(ImplementedInRevision is null, -1, ImplementedInRevision.ID)")]
        public int ImplementedInRevisionID
        {
            get { return (int)(EvaluateAlias("ImplementedInRevisionID")); }
        }

        Revision _fRaisedAgainstRevision;
        [ExplicitLoading(2), Association("ChangeRequestReferencesRevision"), Persistent("RaisedAgainstRevisionID")]
        public Revision RaisedAgainstRevision
        {
            get { return _fRaisedAgainstRevision; }
            set { SetPropertyValue<Revision>("RaisedAgainstRevision", ref _fRaisedAgainstRevision, value); }
        }

        string _fNumber;
        [Size(200)]
        public string Number
        {
            get { return _fNumber; }
            set { SetPropertyValue<string>("Number", ref _fNumber, value); }
        }

        /// <summary>
        /// Alias of Number, so the friendly name is exactly the stored number and has no column of
        /// its own.
        /// </summary>
        [PersistentAlias("Number")]
        public string FriendlyName
        {
            get { return (string)(EvaluateAlias("FriendlyName")); }
        }


        string _fDetails;
        /// <summary>
        /// SizeAttribute.Unlimited maps Details to an unbounded text column instead of a
        /// fixed-length one.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Details
        {
            get { return _fDetails; }
            set { SetPropertyValue<string>("Details", ref _fDetails, value); }
        }

        /// <summary>
        /// The property name and the column name differ here. RaisedDateTime is stored in the
        /// RaisedDate column, while the RaisedDate property is the read-only string alias below.
        /// The same split applies to TargetDateTime and ResponseDateTime.
        /// </summary>
        DateTime? _fRaisedDateTime;
        [Persistent("RaisedDate")]
        public DateTime? RaisedDateTime
        {
            get { return _fRaisedDateTime; }
            set { SetPropertyValue<DateTime?>("RaisedDateTime", ref _fRaisedDateTime, value); }
        }

        /// <summary>
        /// Read-only text derived from RaisedDateTime by the SmartDate criteria function each time
        /// it is read. Nothing of it is stored.
        /// </summary>
        [PersistentAlias("SmartDate(RaisedDateTime)")]
        public string RaisedDate
        {
            get { return (string)(EvaluateAlias("RaisedDate")); }
        }

        DateTime? _fTargetDateTime;
        [Persistent("TargetDate")]
        public DateTime? TargetDateTime
        {
            get { return _fTargetDateTime; }
            set { SetPropertyValue<DateTime?>("TargetDateTime", ref _fTargetDateTime, value); }
        }

        [PersistentAlias("SmartDate(TargetDateTime)")]
        public string TargetDate
        {
            get { return (string)(EvaluateAlias("TargetDate")); }
        }

        DateTime? fResponseDate;
        [Persistent("ResponseDate")]
        public DateTime? ResponseDateTime
        {
            get { return fResponseDate; }
            set { SetPropertyValue<DateTime?>("ResponseDateTime", ref fResponseDate, value); }
        }

        string _fResponseComment;
        [Size(SizeAttribute.Unlimited)]
        public string ResponseComment
        {
            get { return _fResponseComment; }
            set { SetPropertyValue<string>("ResponseComment", ref _fResponseComment, value); }
        }

        ChangeRequestStatus _fStatus;
        [Persistent("StatusID"), Association("ChangeRequestReferenceszChangeRequestStatus"), ExplicitLoading(2)]
        public ChangeRequestStatus Status
        {
            get { return _fStatus; }
            set { SetPropertyValue<ChangeRequestStatus>("Status", ref _fStatus, value); }
        }

        /// <summary>
        /// Gives the status name, or null when no status is set. ChangeRequestStatusDescription
        /// repeats the same expression.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(Status), Status.Name, null)")]
        public string StatusName
        {
            get { return (string)(EvaluateAlias("StatusName")); }
        }

        #region Severity
        [PersistentAttribute("SeverityID"), Association("ChangeRequestReferenceszChangeRequestSeverity")]
        public ChangeRequestSeverity Severity
        {
            get { return _fSeverity; }
            set { SetPropertyValue<ChangeRequestSeverity>("Severity", ref _fSeverity, value); }
        }

        [PersistentAlias("Severity.Name")]
        public string SeverityName
        {
            get { return (string)(EvaluateAlias("SeverityName")); }
        }
        [ExplicitLoading(2)]
        ChangeRequestSeverity _fSeverity;
        #endregion

        string _fAttachmentName;
        [Size(200)]
        public string AttachmentName
        {
            get { return _fAttachmentName; }
            set { SetPropertyValue<string>("AttachmentName", ref _fAttachmentName, value); }
        }

        /// <summary>
        /// Reverse end of ChangeRequestAttachmentItem.ChangeRequest, joined by the shared
        /// association name. AttchmentCount counts these same rows with a database query and does
        /// not load this collection.
        /// </summary>
        [Association("ChangeRequestAttachmentItemReferencesChangeRequest", typeof(ChangeRequestAttachmentItem))]
        public XPCollection<ChangeRequestAttachmentItem> AttachmentItems
        {
            get { return GetCollection<ChangeRequestAttachmentItem>("AttachmentItems"); }
        }

        /// <summary>
        /// Reverse end of ChangeRequestFolder.ChangeRequest: the rows of
        /// xChangeRequestFolderChangeRequest that point to this request.
        /// </summary>
        [Association("ChangeRequest-ChangeRequestFolders")]
        public XPCollection<ChangeRequestFolder> ChangeRequestFolders
        {
            get { return GetCollection<ChangeRequestFolder>("ChangeRequestFolders"); }
        }


        /// <summary>
        /// True only when the cached count is positive. While the count is still int.MinValue (not
        /// yet computed, or skipped during loading or saving), this returns false.
        /// </summary>
        [NonPersistent]
        public bool HasAttachedFiles
        {
            get
            {
                return AttchmentCount > 0;
            }
        }

        /// <summary>
        /// int.MinValue marks "not yet counted", since a real count is never negative. Once set,
        /// the value is kept for the life of this instance and is not refreshed when attachments
        /// are added or removed.
        /// </summary>
        int mAttachmentCount = int.MinValue; //cache for storing the number of attached files

        [NonPersistent]
        public int AttchmentCount
        {
            get
            {
                // Skips the query while XPO is loading or saving this object. If nothing was
                // cached yet, the caller then gets int.MinValue.
                if (IsLoading == false && IsSaving == false)
                {
                    if (mAttachmentCount == int.MinValue)
                    {
                        // Counts in the database the ChangeRequestAttachmentItem rows whose
                        // ChangeRequest.ID equals this ID. The empty operand path makes the Count
                        // aggregate run over the matching top-level objects. The boxed result is
                        // unboxed to int and cached.
                        mAttachmentCount = (int)Session.Evaluate<ChangeRequestAttachmentItem>(
                            new AggregateOperand(string.Empty, Aggregate.Count),
                            new BinaryOperator("ChangeRequest.ID", ID));
                    }
                }

                return mAttachmentCount;
            }
        }



        #region Additional Contracts Properties

        /// <summary>
        /// From here on, members repeat other values under ChangeRequest-prefixed, RaisedAgainst or
        /// ImplementedIn names. EditorBrowsable(Never) hides them from IntelliSense, but they stay
        /// public and usable in criteria.
        /// </summary>
        [PersistentAlias("Number"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestNumber
        {
            get { return (string)(EvaluateAlias("ChangeRequestNumber")); }
        }

        [PersistentAlias("Details"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestDetails
        {
            get { return (string)(EvaluateAlias("ChangeRequestDetails")); }
        }

        /// <summary>
        /// Alias of an alias: XPO expands RaisedByPersonName in turn, so this is also null when
        /// RaisedByPerson is null.
        /// </summary>
        [PersistentAlias("RaisedByPersonName"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestRaisedByPersonName
        {
            get { return (string)(EvaluateAlias("ChangeRequestRaisedByPersonName")); }
        }

        [PersistentAlias("Iif(Not IsNull(Status), Status.Name, null) "), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestStatusDescription
        {
            get { return (string)(EvaluateAlias("ChangeRequestStatusDescription")); }
        }

        [PersistentAlias("RaisedDateTime"), EditorBrowsable(EditorBrowsableState.Never)]
        public DateTime? ChangeRequestRaisedDateTime
        {
            get { return (DateTime?)(EvaluateAlias("ChangeRequestRaisedDateTime")); }
        }

        [PersistentAlias("OwnerPersonName"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestOwnerPersonName
        {
            get { return (string)(EvaluateAlias("ChangeRequestOwnerPersonName")); }
        }

        [PersistentAlias("Iif(Not IsNull(Severity), Severity.Name, null)"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestSeverityDescription
        {
            get { return (string)(EvaluateAlias("ChangeRequestSeverityDescription")); }
        }

        [PersistentAlias("TargetDateTime"), EditorBrowsable(EditorBrowsableState.Never)]
        public DateTime? ChangeRequestTargetDateTime
        {
            get { return (DateTime?)(EvaluateAlias("ChangeRequestTargetDateTime")); }
        }

        [PersistentAlias("AttachmentName"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestAttachmentDescription
        {
            get { return (string)(EvaluateAlias("ChangeRequestAttachmentDescription")); }
        }

        [PersistentAlias("ResponseComment"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ChangeRequestResponseComment
        {
            get { return (string)(EvaluateAlias("ChangeRequestResponseComment")); }
        }

        /// <summary>
        /// Joins the revision number and title with one space; for example, number D-12 and title
        /// Pump spec give D-12 Pump spec. Gives null when no revision is set.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), Concat(RaisedAgainstRevision.Number, ' ', RaisedAgainstRevision.Title), null)"), EditorBrowsable(EditorBrowsableState.Never)]
        public string RaisedAgainstDocument
        {
            get { return (string)(EvaluateAlias("RaisedAgainstDocument")); }
        }

        /// <summary>
        /// Reads OwnerPersonName of the referenced Revision through the reference, or null when
        /// RaisedAgainstRevision is unset.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.OwnerPersonName, null)"), EditorBrowsable(EditorBrowsableState.Never)]
        public string RaisedAgainstOwnerPersonName
        {
            get { return (string)(EvaluateAlias("RaisedAgainstOwnerPersonName")); }
        }

        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.AuthorPersonName, null)"), EditorBrowsable(EditorBrowsableState.Never)]
        public string RaisedAgainstAuthorPersonName
        {
            get { return (string)(EvaluateAlias("RaisedAgainstAuthorPersonName")); }
        }

        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.Keywords, null)"), EditorBrowsable(EditorBrowsableState.Never)]
        public string RaisedAgainstKeywords
        {
            get { return (string)(EvaluateAlias("RaisedAgainstKeywords")); }
        }

        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.RevisionReference, null)"), EditorBrowsable(EditorBrowsableState.Never)]
        public string RaisedAgainstRevisionReference
        {
            get { return (string)(EvaluateAlias("RaisedAgainstRevisionReference")); }
        }

        /// <summary>
        /// ImplementedInRevision has no association, but alias paths like this one can still
        /// traverse it.
        /// </summary>
        [PersistentAlias("Iif(ImplementedInRevision is null,null,ImplementedInRevision.RevisionReference)")]
        public string ImplementedInRevisionReference
        {
            get { return (string)(EvaluateAlias("ImplementedInRevisionReference")); }
        }

        /// <summary>
        /// -1 stands for no implementing revision, the same convention as the other ID aliases.
        /// </summary>
        [PersistentAlias("Iif(ImplementedInRevision is null, -1, ImplementedInRevision.StatusID)")]
        public int ImplementedInRevisionStatusID
        {

            get { return (int)(EvaluateAlias("ImplementedInRevisionStatusID")); }
        }

        [PersistentAlias("Iif(ImplementedInRevision is null,null,ImplementedInRevision.StatusName)")]
        public string ImplementedInRevisionStatusName
        {
            get
            {
                return (string)(EvaluateAlias("ImplementedInRevisionStatusName"));
            }
        }

        [PersistentAlias("Iif(Not IsNull(ImplementedInRevision),ImplementedInRevision.Title, null)")]
        public string ImplementedInRevisionTitle
        {
            get { return (string)(EvaluateAlias("ImplementedInRevisionTitle")); }
        }

        [PersistentAlias("Iif(RaisedAgainstRevision is null,null,RaisedAgainstRevision.Title)")]
        public string RaisedAgainstRevisionTitle
        {
            get { return (string)(EvaluateAlias("RaisedAgainstRevisionTitle")); }
        }


        /// <summary>
        /// Reads through the Document reference to that document's own DocumentTypeDescription, or
        /// null when no document is set.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(Document), Document.DocumentTypeDescription, null)")]
        public string DocumentTypeDescription
        {
            get { return (string)(EvaluateAlias("DocumentTypeDescription")); }
        }
        #endregion
    }
}
