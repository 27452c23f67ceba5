/*
 * Defines the shared business object for an occurrence record that belongs to a parent incident,
 * whose ID is stored as this object's parent ID. Editable fields raise change notification only
 * when a value really changes. Display names and incident details are read-only and come only from
 * a fetched row. Loading reads one row, either by column name or by position, and then reads notes
 * and attachments from the next two result sets. Saving builds a parameter list that depends on
 * the update type. The child collections can be dropped and later lazily reloaded.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using OblaVo.ActiveObjects;
using Csla;
using Csla.Data;
using System.Collections.ObjectModel;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.QueryBuilder;
using Csla.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using Csla.Validation;
using Garnoro.BusinessObjects.OccurrencesCommon;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// The type parameter is the concrete subclass itself, so CopyValuesFrom receives a strongly
    /// typed refreshed instance and can read its properties directly.
    /// </summary>
    [Serializable()]
    [IsFactoryObject]
    public abstract class OccurrenceBase<T> : BacchusAuditableBase<T>
        where T : OccurrenceBase<T>
    {
        #region " Business Methods "

        /// <summary>
        /// Every editable property follows this pattern: the setter compares first and calls
        /// PropertyHasChanged only on a real change, so assigning the current value again leaves
        /// the object's state untouched.
        /// </summary>
        protected string mNumber = string.Empty;
        [Printable]
        [Visibility(VisibilityTargets.Display)]
        public virtual string Number
        {
            get { return mNumber; }
            set
            {
                if (value != mNumber)
                {
                    mNumber = value;
                    PropertyHasChanged("Number");
                }
            }
        }

        /// <summary>
        /// -1 stands for no selected reference, and the same -1 is passed as the default argument
        /// when this field is turned into a save parameter; AddClientSideRules puts a
        /// ForeignKeyRequired rule on this property.
        /// </summary>
        protected int mReportTypeID = -1;
        [ReferenceTypeName("ReportType")]
        public virtual int ReportTypeID
        {
            get { return mReportTypeID; }
            set
            {
                if (value != mReportTypeID)
                {
                    mReportTypeID = value;
                    PropertyHasChanged("ReportTypeID");
                }
            }
        }

        /// <summary>
        /// Sent only when inserting (see GetParametersCollection), so a change made after the
        /// record exists is not included in a Modify save.
        /// </summary>
        protected int mReportFormID = -1;
        [ReferenceTypeName("ReportForm")]
        public virtual int ReportFormID
        {
            get { return mReportFormID; }
            set
            {
                if (value != mReportFormID)
                {
                    mReportFormID = value;
                    PropertyHasChanged("ReportFormID");
                }
            }
        }

        /// <summary>
        /// Has no setter and is filled only by the fetch methods or CopyValuesFrom, so changing
        /// ReportTypeID leaves this name stale until the object is fetched again.
        /// </summary>
        protected string mReportTypeName = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        [SystemKeyField("ReportTypeID")]
        public virtual string ReportTypeName
        {
            get { return mReportTypeName; }
        }

        /// <summary>
        /// Like ReportFormID, this is sent only on insert; a Modify save does not send it.
        /// </summary>
        protected int mRecordedByPersonID = -1;
        [ReferenceTypeName("Person")]
        public virtual int RecordedByPersonID
        {
            get { return mRecordedByPersonID; }
            set
            {
                if (value != mRecordedByPersonID)
                {
                    mRecordedByPersonID = value;
                    PropertyHasChanged("RecordedByPersonID");
                }
            }
        }

        protected string mRecordedByPersonName = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        [SystemKeyField("RecordedByPersonID")]
        public virtual string RecordedByPersonName
        {
            get { return mRecordedByPersonName; }
        }

        /// <summary>
        /// The SmartDate is built with emptyIsMin true, so an empty date reads back as
        /// DateTime.MinValue through RecordedDateTime; the fetch methods pass the same EmptyIsMin
        /// flag along.
        /// </summary>
        protected SmartDate mRecordedDate = new SmartDate(true);
        public virtual string RecordedDate
        {
            get
            {
                // SmartDate is a struct, so it is passed by ref so that the format is applied to
                // the stored field itself rather than to a copy before Text is read.
                SmartDateFormat.ApplyFormat(ref mRecordedDate);
                return mRecordedDate.Text;
            }
            set
            {
                // The comparison is made against the raw Text before formatting is applied, and
                // assigning Text makes the SmartDate parse the string into its date.
                if (value != mRecordedDate.Text)
                {
                    mRecordedDate.Text = value;
                    PropertyHasChanged("RecordedDate");
                }
            }
        }

        /// <summary>
        /// Returns the underlying date of the same SmartDate whose formatted text RecordedDate
        /// exposes; an empty value gives DateTime.MinValue.
        /// </summary>
        [Visibility(VisibilityTargets.Display)]
        public virtual DateTime RecordedDateTime
        {
            get { return mRecordedDate.Date; }
        }

        /// <summary>
        /// Required through a ForeignKeyRequired rule in AddClientSideRules, and sent on both
        /// insert and modify.
        /// </summary>
        protected int mReportedByPersonID = -1;
        [ReferenceTypeName("Person"), DisplayFieldName("ReportedByPersonName")]
        public virtual int ReportedByPersonID
        {
            get { return mReportedByPersonID; }
            set
            {
                if (value != mReportedByPersonID)
                {
                    mReportedByPersonID = value;
                    PropertyHasChanged("ReportedByPersonID");
                }
            }
        }

        protected string mReportedByPersonName = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        [SystemKeyField("ReportedByPersonID")]
        public virtual string ReportedByPersonName
        {
            get { return mReportedByPersonName; }
        }

        /// <summary>
        /// Stored and exposed like RecordedDate. AddClientSideRules applies StringRequired to the
        /// text property ReportedDate, so an empty string fails validation.
        /// </summary>
        protected SmartDate mReportedDate = new SmartDate(true);
        public virtual string ReportedDate
        {
            get
            {
                SmartDateFormat.ApplyFormat(ref mReportedDate);
                return mReportedDate.Text;
            }
            set
            {
                if (value != mReportedDate.Text)
                {
                    mReportedDate.Text = value;
                    PropertyHasChanged("ReportedDate");
                }
            }
        }

        [Visibility(VisibilityTargets.Display)]
        public virtual DateTime ReportedDateTime
        {
            get { return mReportedDate.Date; }
        }

        /// <summary>
        /// Each of these flags defaults to false, is read from the row, and is sent in both Insert
        /// and Modify parameter lists.
        /// </summary>
        protected bool mCanPublish = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool CanPublish
        {
            get { return mCanPublish; }
            set
            {
                if (value != mCanPublish)
                {
                    mCanPublish = value;
                    PropertyHasChanged("CanPublish");
                }
            }
        }

        protected bool mIsConfidential = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool IsConfidential
        {
            get { return mIsConfidential; }
            set
            {
                if (value != mIsConfidential)
                {
                    mIsConfidential = value;
                    PropertyHasChanged("IsConfidential");
                }
            }
        }

        protected bool mIsFeedbackRequired = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool IsFeedbackRequired
        {
            get { return mIsFeedbackRequired; }
            set
            {
                if (value != mIsFeedbackRequired)
                {
                    mIsFeedbackRequired = value;
                    PropertyHasChanged("IsFeedbackRequired");
                }
            }
        }

        protected bool mIsRegulatorReport = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool IsRegulatorReport
        {
            get { return mIsRegulatorReport; }
            set
            {
                if (value != mIsRegulatorReport)
                {
                    mIsRegulatorReport = value;
                    PropertyHasChanged("IsRegulatorReport");
                }
            }
        }

        protected bool mIsMOR = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool IsMOR
        {
            get { return mIsMOR; }
            set
            {
                if (value != mIsMOR)
                {
                    mIsMOR = value;
                    PropertyHasChanged("IsMOR");
                }
            }
        }

        protected bool mIsMain = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool IsMain
        {
            get { return mIsMain; }
            set
            {
                if (value != mIsMain)
                {
                    mIsMain = value;
                    PropertyHasChanged("IsMain");
                }
            }
        }

        protected bool mIsRejected = false;
        [Visibility(VisibilityTargets.Display)]
        public virtual bool IsRejected
        {
            get { return mIsRejected; }
            set
            {
                if (value != mIsRejected)
                {
                    mIsRejected = value;
                    PropertyHasChanged("IsRejected");
                }
            }
        }

        /// <summary>
        /// Unlike the neighbouring flags, this one does not appear in the select field list, the
        /// fetch methods, the save parameters or CopyValuesFrom.
        /// </summary>
        protected bool mIsAccepted = false;
        public virtual bool IsAccepted
        {
            get { return mIsAccepted; }
            set
            {
                if (value != mIsAccepted)
                {
                    mIsAccepted = value;
                    PropertyHasChanged("IsAccepted");
                }
            }
        }

        protected string mTitle = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        public virtual string Title
        {
            get { return mTitle; }
            set
            {
                if (value != mTitle)
                {
                    mTitle = value;
                    PropertyHasChanged("Title");
                }
            }
        }

        /// <summary>
        /// The incident fields below come from the joined parent incident row and have no setters,
        /// so they can only be changed by fetching again or by CopyValuesFrom.
        /// </summary>
        protected string mIncidentNumber = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        public virtual string IncidentNumber
        {
            get { return mIncidentNumber; }
        }

        protected string mIncidentTitle = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        public virtual string IncidentTitle
        {
            get { return mIncidentTitle; }
        }

        /// <summary>
        /// Read-only text view of the incident's sent date, formatted in the same way as the other
        /// dates.
        /// </summary>
        protected SmartDate mIncidentReportSentDate = new SmartDate(true);
        public virtual string IncidentReportSentDate
        {
            get
            {
                SmartDateFormat.ApplyFormat(ref mIncidentReportSentDate);
                return mIncidentReportSentDate.Text;
            }
        }

        [Visibility(VisibilityTargets.Display)]
        public virtual DateTime IncidentReportSentDateTime
        {
            get { return mIncidentReportSentDate.Date; }
        }

        /// <summary>
        /// Has a setter but is not part of any save parameter list, so a change made here is held
        /// only in memory.
        /// </summary>
        protected int mIncidentStatusID = -1;
        public virtual int IncidentStatusID
        {
            get { return mIncidentStatusID; }
            set
            {
                if (value != mIncidentStatusID)
                {
                    mIncidentStatusID = value;
                    PropertyHasChanged("IncidentStatusID");
                }
            }
        }

        protected string mIncidentStatusName = string.Empty;
        [Visibility(VisibilityTargets.Display)]
        [SystemKeyField("IncidentStatusID")]
        public virtual string IncidentStatusName
        {
            get { return mIncidentStatusName; }
        }

        /// <summary>
        /// Starts as an empty new collection, so a new occurrence can take notes without loading;
        /// only ResetChildCollections sets it to null.
        /// </summary>
        [RegisterNotify("___ALL_EVENTS___")]
        protected OccurrenceNotesCollection mNotes = OccurrenceNotesCollection.NewOccurrenceNotesCollection();
        [Visibility(VisibilityTargets.Display)]
        public virtual OccurrenceNotesCollection Notes
        {
            get { return mNotes; }
        }

        /// <summary>
        /// Does anything only when the collection is null, which happens after
        /// ResetChildCollections; it fetches the notes for this occurrence and then calls
        /// CompleteLazyLoad with this object.
        /// </summary>
        public virtual void LoadNotes()
        {
            if (mNotes == null)
            {
                mNotes = OccurrenceNotesCollection.GetOccurrenceNotesCollection(this);
                mNotes.CompleteLazyLoad(this);
            }
        }

        /// <summary>
        /// Same lifecycle as mNotes: empty when the object is new, loaded from the reader on fetch,
        /// nulled on reset.
        /// </summary>
        [RegisterNotify("___ALL_EVENTS___")]
        protected AttachmentsCollection mAttachments = AttachmentsCollection.NewAttachmentsCollection();
        [Visibility(VisibilityTargets.Display)]
        public virtual AttachmentsCollection Attachments
        {
            get { return mAttachments; }
        }

        /// <summary>
        /// Reloads only when null, mirroring LoadNotes; otherwise the existing collection is kept.
        /// </summary>
        public virtual void LoadAttachments()
        {
            if (mAttachments == null)
            {
                mAttachments = AttachmentsCollection.GetAttachmentsCollection(this);
                mAttachments.CompleteLazyLoad(this);
            }
        }
        #endregion

        #region " Factory Methods "

        #region " QueryBuilder Helpers "
        /// <summary>
        /// Gives the QueryBuilder the field list using the "Occurrence" prefix.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("Occurrence");
        }

        /// <summary>
        /// The order here is significant: the 26 fields line up with the positions that
        /// FetchViaIndex reads, for example the sixth entry ReportTypeID.Name is read as column 5
        /// into mReportTypeName. Inserting or reordering a field shifts every later index.
        /// </summary>
        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field(string.Format("{0}.ID", typeName)));
            fields.Add(new Field(string.Format("{0}.IncidentID", typeName)));
            fields.Add(new Field(string.Format("{0}.Number", typeName)));
            fields.Add(new Field(string.Format("{0}.ReportTypeID", typeName)));
            fields.Add(new Field(string.Format("{0}.ReportFormID", typeName)));
            fields.Add(new Field(string.Format("{0}.ReportTypeID.Name", typeName)));
            fields.Add(new Field(string.Format("{0}.RecordedByPersonID", typeName)));
            fields.Add(new Field(string.Format("{0}.RecordedByPersonID.FullName", typeName)));
            fields.Add(new Field(string.Format("{0}.RecordedDate", typeName)));
            fields.Add(new Field(string.Format("{0}.ReportedByPersonID", typeName)));
            fields.Add(new Field(string.Format("{0}.ReportedByPersonID.FullName", typeName)));
            fields.Add(new Field(string.Format("{0}.ReportedDate", typeName)));
            fields.Add(new Field(string.Format("{0}.CanPublish", typeName)));
            fields.Add(new Field(string.Format("{0}.IsConfidential", typeName)));
            fields.Add(new Field(string.Format("{0}.IsFeedbackRequired", typeName)));
            fields.Add(new Field(string.Format("{0}.IsRegulatorReport", typeName)));
            fields.Add(new Field(string.Format("{0}.IsMOR", typeName)));
            fields.Add(new Field(string.Format("{0}.IsMain", typeName)));
            fields.Add(new Field(string.Format("{0}.IsRejected", typeName)));
            fields.Add(new Field(string.Format("{0}.Title", typeName)));
            fields.Add(new Field(string.Format("{0}.Version", typeName)));
            fields.Add(new Field(string.Format("{0}.IncidentID.Number", typeName)));
            fields.Add(new Field(string.Format("{0}.IncidentID.Title", typeName)));
            fields.Add(new Field(string.Format("{0}.IncidentID.ReportSentDate", typeName)));
            fields.Add(new Field(string.Format("{0}.IncidentID.StatusID", typeName)));
            fields.Add(new Field(string.Format("{0}.IncidentID.StatusID.Name", typeName)));
            return fields;
        }
        #endregion " QueryBuilder Helpers "

        #endregion " Factory Methods "

        #region " CSLA Overrides "

        /// <summary>
        /// Reads this class's fields first, by column name when textBased is true and by position
        /// otherwise, and then lets base.Fetch work on the same reader with the same flag.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                FetchViaColumnNames(reader);
            }
            else
            {
                FetchViaIndex(reader);
            }
            base.Fetch(reader, textBased);
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            // The incident ID becomes the parent ID, which GetParametersCollection later sends
            // back as IncidentID.
            this.SetID(reader.GetInt32("ID"));
            this.SetParentID(reader.GetInt32("IncidentID"));
            mNumber = reader.GetString("Number");
            mReportTypeID = reader.GetInt32("ReportTypeID");
            mReportFormID = reader.GetInt32("ReportFormID");
            mReportTypeName = reader.GetString("ReportTypeName");
            mRecordedByPersonID = reader.GetInt32("RecordedByPersonID");
            mRecordedByPersonName = reader.GetString("RecordedByPersonName");
            // Passing the field's own EmptyIsMin keeps the empty-means-min mode the field was
            // created with.
            mRecordedDate = reader.GetSmartDate("RecordedDate", mRecordedDate.EmptyIsMin);
            mReportedByPersonID = reader.GetInt32("ReportedByPersonID");
            mReportedByPersonName = reader.GetString("ReportedByPersonName");
            mReportedDate = reader.GetSmartDate("ReportedDate", mReportedDate.EmptyIsMin);
            mCanPublish = reader.GetBoolean("CanPublish");
            mIsConfidential = reader.GetBoolean("IsConfidential");
            mIsFeedbackRequired = reader.GetBoolean("IsFeedbackRequired");
            mIsRegulatorReport = reader.GetBoolean("IsRegulatorReport");
            mIsMOR = reader.GetBoolean("IsMOR");
            mIsMain = reader.GetBoolean("IsMain");
            mIsRejected = reader.GetBoolean("IsRejected");
            mTitle = reader.GetString("Title");
            // Copies 8 bytes of the Version column, starting at offset 0, into the VersionString
            // array from offset 0, so that array needs room for at least 8 bytes.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
            mIncidentNumber = reader.GetString("IncidentNumber");
            mIncidentTitle = reader.GetString("IncidentTitle");
            mIncidentReportSentDate = reader.GetSmartDate("IncidentReportSentDate", mIncidentReportSentDate.EmptyIsMin);
            mIncidentStatusID = reader.GetInt32("IncidentStatusID");
            mIncidentStatusName = reader.GetString("IncidentStatusName");
        }

        /// <summary>
        /// The indices must match GetPropertiesForType, for example 0 is ID, 1 is IncidentID, 20 is
        /// Version and 25 is the incident status name.
        /// </summary>
        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32(0));
            this.SetParentID(reader.GetInt32(1));
            mNumber = reader.GetString(2);
            mReportTypeID = reader.GetInt32(3);
            mReportFormID = reader.GetInt32(4);
            mReportTypeName = reader.GetString(5);
            mRecordedByPersonID = reader.GetInt32(6);
            mRecordedByPersonName = reader.GetString(7);
            mRecordedDate = reader.GetSmartDate(8, mRecordedDate.EmptyIsMin);
            mReportedByPersonID = reader.GetInt32(9);
            mReportedByPersonName = reader.GetString(10);
            mReportedDate = reader.GetSmartDate(11, mReportedDate.EmptyIsMin);
            mCanPublish = reader.GetBoolean(12);
            mIsConfidential = reader.GetBoolean(13);
            mIsFeedbackRequired = reader.GetBoolean(14);
            mIsRegulatorReport = reader.GetBoolean(15);
            mIsMOR = reader.GetBoolean(16);
            mIsMain = reader.GetBoolean(17);
            mIsRejected = reader.GetBoolean(18);
            mTitle = reader.GetString(19);
            reader.GetBytes(20, 0, this.VersionString, 0, 8);
            mIncidentNumber = reader.GetString(21);
            mIncidentTitle = reader.GetString(22);
            mIncidentReportSentDate = reader.GetSmartDate(23, mIncidentReportSentDate.EmptyIsMin);
            mIncidentStatusID = reader.GetInt32(24);
            mIncidentStatusName = reader.GetString(25);
        }

        /// <summary>
        /// Expects the main row to be followed by exactly two more result sets, first notes and
        /// then attachments; NextResult's return value is not checked, so a different order or a
        /// missing set would load the wrong data.
        /// </summary>
        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            reader.NextResult();
            mNotes = OccurrenceNotesCollection.GetOccurrenceNotesCollection(reader);
            reader.NextResult();
            mAttachments = AttachmentsCollection.GetAttachmentsCollection(reader);
        }

        /// <summary>
        /// After this, LoadNotes and LoadAttachments rebuild the collections on demand, and
        /// DoUpdateChildCollections skips them until then.
        /// </summary>
        protected override void ResetChildCollections()
        {
            mNotes = null;
            mAttachments = null;
        }

        /// <summary>
        /// Reloads through the base Fetch overload using the current ID.
        /// </summary>
        protected override void ReFetch()
        {
            Fetch(ID);
        }

        /// <summary>
        /// A collection is saved only if it is loaded; a null collection left by
        /// ResetChildCollections is skipped rather than treated as empty.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mNotes != null)
            {
                mNotes.Update(this, args);
            }
            if (mAttachments != null)
            {
                mAttachments.Update(this, args);
            }
        }

        /// <summary>
        /// Delete goes straight to the base class. Modify adds ID first, Insert adds three
        /// insert-only fields last, and both share 13 common parameters, so a Modify has 14
        /// parameters and an Insert has 16.
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            }

            // ParentID was set from IncidentID when fetched, so this links the occurrence to its
            // incident.
            parameters.Add(ConnectionFactory.GetParameter("IncidentID", ParentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Number", mNumber, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ReportTypeID", mReportTypeID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ReportedByPersonID", mReportedByPersonID, -1, "Sql"));
            // DBValue gives the SmartDate's database form, which for an empty date is a database
            // null rather than a date.
            parameters.Add(ConnectionFactory.GetParameter("ReportedDate", mReportedDate.DBValue, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("CanPublish", mCanPublish, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsConfidential", mIsConfidential, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsFeedbackRequired", mIsFeedbackRequired, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsRegulatorReport", mIsRegulatorReport, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsMOR", mIsMOR, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsMain", mIsMain, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsRejected", mIsRejected, null, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Title", mTitle, string.Empty, "Sql"));

            // The report form, recorder and recorded date are written only at creation; Modify
            // never sends them.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("ReportFormID", mReportFormID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("RecordedByPersonID", mRecordedByPersonID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("RecordedDate", mRecordedDate.DBValue, null, "Sql"));
            }
            return parameters;
        }

        /// <summary>
        /// A null refreshed instance leaves every field unchanged. Fields are assigned directly, so
        /// no PropertyHasChanged is raised, and the read-only names and incident details are
        /// refreshed along with the editable values.
        /// </summary>
        protected override void CopyValuesFrom(T refreshed)
        {
            if (refreshed != null)
            {
                mNumber = refreshed.Number;
                mReportTypeID = refreshed.ReportTypeID;
                mReportFormID = refreshed.ReportFormID;
                mReportTypeName = refreshed.ReportTypeName;
                mRecordedByPersonID = refreshed.RecordedByPersonID;
                mRecordedByPersonName = refreshed.RecordedByPersonName;
                // Dates are copied through Text, so the refreshed object's formatted string is
                // parsed back into this object's SmartDate rather than its date being copied
                // directly.
                mRecordedDate.Text = refreshed.RecordedDate;
                mReportedByPersonID = refreshed.ReportedByPersonID;
                mReportedByPersonName = refreshed.ReportedByPersonName;
                mReportedDate.Text = refreshed.ReportedDate;
                mCanPublish = refreshed.CanPublish;
                mIsConfidential = refreshed.IsConfidential;
                mIsFeedbackRequired = refreshed.IsFeedbackRequired;
                mIsRegulatorReport = refreshed.IsRegulatorReport;
                mIsMOR = refreshed.IsMOR;
                mIsMain = refreshed.IsMain;
                mIsRejected = refreshed.IsRejected;
                mTitle = refreshed.Title;
                mIncidentNumber = refreshed.IncidentNumber;
                mIncidentTitle = refreshed.IncidentTitle;
                mIncidentReportSentDate.Text = refreshed.IncidentReportSentDate;
                mIncidentStatusID = refreshed.IncidentStatusID;
                mIncidentStatusName = refreshed.IncidentStatusName;
            }
        }

        /// <summary>
        /// Number is limited to 200 characters. ReportTypeID and ReportedByPersonID get
        /// ForeignKeyRequired with the labels "Type" and "Reported By Person", and the ReportedDate
        /// text is required under the label "Event Date". RecordedByPersonID has no rule.
        /// </summary>
        protected override void AddClientSideRules()
        {
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Number", "", 200));
            ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("ReportTypeID", "Type"));
            ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("ReportedByPersonID", "Reported By Person"));
            ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("ReportedDate", "Event Date"));
        }

        #endregion " CSLA Overrides "

    }
}
