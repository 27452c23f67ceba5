/*
 * Defines one risk assessment held by an incident template: title, matrix choice and values,
 * comment, default action, owner and status, which are later copied onto a real incident's
 * assessment. The owner may be the sentinel CurrentUserOwnerID. That sentinel is saved as a null
 * owner plus a UseCurrentUserIDAsOwner flag, restored on fetch, and resolved only in
 * ApplyValuesTo. Custom serialization carries the fields and the new, dirty and deleted state
 * between client and server. GetServerObject matches a client object to its server copy by
 * database ID or temp ID, depending on mFetchedFromDB, and GetParametersCollection supplies the
 * insert and update parameters.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Administration;



namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    /// <summary>
    /// OccurrenceIncidentTemplateRiskAssessment (editable child object).
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="OccurrenceIncidentTemplateRiskAssessmentsCollection"/> collection.
    /// </remarks>
    [Serializable()]
    public partial class OccurrenceIncidentTemplateRiskAssessment : OccurrenceIncidentTemplateRiskAssessmentBase<OccurrenceIncidentTemplateRiskAssessment>, System.Runtime.Serialization.ISerializable, IRiskAssessment
    {

        /// <summary>
        /// Sentinel owner meaning whoever applies the template. ApplyValuesTo replaces it with the
        /// current user or the parent incident's owner, and the database stores it as
        /// UseCurrentUserIDAsOwner instead of an ID.
        /// </summary>
        public const int CurrentUserOwnerID = int.MinValue;

        /// <summary>
        /// Carried through the copy constructor and serialization; the shown owner logic tests
        /// mOwnerPersonID against the sentinel rather than this field.
        /// </summary>
        private bool mUseCurrentUserOwnerID;

        /// <summary>
        /// Set by GetOccurrenceIncidenTemplateRiskAssessment; GetServerObject uses it to choose
        /// between ID and mTempID.
        /// </summary>
        private bool mFetchedFromDB = false;

        #region Business Methods

        #region [ID Management]

        /// <summary>
        /// Position-based ID for items not yet saved, kept apart from ID so that it survives
        /// serialization and lets GetServerObject find the server copy.
        /// </summary>
        private int mTempID;

        /// <summary>
        /// Sets both the temp ID and the business ID, so an unsaved item is found by ItemByID under
        /// the same value.
        /// </summary>
        internal void SetTempID(int value)
        {
            mTempID = value;
            SetID(value);
        }
        #endregion


        #region [Matrix]

        #region XAxisTitle

        /// <summary>
        /// Alias over the base MatrixXAxisTitle, which GetParametersCollection persists as the
        /// MatrixXAxisTitle parameter.
        /// </summary>
        public string XAxisTitle
        {
            get { return MatrixXAxisTitle; }
            set { MatrixXAxisTitle = value; }
        }

        #endregion

        #region YAxisTitle

        /// <summary>
        /// Alias over the base MatrixYAxisTitle, persisted as the MatrixYAxisTitle parameter.
        /// </summary>
        public string YAxisTitle
        {
            get { return MatrixYAxisTitle; }
            set { MatrixYAxisTitle = value; }
        }

        #endregion

        #region ClearMatrixValues

        /// <summary>
        /// Blanks the four values covered by the required-field rules. With RiskValue empty,
        /// ApplyValuesTo no longer stamps a performed date on the incident copy.
        /// </summary>
        public void ClearMatrixValues()
        {
            MatrixUsed = "";
            MatrixXValue = "";
            MatrixYValue = "";
            RiskValue = "";
        }

        #endregion

        #region HasPerformedDate

        /// <summary>
        /// A template item has no performed date of its own; ApplyValuesTo sets the date only on
        /// the incident assessment.
        /// </summary>
        public bool HasPerformedDate
        {
            get { return false; }
        }

        #endregion

        #endregion

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentTemplateRiskAssessment NewOccurrenceIncidentTemplateRiskAssessment()
        {
            return new OccurrenceIncidentTemplateRiskAssessment();
        }

        /// <summary>
        /// Returns an unsaved copy carrying the content fields; the copy constructor shows what is
        /// left out.
        /// </summary>
        internal static OccurrenceIncidentTemplateRiskAssessment NewOccurrenceIncidentTemplateRiskAssessment(OccurrenceIncidentTemplateRiskAssessment existing)
        {
            return new OccurrenceIncidentTemplateRiskAssessment(existing);
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Private so that creation goes through the factories; MarkAsChild makes the object save
        /// as part of its parent.
        /// </summary>
        private OccurrenceIncidentTemplateRiskAssessment()
        {
            /* require use of factory method */
            MarkAsChild();
        }


        /// <summary>
        /// Copies content but not the ID, mTempID, mFetchedFromDB or the axis titles, so the copy
        /// is a fresh child that needs its own ID.
        /// </summary>
        private OccurrenceIncidentTemplateRiskAssessment(OccurrenceIncidentTemplateRiskAssessment existing) : this()
        {
            this.mTitle = existing.Title;

            this.mOwnerPersonID = existing.OwnerPersonID;
            this.mMatrixUsed = existing.MatrixUsed;
            this.mMatrixXValue = existing.MatrixXValue;
            this.mMatrixYValue = existing.MatrixYValue;
            this.mRiskValue = existing.RiskValue;

            this.mComment = existing.Comment;

            this.mDefaultActionID = existing.DefaultActionID;
            
            this.mUseCurrentUserOwnerID = existing.mUseCurrentUserOwnerID;
			this.mStatus = existing.Status;
            this.mRiskAssessmentMatrixID = existing.RiskAssessmentMatrixID;
        }


        #region Serialise\Deserialise Code

        public OccurrenceIncidentTemplateRiskAssessment(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this()
        {
			// The object is marked old first. The IsNew, IsDirty and IsDeleted entries only switch
			// states on when true, so an entry holding false leaves the state set by MarkOld in
			// place.
			MarkOld();
			
            SafeDeserialize(info);
        }

        /// <summary>
        /// Each known key sets its field, and any other key, including Version, is ignored. Key
        /// names must match GetObjectData; note that SuggestedActionID is the key for
        /// mDefaultActionID.
        /// </summary>
        private void SafeDeserialize(System.Runtime.Serialization.SerializationInfo info)
        {
            System.Runtime.Serialization.SerializationInfoEnumerator dataToSerialise = info.GetEnumerator();
            dataToSerialise.Reset();
            while (dataToSerialise.MoveNext())
            {
                System.Runtime.Serialization.SerializationEntry entry = dataToSerialise.Current;
                string name = entry.Name;

                switch (name)
                {
                    case "Title":
                        mTitle = info.GetString("Title");
                        break;
                    case "MatrixUsed":
                        mMatrixUsed = info.GetString("MatrixUsed");
                        break;
                    case "MatrixXValue":
                        mMatrixXValue = info.GetString("MatrixXValue");
                        break;
                    case "MatrixYValue":
                        mMatrixYValue = info.GetString("MatrixYValue");
                        break;
                     case "RiskValue":
                        mRiskValue = info.GetString("RiskValue");
                        break;
                     case "Comment":
                        mComment = info.GetString("Comment");
                        break;

                    case "SuggestedActionID":
                        mDefaultActionID = info.GetInt32("SuggestedActionID");
                        break;
                    case "OwnerPersonID":
                        mOwnerPersonID = info.GetInt32("OwnerPersonID");
                        break;
                    case "mTempID":
                        mTempID = info.GetInt32("mTempID");
                        break;
                    case "ID":
                        SetID(info.GetInt32("ID"));
                        break;
                    case "IsDirty":
                        bool isDirty = info.GetBoolean("IsDirty");
                        if (isDirty)
                        {
                            MarkDirty();
                        }
                        break;
                    case "IsNew":
                        bool isNew = info.GetBoolean("IsNew");
                        if (isNew)
                        {
                            MarkNew();
                        }
                        break;
                    case "IsDeleted":
                        bool isDeleted = info.GetBoolean("IsDeleted");
                        if (isDeleted)
                        {
                            MarkDeleted();
                        }
                        break;
                    case "mFetchedFromDB":
                        mFetchedFromDB = info.GetBoolean("mFetchedFromDB");
                        break;
                        case "mUseCurrentUserOwnerID":
                        mUseCurrentUserOwnerID = info.GetBoolean("mUseCurrentUserOwnerID");
                        break;
                    case "Status":
                        // Status travels as an int and is cast back to MatrixStatusEnum.
                        mStatus = (MatrixStatusEnum)info.GetInt32("Status"); 
                        break;
                    case "mRiskAssessmentMatrixID":
                        mRiskAssessmentMatrixID = info.GetInt32("mRiskAssessmentMatrixID"); 
                        break;
                }
            }
        }
        #endregion


        /// <summary>
        /// Adds the required-field rule to each of the four matrix properties; the rule's own logic
        /// lives in RiskAssessmentRules.
        /// </summary>
        protected override void AddClientSideRules()
        {
            base.AddClientSideRules();

            ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "MatrixUsed");
            ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "MatrixXValue");
            ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "MatrixYValue");
            ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule, "RiskValue");
            
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// mFetchedFromDB is written first, then content and state. Every key here needs a matching
        /// case in SafeDeserialize to be read back.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("mFetchedFromDB", mFetchedFromDB);
            info.AddValue("Version", 1);
            info.AddValue("Title", mTitle);
            info.AddValue("MatrixUsed", mMatrixUsed);
            info.AddValue("MatrixXValue", mMatrixXValue);
            info.AddValue("MatrixYValue", mMatrixYValue);
            info.AddValue("RiskValue", mRiskValue);
            info.AddValue("Comment", mComment);
            info.AddValue("SuggestedActionID", mDefaultActionID);
            info.AddValue("OwnerPersonID", mOwnerPersonID);
            info.AddValue("ID", this.ID);
            info.AddValue("IsDirty", IsDirty);
            info.AddValue("IsNew", IsNew);
            info.AddValue("IsDeleted", IsDeleted);
            info.AddValue("mTempID", mTempID);
            info.AddValue("mUseCurrentUserOwnerID", mUseCurrentUserOwnerID);
            
            info.AddValue("Status", (int)mStatus);
            info.AddValue("mRiskAssessmentMatrixID", mRiskAssessmentMatrixID); 

        }

        #endregion

        #region [Data Access Code]

        /// <summary>
        /// Copies the template values onto a new incident assessment and settles what a template
        /// cannot know in advance: the owner, the performed date and the creator.
        /// </summary>
        internal void ApplyValuesTo(OccurrenceIncidentRiskAssessment newAssessment)
        {
            newAssessment.Title = mTitle;
            newAssessment.MatrixUsed = mMatrixUsed;
            newAssessment.MatrixXValue = mMatrixXValue;
            newAssessment.MatrixYValue = mMatrixYValue;
            newAssessment.RiskValue = mRiskValue;
            newAssessment.Comment = mComment;
            newAssessment.DefaultActionID = mDefaultActionID;
            newAssessment.RiskAssessmentMatrixID = this.RiskAssessmentMatrixID;
            
            // Owner
            if (mOwnerPersonID != CurrentUserOwnerID)
            {
                newAssessment.OwnerPersonID = mOwnerPersonID;
            }
            else
            {
                // Sentinel owner: a new incident gets the current user, while an existing incident
                // passes on its own owner.
                OccurrenceIncident parentIncident = newAssessment.GetParentIncident(); ; 
                newAssessment.OwnerPersonID = (parentIncident.IsNew) ? IdentityUtils.GetCurrentUserID() : parentIncident.OwnerPersonID;
            }

            // Performed Date
            if (!string.IsNullOrEmpty(mRiskValue))
            {
                // A risk value already set in the template counts as performed now, and the date
                // is stored as the string form of the local time.
                newAssessment.PerformedDate = System.DateTime.Now.ToString();
            }

            // Keeps an existing creator and fills in the current user only when none is set (0 or
            // negative).
            if (newAssessment.CreatedByPersonID <= 0)
            {
                newAssessment.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
        }

        /// <summary>
        /// Finds the server-side copy under the server parent: database-loaded items by ID, others
        /// by the temp ID they were given on the client.
        /// </summary>
        protected override OccurrenceIncidentTemplateRiskAssessment GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            OccurrenceIncidentTemplate serverParent = (OccurrenceIncidentTemplate)parentServerObject;
            if (mFetchedFromDB)
            {
                return serverParent.RiskAssessments.ItemByID(this.ID);
            }
            return serverParent.RiskAssessments.ItemByID(this.mTempID);
        }


        /// <summary>
        /// Fetch reads the row, and the flag then marks the item as database-loaded for
        /// GetServerObject and for serialization.
        /// </summary>
        public static OccurrenceIncidentTemplateRiskAssessment GetOccurrenceIncidenTemplateRiskAssessment(Csla.Data.SafeDataReader reader)
        {
            OccurrenceIncidentTemplateRiskAssessment result = NewOccurrenceIncidentTemplateRiskAssessment();
            result.Fetch(reader, true);
            result.mFetchedFromDB = true;
            return result;
        }

        /// <summary>
        /// After the base reads the shared columns, a true UseCurrentUserIDAsOwner replaces the
        /// stored owner with the sentinel, reversing what GetParametersCollection writes.
        /// </summary>
        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            base.FetchViaColumnNames(reader);
            SetID(reader.GetInt32("ID"));
            if (reader.GetBoolean("UseCurrentUserIDAsOwner"))
            {
                mOwnerPersonID = OccurrenceIncidentTemplateRiskAssessment.CurrentUserOwnerID;
            }
        }

        /// <summary>
        /// Insert and Modify build the full list: Modify identifies the row by ID, and Insert links
        /// it to the parent template by TemplateID. Other update types use the base class's
        /// parameters.
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add((updateType == BusinessBaseUpdateType.Modify) ? ConnectionFactory.GetParameter("ID", this.ID, -1, "Sql") : ConnectionFactory.GetParameter("TemplateID", this.ParentID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("Title", mTitle, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("MatrixUsed", mMatrixUsed, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("MatrixXValue", mMatrixXValue, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("MatrixYValue", mMatrixYValue, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("RiskValue", mRiskValue, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("Comment", mComment, string.Empty, "Sql"));
                // A real owner ID, or null for -1 and for the sentinel.
                parameters.Add(ConnectionFactory.GetParameter("OwnerPersonID", GetOwnerPersonID(), null, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("DefaultActionID", mDefaultActionID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("MatrixXAxisTitle", mMatrixXAxisTitle, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("MatrixYAxisTitle", mMatrixYAxisTitle, string.Empty, "Sql"));
                // True exactly when the owner is the sentinel, which is how FetchViaColumnNames
                // restores it.
                parameters.Add(ConnectionFactory.GetParameter("UseCurrentUserIDAsOwner", (mOwnerPersonID == CurrentUserOwnerID), null, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("Status", (int)mStatus, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("RiskAssessmentMatrixID", mRiskAssessmentMatrixID, -1, "Sql"));
            }
            else
            {
                return base.GetParametersCollection(updateType);
            }

            return parameters;
        }

        /// <summary>
        /// For example, 42 gives 42, -1 gives null, and int.MinValue gives null, leaving the
        /// UseCurrentUserIDAsOwner parameter to carry its meaning.
        /// </summary>
        private int? GetOwnerPersonID()
        {
            return (mOwnerPersonID != -1) ?
                (mOwnerPersonID != CurrentUserOwnerID) ?
                    (int?)mOwnerPersonID :
                    null :
                null;
        }
        #endregion

        #region IRiskAssessment members

        /// <summary>
        /// Held only in memory: GetObjectData, the copy constructor and the parameters do not
        /// include it.
        /// </summary>
        public string RiskPerspectives{ get; set; }

        #endregion

    }
}
