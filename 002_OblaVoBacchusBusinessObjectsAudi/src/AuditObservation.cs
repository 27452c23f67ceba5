/*
 * Represents an observation finding on an audit, a child object kept in the audit's findings
 * collection alongside other IFinding types. It has no workflow: Status always returns "na",
 * OccurrenceIncidentID returns -1 and CanClose returns true. Client defaults fill in the raiser
 * and the raised date at construction. On save, server defaults assign a sequential observation
 * number. The findings collection proposes a candidate, and the database is probed inside the save
 * transaction that DoBeforeUpdate captures. Parameters for insert and modify are built from the
 * fields, and CopyValuesTo reloads the fields from the matching server-side object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CSLA;
using CSLA.Data;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// All words and labels in this class should have a dual meaning in UI as "Observation Reference No." with previous meaning left as the label for the id field.
    /// </summary>
    [Serializable()]
    public class AuditObservation : Common.BacchusBusinessBase, IFinding
    {
        /// <summary>
        /// Returned by Status for every observation.
        /// </summary>
        private const string NotApplicable = "na";
        private const int NumberLength = 200;
        #region constructors and factory methods
        /// <summary>
        /// Every constructor marks the object as a child and applies client defaults. A fetched
        /// observation therefore first gets the current user and today's date, which Fetch then
        /// overwrites.
        /// </summary>
        private AuditObservation()
        {
            MarkAsChild();
            AssignClientDefaults();
        }

        /// <summary>
        /// Used by NewAuditObservation with a fresh Session2 ID.
        /// </summary>
        private AuditObservation(int ID)
            : this()
        {
            SetID(ID);
        }

        #endregion

        #region properties
        public AuditFindingType AuditFindingType  //not appropriate in this context
        {
            // Always Observation, which GetServerObject also uses to pick this item out from the
            // parent's findings.
            get { return AuditFindingType.Observation; }
        }

        public int OccurrenceIncidentID
        {
            // -1 means no occurrence incident is linked, and an observation never has one.
            get { return -1; }
        }

        public string Type
        {
            get { return Strings.GetResourceString("ObservationTypeLabel"); }
        }

        /// <summary>
        /// This field is potentially going to hold text for the user.
        /// </summary>
        [Attributes.Visibility(Attributes.VisibilityTargets.HistoryGrid)]
        public string Number
        {
            get
            {
                // A number of zero or below, including the unassigned -1, shows as an empty
                // string. An unsaved observation therefore has an empty Number and an empty
                // FriendlyName.
                if (mNumber <= 0)
                    return string.Empty;
                return mNumber.ToString();
            }
        }

        /// <summary>
        /// Details to be stored along with the Observation.
        /// </summary>
        [Attributes.Visibility(Attributes.VisibilityTargets.HistoryGrid)]
        public string Details
        {
            get { return mDetails; }
            set
            {
                // Like the other setters here, this one marks the object dirty and raises a
                // notification only when the value actually changes.
                if (value != mDetails)
                {
                    mDetails = value;
                    MarkDirtyNotify("Details", mDetails);
                }
            }
        }

        public string Status
        {
            get { return NotApplicable; }
        }

        public bool CanClose
        {
            get { return true; }
        }

        public int RaisedFromQuestionID
        {
            get { return mRaisedFromQuestionID; }
            set
            {
                if (value != mRaisedFromQuestionID)
                {
                    mRaisedFromQuestionID = value;
                    MarkDirtyNotify("RaisedFromQuestionID", mRaisedFromQuestionID);
                }
            }
        }

        public string RaisedFromQuestion
        {
            // Read-only, and set only by Fetch and CopyValuesTo from the stored question
            // description.
            get { return mRaisedByQuestionDescription; }
        }

        public void Detach()
        {
            // Both Detach and DeleteFinding only remove the observation from its parent
            // collection.
            RemoveFromCollection();
        }

        public void DeleteFinding()
        {
            RemoveFromCollection();
        }

        public int AuditID
        {
            // The owning audit ID is the parent ID, which Fetch sets from the AuditID column.
            get { return ParentID; }
        }

        public int RaisedByPersonID
        {
            get { return mRaisedByPersonID; }
            set
            {
                if (value != mRaisedByPersonID)
                {
                    mRaisedByPersonID = value;
                    MarkDirtyNotify("RaisedByPersonID", mRaisedByPersonID);
                }
            }
        }

        [Attributes.Visibility(Attributes.VisibilityTargets.HistoryGrid), Attributes.SystemKeyField("RaisedByPersonID")]
        public string RaisedByPersonName
        {
            get { return mRaisedByPersonName; }
        }

        public string DateRaised
        {
            get { return mDateRaised.Text; }
            set
            {
                // The comparison is made on text, so a differently formatted string for the same
                // date still counts as a change and marks the object dirty.
                if (value != mDateRaised.Text)
                {
                    mDateRaised.Text = value;
                    MarkDirtyNotify("DateRaised", mDateRaised);
                }
            }
        }

        [Attributes.Visibility(Attributes.VisibilityTargets.HistoryGrid)]
        public DateTime DateRaisedDateTime
        {
            get { return mDateRaised.Date; }
        }

        [Attributes.Visibility(Attributes.VisibilityTargets.HistoryGrid)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        /// <summary>
        /// Removes this object from its parent AuditFindingsCollection.
        /// </summary>
        public void RemoveFromCollection()
        {
            // An observation whose parent is not an AuditFindingsCollection is left where it is,
            // without error.
            AuditFindingsCollection parentCollection = Parent as AuditFindingsCollection;

            if (parentCollection != null)
            {
                parentCollection.Remove(this);
            }
        }

        #endregion

        #region business methods
        
        /// <summary>
        /// This is its number that is with all the other findings. This will be used for the ID for sorting in the DataGrid;
        /// </summary>
        internal int ObsNumber
        {
            get
            {
                // The raw number, which stays -1 until AssignServerDefaults assigns one. Unlike
                // Number, it keeps values below one.
                return mNumber;
            }
        }

        public Audit GetParentAudit()
        {
            // Null when detached; otherwise the findings collection resolves the audit.
            if (Parent != null)
                return (Parent as AuditFindingsCollection).GetParentAudit();
            return null;
        }

        /// <summary>
        /// This checks the AuditFindingsCollection to get an automatically created
        /// IncrementalID. It's only done once - when the object gets inserted - so that the number
        /// remains fairly constant (unless users go deleting
        /// Observations).
        /// 
        /// </summary>
        private void GetObservationNumber()
        {
            // Starts from the collection's candidate and adds one until
            // CheckAuditObservationNumber returns 0 for this audit ID and number. For example,
            // candidate 3 with 3 and 4 already taken ends at 5.
            AuditFindingsCollection cmColl = Parent as AuditFindingsCollection;
            mNumber = cmColl.GetObservationNumber();
            int found = 0;
            do {
                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                // Each probe runs on the transaction that DoBeforeUpdate stored, so this method
                // works only during an update, when that field is set.
                found = (int)helper.ExecuteScalar(mCheckNumberTransaction, "CheckAuditObservationNumber", base.ParentID, mNumber);
                if (found > 0) {
                    mNumber += 1;
                }
            } while (found > 0);

        }

        /// <summary>
        /// NonSerialized and NotUndoable keep the live transaction out of serialization and out of
        /// the undo snapshots.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        IDbTransaction mCheckNumberTransaction;
        protected override void DoBeforeUpdate(Common.UpdateEventArgs args)
        {
            // Captured before the base call, so the transaction is already set for any step the
            // base update runs, including number assignment.
            mCheckNumberTransaction = args.Transaction;
            base.DoBeforeUpdate(args);
        }

        #endregion

        #region data access

        internal static AuditObservation NewAuditObservation()
        {
            // A new observation gets a fresh session ID, and its number stays -1 until it is
            // saved.
            return new AuditObservation(Session2.NewID);
        }

        internal static AuditObservation GetAuditObservation(SafeDataReader reader)
        {
            AuditObservation newAuditChecklistQuestion = new AuditObservation();
            newAuditChecklistQuestion.Fetch(reader);
            return newAuditChecklistQuestion;
        }

        //load
        private void Fetch(SafeDataReader reader)
        {
            // Replaces the constructor defaults with stored values, including the same 8-byte
            // Version copy into VersionString.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("AuditID"));

            mRaisedByPersonID = reader.GetInt32("RaisedByPersonID");
            mRaisedByPersonName = reader.GetString("RaisedByPersonName");
            mDateRaised = reader.GetSmartDate("DateRaised", mDateRaised.EmptyIsMin);
            mNumber = reader.GetInt32("Number");
            mDetails = reader.GetString("Details");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mRaisedFromQuestionID = reader.GetInt32("RaisedFromQuestionID");
            mRaisedByQuestionDescription = reader.GetString("RaisedFromQuestionDescription");
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // MarkOld flags the object as persisted, so the next save is a modify rather than an
            // insert.
            MarkOld();
        }

        protected override Common.BacchusBusinessBase GetServerObject(Common.BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Looks up the matching observation among the parent audit's findings by ID and
                // finding type, and returns null without a parent object.
                return ((Audit)parentServerObject).AuditFindingsCollection.IFindingByID(ID, AuditFindingType.Observation) as AuditObservation;
            }
            return null;
        }

        protected override void CopyValuesTo(Common.BacchusBusinessBase dbObj)
        {
            // Values flow from dbObj into this observation. Every stored field is copied except
            // the ID, parent, creator and version.
            AuditObservation observation = dbObj as AuditObservation;
            if (observation != null)
            {

                mRaisedByPersonID = observation.RaisedByPersonID;
                mRaisedByPersonName = observation.RaisedByPersonName;
                mDateRaised.Text = observation.DateRaised;
                mNumber = observation.mNumber;
                mDetails = observation.Details;
                mRaisedFromQuestionID = observation.mRaisedFromQuestionID;
                mRaisedByQuestionDescription = observation.mRaisedByQuestionDescription;

            }
        }

        protected override void AssignClientDefaults()
        {
            // -1 marks an unset raiser, which is replaced by the current user.
            if (mRaisedByPersonID == -1)
                mRaisedByPersonID = Common.IdentityUtils.GetCurrentUserID();

            // An empty raised date becomes today in the "g" format, so the time part is midnight.
            if (mDateRaised.IsEmpty)
                mDateRaised.Text = DateTime.Today.ToString("g");

            base.AssignClientDefaults();
        }

        protected override void AssignServerDefaults()
        {
            // A number is assigned only while it is still -1, so a saved observation keeps its
            // number on later saves.
            if (mNumber == -1)
                GetObservationNumber();

            // The creator is filled in only when still unset, at save time on the server side.
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = Common.IdentityUtils.GetCurrentUserID();

            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(Common.BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameters unchanged.
            if (updateType == Common.BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            System.Collections.ArrayList sqlParameters = new System.Collections.ArrayList();

            // Modify adds @ID first. Both insert and modify then send the audit, raiser, date,
            // number, trimmed details and source question.
            if (updateType == Common.BusinessBaseUpdateType.Modify)
                sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@ID", base.ID));

            sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@AuditID", AuditID));
            sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@RaisedByPersonID", mRaisedByPersonID));
            sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@DateRaised", mDateRaised.DBValue, null));
            sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@Number", mNumber, -1));
            sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@Details", mDetails.Trim(), string.Empty));
            sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@RaisedFromQuestionID", mRaisedFromQuestionID, -1));

            // The creator is written only on insert, so a modify never changes it.
            if (updateType == Common.BusinessBaseUpdateType.Insert)
                sqlParameters.Add(DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID));

            return (IDataParameter[])sqlParameters.ToArray(typeof(IDataParameter));
        }


        /// <summary>
        /// Empty, so a refetch request leaves the current values in place.
        /// </summary>
        protected override void ReFetch()
        {
            ////do nothing
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(base.ID);
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public Criteria(int ID)
                : base(typeof(AuditObservation))
            {
                mID = ID;
            }
        }

        #endregion

        public override string FriendlyName
        {
            // Uses Number, so an unnumbered observation has an empty friendly name.
            get { return Number; }
        }


        /// <summary>
        /// -1 and empty strings mark unset values; AssignClientDefaults and AssignServerDefaults
        /// test for exactly these.
        /// </summary>
        int mRaisedByPersonID = -1;
        string mRaisedByPersonName = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum date, matching the EmptyIsMin value
        /// passed on fetch.
        /// </summary>
        SmartDate mDateRaised = new SmartDate(true);
        int mNumber = -1;
        string mDetails = string.Empty;
        int mCreatedByPersonID = -1;
        int mRaisedFromQuestionID = -1;
        string mRaisedByQuestionDescription = string.Empty;

    }
}
