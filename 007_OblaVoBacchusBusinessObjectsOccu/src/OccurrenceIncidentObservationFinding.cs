/*
 * Represents one observation-type finding as a child of an incident stage's findings collection. A
 * new instance starts with the current user as raiser and today as raised date. It can carry a
 * temporary number until AssignServerDefaults asks the parent collection for a permanent number on
 * the server. The server-side NumberUniqueRule then checks that number against the database and
 * bumps its last dash-separated part until the stored procedure reports no clash. Fetch,
 * GetParametersCollection and CopyValuesFrom map the same fields between the object, the data
 * reader and the stored procedure parameters.
 */
#pragma warning disable 0169
#pragma warning disable 0649
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Core.Components;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable, AuditLogFriendlyName("Number")]
    public class OccurrenceIncidentObservationFinding : OccurrenceIncidentFinding 
    {
        #region declarations
        private string mNumber = string.Empty;
        private string mDescription = string.Empty;
        private int mRaisedByPersonID = -1;
        private string mRaisedByPersonName = string.Empty;
        /// <summary>
        /// Constructed with emptyIsMin true, so an empty raised date is treated as the minimum date
        /// rather than the maximum.
        /// </summary>
        private SmartDate mRaisedDate = new SmartDate(true);
        private int mCreatedByPersonID = -1;
        /// <summary>
        /// A positive value marks an unsaved finding whose display number is provisional; -1 means
        /// none was set, and AssignServerDefaults sets it to 0 once it has been replaced.
        /// </summary>
        int mTempNumber = -1;
        #endregion

        #region constructors

        /// <summary>
        /// Gets a fresh ID and is marked as a child, so it is saved through its parent; SetDefaults
        /// then fills in the current user and today.
        /// </summary>
        private OccurrenceIncidentObservationFinding()
        {
            SetID(NewID);
            MarkAsChild();

            SetDefaults();
        }

        private void SetDefaults()
        {
            mRaisedByPersonID = IdentityUtils.GetCurrentUserID();
            mRaisedByPersonName = IdentityUtils.GetCurrentUserFullName();
            mRaisedDate.Text = DateTime.Today.ToShortDateString();
        }

        #endregion
            
        #region properties

        /// <summary>
        /// A positive temporary number takes priority; otherwise the part of Number after its last
        /// dash is returned, e.g. "OCC-12-3" gives "3".
        /// </summary>
        public override string FindingNumber
        {
            get 
            {
                if (mTempNumber > 0)
                {
                    return mTempNumber.ToString();
                }
                else
                {
                    return GetShortNumber();
                }
            }
        }

        [Visibility(VisibilityTargets.ViewOnly)]
        public string Number
        {
            get { return mNumber; }
        }

        [Visibility(VisibilityTargets.ViewOnly)]
        public override string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    PropertyHasChanged("Description");
                }
            }
        }

        [ReferenceTypeName("Person")]
        public override int RaisedByPersonID
        {
            get { return mRaisedByPersonID; }
            set
            {
                if (value != mRaisedByPersonID)
                {
                    mRaisedByPersonID = value;
                    PropertyHasChanged("RaisedByPersonID");
                }
            }
        }

        [Visibility(VisibilityTargets.ViewOnly)]
        [SystemKeyField("RaisedByPersonID")]
        public string RaisedByPersonName
        {
            get { return mRaisedByPersonName; }
            set
            {
                if (value != mRaisedByPersonName)
                {
                    mRaisedByPersonName = value;
                    PropertyHasChanged("RaisedByPersonName");
                }
            }
        }

        /// <summary>
        /// The getter applies the shared SmartDateFormat before returning the text, so the string
        /// can differ from what was assigned.
        /// </summary>
        public string RaisedDate
        {
            get
            {
                SmartDateFormat.ApplyFormat(ref mRaisedDate);
                return mRaisedDate.Text;
            }
            set
            {
                if (value != mRaisedDate.Text)
                {
                    mRaisedDate.Text = value;
                    PropertyHasChanged("RaisedDate");
                }
            }
        }

        [Visibility(VisibilityTargets.ViewOnly)]
        public override DateTime RaisedDateTime => mRaisedDate.Date;

        public override string RaisedBy => RaisedByPersonName;

        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    PropertyHasChanged("CreatedByPersonID");
                }
            }
        }

        public override FindingType FindingType => FindingType.Observation;

        public override string Type => Strings.SObservationFindingType;

        public override string Status => "";

        internal int TempNumber
        {
            get { return mTempNumber; }
            set { mTempNumber = value; }
        }
        #endregion

        #region methods

        public void UpdateTempNumber(int tempNumber)
        {
            mTempNumber = tempNumber; 
        }

        /// <summary>
        /// With no dash, LastIndexOf gives -1 and the whole string is returned; an empty Number
        /// gives an empty string.
        /// </summary>
        private string GetShortNumber()
        {
            int subIndexer = mNumber.LastIndexOf('-');
            return mNumber.Substring(subIndexer + 1, mNumber.Length - (subIndexer + 1)); 
        }

        /// <summary>
        /// Splits at the last dash and adds one to the numeric suffix, e.g. "OCC-12-3" becomes
        /// "OCC-12-4"; an empty Number is left as it is.
        /// </summary>
        private void IncrementNumber()
        {
            if (string.IsNullOrEmpty(mNumber) == false)
            {
                int subIndexer = mNumber.LastIndexOf('-');

                string prefix = mNumber.Substring(0, subIndexer);

                string suffix = GetShortNumber();

                if (string.IsNullOrEmpty(mNumber) == false)
                {
                    int solution = int.Parse(suffix);
                    solution = solution + 1;
                    mNumber = $"{prefix}-{solution}";
                }
            }
        }

        public override string DisplayValue
        {
            get
            {
                // Combines the parent stage's short number, this finding's number and the
                // description, e.g. stage "2", finding "3" and "Leak" give "2-3 - Leak".
                return string.Format("{0}-{1} - {2}", GetParentStage().ShortNumber, FindingNumber, mDescription);
            }
        }

        internal static OccurrenceIncidentObservationFinding NewOccurrenceIncidentObservationFinding()
        {
            return new OccurrenceIncidentObservationFinding();
        }

        /// <summary>
        /// Runs the normal constructor first, so the defaults it sets are then overwritten by the
        /// row values in Fetch.
        /// </summary>
        internal static OccurrenceIncidentObservationFinding GetOccurrenceIncidentObservationFinding(SafeDataReader reader)
        {
            OccurrenceIncidentObservationFinding finding = new OccurrenceIncidentObservationFinding();
            finding.Fetch(reader, true);
            return finding;
        }

        protected override void AssignServerDefaults()
        {
            // Swaps the temporary number for one issued by the parent findings collection, which
            // must be an OccurrenceIncidentFindingsCollection for the cast to succeed; resetting
            // to 0 stops FindingNumber from showing the temporary value.
            if (mTempNumber > 0)
            {
                mNumber = ((OccurrenceIncidentFindingsCollection)ParentCollection).GetPermanentObservationFindingNumber(mTempNumber);
                mTempNumber = 0;
            }

            // Only a finding that has no creator yet gets the current user, so loaded findings
            // keep their original creator.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            base.AssignServerDefaults();
        }

        protected override void AddClientSideRules()
        {
            // Client rules cap Number at 200 characters and Description at 2000, and require a
            // raiser and a raised date.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Number", 200));
            
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", 2000));

            ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("RaisedByPersonID"));

            ValidationRules.AddRule(CommonRules.StringRequired, "RaisedDate");
        }

        protected override void AddServerSideRules()
        {
            base.AddServerSideRules();

            ValidationRules.AddServerRule(CommonRules.StringRequired, "Number");
            // Registered after the required check on Number, so the uniqueness check works on a
            // number that should already be present.
            ValidationRules.AddServerRule(NumberUniqueRule, "Number");

            ValidationRules.AddServerRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("RaisedByPersonID"));
            ValidationRules.AddServerRule(CommonRules.StringRequired, "RaisedDate");
        }

        /// <summary>
        /// Never reports a broken rule: it returns true every time and instead changes the
        /// finding's Number until it is unique. Each pass sends the current Number and the
        /// finding's ID to the check procedure, and a result above zero increments the suffix and
        /// queries again. Two clashes, for example, turn "X-5" into "X-7".
        /// </summary>
        public static bool NumberUniqueRule(object target, RuleArgs e)
        {
            OccurrenceIncidentObservationFinding finding = (OccurrenceIncidentObservationFinding)target;
            int result;
            do
            {
                Collection<IDataParameter> parameterCollection = new Collection<IDataParameter>();

                parameterCollection.Add(ConnectionFactory.GetParameter("Number", finding.Number, string.Empty));

                parameterCollection.Add(ConnectionFactory.GetParameter("ID", finding.ID, string.Empty));
                result = (int)DatabaseHelper.ExecuteScalar("CheckOccurrenceIncidentFindingNumberUnique", parameterCollection, IdentityUtils.GetCurrentUserConnectionID());

                if (result > 0)
                    finding.IncrementNumber();
            } while (result > 0);

            return true;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The stage ID column becomes the parent ID, which GetParametersCollection later sends
            // back as StageID on insert.
            SetID(reader.GetInt32("ID"));
            mNumber = reader.GetString("Number");
            SetParentID(reader.GetInt32("StageID"));
            mDescription = reader.GetString("Description");
            mRaisedByPersonID = reader.GetInt32("RaisedByPersonID");
            mRaisedByPersonName = reader.GetString("RaisedByPersonName");
            mRaisedDate = reader.GetSmartDate("RaisedDate", mRaisedDate.EmptyIsMin);

            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Copies the 8-byte Version column into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            
            // Runs after the observation-specific fields are read, with textBased forced to true
            // whatever the caller passed.
            base.Fetch(reader, true);
        }

        protected override void ReFetch() { }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use only the base parameters; inserts and updates build the full set below.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> collection = new Collection<IDataParameter>();

            // Only an update sends ID, since an insert has no stored row to address yet.
            if (updateType == BusinessBaseUpdateType.Modify)
                collection.Add(ConnectionFactory.GetParameter("ID", ID));

            collection.Add(ConnectionFactory.GetParameter("Number", mNumber, string.Empty));
            collection.Add(ConnectionFactory.GetParameter("Description", mDescription, string.Empty));
            collection.Add(ConnectionFactory.GetParameter("RaisedByPersonID", mRaisedByPersonID));
            collection.Add(ConnectionFactory.GetParameter("RaisedDate", mRaisedDate.DBValue, null));
            
            // StageID and CreatedByPersonID are sent only on insert, so an update cannot move a
            // finding to another stage or change its creator.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                collection.Add(ConnectionFactory.GetParameter("StageID", ParentID));
                collection.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID));
            }

            return collection;
        }

        /// <summary>
        /// Description is taken from any finding type; the raiser, date, creator and number are
        /// copied only when the source is also an observation finding. The temporary number is
        /// never copied.
        /// </summary>
        protected override void CopyValuesFrom(OccurrenceIncidentFinding dbObj)
        {
            if (dbObj != null)
            {
                mDescription = dbObj.Description;

                if (dbObj is OccurrenceIncidentObservationFinding)
                {
                    OccurrenceIncidentObservationFinding observationFinding = (OccurrenceIncidentObservationFinding)dbObj;

                    mRaisedByPersonID = observationFinding.RaisedByPersonID;
                    mRaisedByPersonName = observationFinding.RaisedByPersonName;
                    mRaisedDate.Text = observationFinding.RaisedDate;

                    mCreatedByPersonID = observationFinding.CreatedByPersonID;

                    mNumber = observationFinding.Number;
                }
            }
        }

        /// <summary>
        /// Finds the server-side counterpart by this finding's ID, restricted to observation
        /// findings, within the parent stage's findings; with no parent, null is returned.
        /// </summary>
        protected override OccurrenceIncidentFinding GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return ((OccurrenceIncidentStage)parentServerObject).Findings.FindingByID(ID, FindingType.Observation);
            else
                return null;
        }
        #endregion
    }
}
