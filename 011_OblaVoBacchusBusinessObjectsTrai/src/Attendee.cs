/*
 * Holds one person's enrolment on a training event as a child business object. It carries a
 * certificate number, renew-by date, cost and renewal flag, and owns an attachment, an evaluation
 * and a notes collection. New instances take a session-issued ID. Fetched ones are built from one
 * reader row: the attendee's columns are read by name, the attachment and evaluation read theirs
 * from the same row, and notes load only when viewing is allowed. Saving writes the attendee row
 * with parameters that the attachment and evaluation extend, then saves the three children.
 * Changes in the evaluation or attachment reach this object through OnNotification and mark it
 * dirty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Security;
using System.Threading;
using Observer;
using System.Security.Principal;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	/// <summary>
	/// Summary description for Attendee.
	/// </summary>
	[Serializable()]
    [AuditLogFriendlyName("FullName")]
	public class Attendee : PersonBase, ISupportSingleAttachment, ISupportEvaluation, ISupportNotes
	{
        /// <summary>
        /// Created in the constructor and replaced in Fetch, both times with the
        /// PersonTrainingEvent procedure names. It is saved by DoUpdateChildCollections and counted
        /// in IsThisDirty.
        /// </summary>
        [AutoObserve]
        [AutoDispose] 
        private SingleAttachment mAttachment;

        private bool mIsRenewed;

		#region Admin Methods
		
		#region Constructors

        /// <summary>
        /// Stays -1 until AssignPerson, Fetch, the setter or CopyValuesTo sets it.
        /// AttendeesCollection compares this value to find duplicates, so two attendees still at -1
        /// count as the same person.
        /// </summary>
        private int mPersonID = -1;

        private string mCertificateNumber = string.Empty;

        private string mEmployeeNumber = String.Empty;

        /// <summary>
        /// Built with true so an empty date is treated as the minimum date. RenewByDateTime then
        /// returns DateTime.MinValue, the value AttendeesCollection.SetAttendeeRenewByDates uses to
        /// clear dates.
        /// </summary>
        private SmartDate mRenewByDate = new SmartDate(true);

        private decimal mAttendeeCost = (decimal)0.00;

        /// <summary>
        /// Starts as an empty new collection. Fetch swaps in the stored notes only when mCanView is
        /// true, so an attendee loaded without view rights keeps this empty one.
        /// </summary>
        [AutoObserve]
        [AutoDispose] 
        private AttendeeNotesCollection mNotes = AttendeeNotesCollection.NewAttendeeNotesCollection();

        [AutoObserve]
        [AutoDispose] 
        private Evaluation mEvaluation = Evaluation.NewEvaluation();
		
		#endregion
		
        /// <summary>
        /// RegisterToObjects is called last, when all three child fields hold objects. GetAttendee
        /// uses this constructor directly and leaves the ID to Fetch.
        /// </summary>
        private Attendee()
        {
            // prevent direct creation
            MarkAsChild();
            mAttachment = SingleAttachment.NewSingleAttachment(new SingleAttachmentSProcNames("PersonTrainingEvent"));
            RegisterToObjects();
        }

        /// <summary>
        /// The factories pass Session2.NewID here, so each new attendee has its ID before any
        /// person is assigned.
        /// </summary>
        public Attendee(int ID) : this()
        {
            SetID(ID);
        }


        [Visibility(VisibilityTargets.WCF)]
        public string Number
        {
            get
            {
                return mEmployeeNumber;
            }
        }

        /// <summary>
        /// Certificate Number
        /// </summary>
        [Visibility(VisibilityTargets.WCF)]
        public string CertificateNumber
        {
            get
            {
                return mCertificateNumber;
            }
            set
            {
                if (value != mCertificateNumber)
                {
                    mCertificateNumber = value;
                    MarkDirtyNotify("CertificateNumber", mCertificateNumber, "");
                }
            }
        }

        /// <summary>
        /// The getter applies DateFormat to the SmartDate before reading its Text. The setter goes
        /// through SmartDate.Text and marks dirty only when the new text differs from the current
        /// Text. An empty string clears the date.
        /// </summary>
        public string RenewByDate
        {
            get
            {
                DateFormat.ApplyFormat(mRenewByDate);
                return mRenewByDate.Text;
            }
            set
            {
                if (value != mRenewByDate.Text)
                {
                    mRenewByDate.Text = value;
                    MarkDirtyNotify("RenewByDate", mRenewByDate);
                }
            }
        }

        [Visibility(VisibilityTargets.WCF)]
        public DateTime RenewByDateTime
        {
            get
            {
                return mRenewByDate.Date;
            }
        }

        [Visibility(VisibilityTargets.WCF)]
        public decimal AttendeeCost
        {
            get
            {
                return mAttendeeCost;
            }
            set
            {
                if (value != mAttendeeCost)
                {
                    mAttendeeCost = value;
                    MarkDirtyNotify("AttendeeCost", mAttendeeCost);
                }
            }
        }

        /// <summary>
        /// Read from the owning TrainingEvent through the collection's Parent. With no collection
        /// or no parent event, it is an empty string.
        /// </summary>
        public string CurrencyDescription
        {
            get
            {
                if (ParentCollection != null && ParentCollection.Parent != null)
                {
                    return ((TrainingEvent)ParentCollection.Parent).CurrencyDescription;
                }
                return string.Empty;
            }
        }

        public int PersonID
        {
            get
            {
				return mPersonID;
			}
			set
			{
				mPersonID = value;
			}
		}

        [Visibility(VisibilityTargets.All ^ VisibilityTargets.WCF)]
		public override bool IsPersonDeleted 
        {
			get
			{
				return mIsPersonDeleted;
			}
			set 
			{
				mIsPersonDeleted = value;
			}
		}

        [Visibility(VisibilityTargets.All ^ VisibilityTargets.WCF)]
        public override bool IsUser
        {
            get
            {
                return base.IsUser;
            }
            set
            {
                base.IsUser = value;
            }
        }

        [Visibility(VisibilityTargets.WCF)]
        [Traverse]
        public Evaluation Evaluation
        {
            get
            {
                return mEvaluation;
            }
        }

        public DateTime EvaluationCompletedDateTime
        {
            get
            {
                return Evaluation.CompletedDateTime;
            }
        }

        public string EvaluationCompletedDate
        {
            get
            {
                return Evaluation.CompletedDate;
            }
        }

        public string EvaluationComments
        {
            get
            {
                return Evaluation.Comments;
            }
        }

        public string EventRating
        {
            get
            {
                return Evaluation.EventRating;
            }
        }

        public string TrainerRating
        {
            get
            {
                return Evaluation.TrainerRating;
            }
        }

        public string OverallRating
        {
            get
            {
                return Evaluation.OverallRating;
            }
        }

        [Visibility(VisibilityTargets.WCF)]
        public bool IsRenewed
        {
            get
            {
                return mIsRenewed;
            }
            set
            {
                if (mIsRenewed != value)
                {
                    mIsRenewed = value;
                    MarkDirtyNotify("IsRenewed", mIsRenewed);
                }
            }
        }

			#endregion

        #region Business Methods

        /// <summary>
        /// True when the evaluation's completed date is empty or only whitespace, so an attendee
        /// with no completion date counts as overdue. AttendeesCollection counts these for its
        /// warning.
        /// </summary>
        internal bool EvaluationOverdue
        {
            get
            {
                return Evaluation.CompletedDate.Trim().Length == 0;
            }
        }

        [Visibility(VisibilityTargets.WCF)]
        public AttendeeNotesCollection Notes
        {
            get
            {
                return mNotes;
            }
        }

        #endregion
        /// <summary>
        /// Copies the person's ID, name, title, number and the department, supplier and customer
        /// descriptions. The department, supplier and customer IDs are not set here.
        /// </summary>
        private void AssignPerson(ROPerson person)
        {
            mPersonID = person.ID;
            FullName = person.FullName;
            mTitleDescription = person.Title;
            mDepartmentPath = person.DepartmentDescription;
            mSupplierPath = person.SupplierDescription;
            mCustomerPath = person.CustomerDescription;
            mEmployeeNumber = person.Number;
        }

        #region Factory Methods

        internal static Attendee NewAttendee()
        {
            return new Attendee(Session2.NewID);
        }

        internal static Attendee NewAttendee(ROPerson person)
        {
            var result = new Attendee(Session2.NewID);
            result.AssignPerson(person);
            return result;
        }

        /// <summary>
        /// Uses the parameterless constructor, so the ID, parent ID and every field come from the
        /// reader row through Fetch.
        /// </summary>
        internal static Attendee GetAttendee(SafeDataReader reader)
        {
            var result = new Attendee();

            result.Fetch(reader, true);

            return result;
        }

		#endregion

        #region Data Access
		
		#region Fetch

        /// <summary>
        /// Columns are read by name, so the fetch procedure's result must include each one. The
        /// attachment and evaluation then read their own columns from the same current row.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("TrainingEventID"));


            mPersonID = reader.GetInt32("PersonID");
            mTitleDescription = reader.GetString("Title");
            FullName = reader.GetString("FullName");

            mDepartmentID = reader.GetInt32("DepartmentID");
            mDepartmentPath = reader.GetString("Department");
            mSupplierID = reader.GetInt32("SupplierID");
            mSupplierPath = reader.GetString("Supplier");
            mCustomerID = reader.GetInt32("CustomerID");
            mCustomerPath = reader.GetString("Customer");
            mEmployeeNumber = reader.GetString("Number");
            mCertificateNumber = reader.GetString("CertificateNumber");
            mRenewByDate = reader.GetSmartDate("RenewByDate", true);
            mIsRenewed = reader.GetBoolean("IsRenewed");
            mAttendeeCost = reader.GetDecimal("AttendeeCost");
			mIsPersonDeleted = reader.GetBoolean("IsPersonDeleted");


            // Copies 8 bytes of the Version column into VersionString, starting at offset 0 of
            // both.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mAttachment = SingleAttachment.GetSingleAttachment(reader, new SingleAttachmentSProcNames("PersonTrainingEvent"));
            mEvaluation = Evaluation.GetEvaluation(reader);

            AfterFetch();

            // mCanView is read after AfterFetch. When it is false no notes load, and Notes stays
            // the empty collection from the field initializer.
            if (mCanView)
            {
                FetchChildren();
            }
        }

        /// <summary>
        /// Notes load through Session2, keyed on this attendee's ID. RegisterToObjects runs again
        /// because mNotes now refers to a different collection from the one that existed at
        /// construction.
        /// </summary>
        private void FetchChildren()
        {
            mNotes = AttendeeNotesCollection.GetAttendeeNotesCollection(this);
            RegisterToObjects();
        }

        #endregion

        #region DoInsertUpdate

        /// <summary>
        /// Counts existing rows for this training event and person inside the same transaction. The
        /// base insert or update runs only when that count is zero; otherwise nothing is written
        /// for this row.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            var countAttendees = (int)helper.ExecuteScalar(args.Transaction, "CountAttendees", ParentID, PersonID);
            if (countAttendees == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
        }
        #endregion

        #region Update

        /// <summary>
        /// Saves the attachment, evaluation and notes, passing this attendee as their parent.
        /// mNotes is checked for null before its update.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            mAttachment.Update(this, args);
            mEvaluation.Update(this, args);

            if (mNotes != null)
            {
                mNotes.Update(this, args);
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            var parameters = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }

            parameters.Add(ConnectionFactory.GetParameter("@TrainingEventID", ParentID, -1));
            parameters.Add(ConnectionFactory.GetParameter("@PersonID", PersonID, -1));
            parameters.Add(ConnectionFactory.GetParameter("@CertificateNumber", mCertificateNumber, string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@RenewByDate", mRenewByDate.DBValue, null));
            parameters.Add(ConnectionFactory.GetParameter("@IsRenewed", mIsRenewed, null));
            parameters.Add(ConnectionFactory.GetParameter("@AttendeeCost", mAttendeeCost, -1));

            // The attachment and evaluation append their own parameters after the attendee's.
            mAttachment.AddAttachmentParameters(parameters);

            mEvaluation.AddParameters(parameters);
            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

         #endregion

		#endregion

        /// <summary>
        /// mCanView follows the fetched permissions: the user may view the attendee when they hold
        /// TrainingEvent_Can_View, the command the parent event checks on its attendees.
        /// </summary>
        protected override void ApplySecurity()
        {
            var securityClient = SecurityClient.GetInstance();
            var identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.Attendee, identity.UserID, ID);
            mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.TrainingEvent_Can_View);
        }

        /// <summary>
        /// Finds the attendee with the same ID in the parent event's Attendees collection. Without
        /// a parent server object it returns null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return ((TrainingEvent)parentServerObject).Attendees.ItemByID(ID);
            }
            return null;
        }

        /// <summary>
        /// Turns off rule checking in the update arguments before passing them to the base method.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            args.CheckRules = false;
            base.DoBeforeUpdate(args);
        }

        #region Overrides

        protected override string DBAlias
        {
            get { return "Attendee"; }
        }

        /// <summary>
        /// When dbObj is an Attendee, its person ID, certificate, number, renew-by text and cost
        /// are taken into this instance. The attachment and evaluation then call their own
        /// CopyValuesTo with dbObj's attachment and evaluation as targets.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);
            var attendee = dbObj as Attendee;
            if (attendee != null)
            {
                mPersonID = attendee.PersonID;
                mCertificateNumber = attendee.CertificateNumber;
                mEmployeeNumber = attendee.Number;
                mRenewByDate.Text = attendee.RenewByDate;
                mAttendeeCost = attendee.AttendeeCost;
                mAttachment.CopyValuesTo(attendee.Attachment);
                mEvaluation.CopyValuesTo(attendee.Evaluation);
            }
        }

        [field: NonSerialized]
        [field: NotUndoable]
        public event EventHandler AttachmentNameChanged;

        /// <summary>
        /// Raises AttachmentNameChanged with empty EventArgs when a handler is attached. The event
        /// field is not serialized, so handlers do not travel with a serialized copy.
        /// </summary>
        public void OnAttachmentNameChanged()
        {
            if (AttachmentNameChanged != null)
                AttachmentNameChanged(this, new EventArgs());
        }

        #endregion
        #region ISupportSingleAttachment Members

        [Visibility(VisibilityTargets.WCF)]
        [Traverse]
        public SingleAttachment Attachment
        {
            get
            {
                return mAttachment;
            }
        }

        public string AttachmentName
        {
            get
            {
                return Attachment.Name;
            }
        }

        #endregion

        #region ISupportNotes Members

        /// <summary>
        /// Gets the notes collection for the object.
        /// </summary>
        /// <returns>
        /// The NotesCollection for the object.
        /// </returns>
        public NotesCollection GetNotesCollection()
        {
            return Notes;
        }

        #endregion

        protected override void OnNotification(EventBase evt)
        {
            var simpleEvent = evt as SimpleEvent;
            // An evaluation change marks this attendee dirty only while IsThisDirty is still
            // false, so repeated evaluation edits raise one notification.
            if (simpleEvent.Source is Evaluation && ((Evaluation)simpleEvent.Source).IsDirty && !IsThisDirty)
            {
                MarkDirtyNotify("");
            }
            // Only the attachment's EndUpdate event counts, and only when the attachment is dirty.
            // It marks this attendee dirty and raises AttachmentNameChanged.
            if (simpleEvent.Source is SingleAttachment && simpleEvent.Name == "EndUpdate" && ((SingleAttachment)(simpleEvent.Source)).IsDirty)
            {
                MarkDirtyNotify("");
                OnAttachmentNameChanged();
            }
        }

        /// <summary>
        /// Requires Parent to be an AttendeesCollection; the cast fails for any other parent type.
        /// </summary>
        public TrainingEvent ParentTrainingEvent
        {
            get
            {
                var personTrainingCol = (AttendeesCollection)Parent;
                return personTrainingCol.ParentTrainingEvent;
            }
        }

        #region AccessControl methods

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.Attendee; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.PersonTrainingEvent; }
        }

        #endregion

        #region Dirty handling

        /// <summary>
        /// Includes the evaluation and attachment but not the notes, so editing notes alone leaves
        /// IsThisDirty unchanged.
        /// </summary>
        public override bool IsThisDirty
        {
            get
            {
                return base.IsThisDirty || mEvaluation.IsThisDirty || mAttachment.IsThisDirty;
            }
        }

        #endregion

    }
}
