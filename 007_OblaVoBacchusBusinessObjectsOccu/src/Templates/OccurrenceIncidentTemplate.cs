/*
 * Models an occurrence incident template: its stages, stage workflows, classifications, risk
 * assessments and per-location ownerships, loaded from and saved to the database and copied onto
 * new incidents by ApplyValuesTo. A template row is read in one of two forms: relational, with
 * each child collection in its own result set, or legacy, with four child collections serialized
 * into a single ChildData blob. A legacy read sets mUpgrading, which makes AfterFetch mark the
 * object dirty, DoBeforeUpdate mark the children for upgrade, and DoAfterUpdate clear the flag
 * once saved. Every insert or modify passes IsRelational as true. Observer notifications from the
 * child collections keep the workflows and the ownership entries in line with stages, actions and
 * risk assessments as they are edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using RecordsCount = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    /// <summary>
    /// Template whose stages, workflows, classifications and risk assessments are copied into an
    /// occurrence incident by ApplyValuesTo. Location ownerships can override the owner for one
    /// location.
    /// </summary>
    [Serializable()]
    [Register(OblaVo.Observer.Constants.CAllEvents)]
    public class OccurrenceIncidentTemplate : OccurrenceIncidentTemplateBase<OccurrenceIncidentTemplate>, IContainsAssignedReferenceItems 
    {
          #region Domain Methods

        /// <summary>
        /// Gives the IContainsAssignedReferenceItems view of the template's assigned types. It
        /// returns the base class's AssignedTypes list as it is.
        /// </summary>
        public IAssignedReferenceItemsCollection AssignedItems
        {
            get { return AssignedTypes; }
        }

        public string AssignedTypeName
        {
            get { return "Occurrence Type"; }
        }

        #region Fields

        /// <summary>
        /// Cached number of assigned types. It is only trusted while mAssignedTypesCountIsValid is
        /// true. That flag is set by AssignedTypesCount and DoGetLazyLoadData, copied by
        /// CopyValuesFrom, and cleared by ResetCalculatedValues and by a fresh LoadAssignedTypes.
        /// </summary>
        private int mAssignedTypesCount;
        private bool mAssignedTypesCountIsValid;

        /// <summary>
        /// Each child collection carries the same observer Register attribute as the class, and the
        /// constructor calls RegisterAndSubscribe. OnNotification handles the stage, action,
        /// risk-assessment, location and IsDirty events these collections raise.
        /// </summary>
        [Register(OblaVo.Observer.Constants.CAllEvents)]
        private OccurrenceIncidentTemplateStagesCollection mStages = OccurrenceIncidentTemplateStagesCollection.NewOccurrenceIncidentTemplateStagesCollection();

        [Register(OblaVo.Observer.Constants.CAllEvents)]
        private OccurrenceIncidentTemplateStageWorkflowsCollection mStageWorkflows = OccurrenceIncidentTemplateStageWorkflowsCollection.NewOccurrenceIncidentTemplateStageWorkflowsCollection();

        [Register(OblaVo.Observer.Constants.CAllEvents)]
        private OccurrenceIncidentTemplateClassificationsCollection mClassifications = OccurrenceIncidentTemplateClassificationsCollection.NewOccurrenceIncidentTemplateClassificationsCollection();

        [Register(OblaVo.Observer.Constants.CAllEvents)]
        private OccurrenceIncidentTemplateRiskAssessmentsCollection mRiskAssessments = OccurrenceIncidentTemplateRiskAssessmentsCollection.NewOccurrenceIncidentTemplateRiskAssessmentsCollection();

        [Register(OblaVo.Observer.Constants.CAllEvents)]
        private OccurrenceIncidentTemplateOwnershipsCollection mOwnerships = OccurrenceIncidentTemplateOwnershipsCollection.NewOccurrenceIncidentTemplateOwnershipsCollection();

        /// <summary>
        /// True when child data lives in separate relational result sets, false when it comes from
        /// the serialized ChildData blob. It is set true on insert and before an upgrade save, and
        /// DoUpdateChildCollections only writes children when it is true or the object is new.
        /// </summary>
        private bool mIsRelationalTemplate;

        /// <summary>
        /// When false, a legacy-blob fetch skips the database lookup of classification display
        /// values. DataPortal_Fetch clears it for ConcurrencyCriteria, and GetServerObject clears
        /// it around its base call.
        /// </summary>
        private bool mResolveClassificationValues = true;

        #endregion

        #region Constructor

        /// <summary>
        /// A new template gets a new ID and starts with the Open status.
        /// </summary>
        private OccurrenceIncidentTemplate()
        {
            SetID(NewID);

            mStatusID = (int)SystemOccurrenceIncidentStatus.Open;

            RegisterAndSubscribe();
        }

        /// <summary>
        /// Copy constructor. this() runs first, so the copy gets its own new ID and Open status
        /// before the owner, status and target duration are overwritten. Ownerships are not copied,
        /// so the copy starts with the empty ownership collection from its field initialiser.
        /// </summary>
        private OccurrenceIncidentTemplate(OccurrenceIncidentTemplate existing) : this()
        {
            mOwnerPersonID = existing.OwnerPersonID;
            mOwnerPersonName = existing.OwnerPersonName;
            mStatusID = existing.StatusID;
            mStatusName = existing.StatusName;
            mTargetDateDuration = existing.TargetDateDuration;

            mClassifications.Add(existing.Classifications);
            mRiskAssessments.Add(existing.RiskAssessments);
            mStages.Add(existing.Stages);
            mStageWorkflows.Add(existing.StageWorkflows);
        }

        #endregion
        #endregion
        #region Properties

        public OccurrenceIncidentTemplateStagesCollection Stages
        {
            get { return mStages; }
        }

        public OccurrenceIncidentTemplateStageWorkflowsCollection StageWorkflows
        {
            get { return mStageWorkflows; }
        }

        public OccurrenceIncidentTemplateClassificationsCollection Classifications
        {
            get { return mClassifications; }
        }

        public OccurrenceIncidentTemplateRiskAssessmentsCollection RiskAssessments
        {
            get { return mRiskAssessments; }
        }

        public OccurrenceIncidentTemplateOwnershipsCollection Ownership
        {
            get { return mOwnerships; }
        }

        /// <summary>
        /// Lazily computed. On the first read, or after the cache was invalidated, it loads the
        /// assigned types and caches their count. Later reads return the cached value without
        /// touching the list.
        /// </summary>
        public int AssignedTypesCount
        {
            get
            {
                if (!mAssignedTypesCountIsValid)
                {
                    LoadAssignedTypes();
                    mAssignedTypesCount = AssignedTypes.Count;
                    mAssignedTypesCountIsValid = true;
                }

                return mAssignedTypesCount;
            }
        }

        #endregion
        #region Business Logic

        /// <summary>
        /// Loads only when the list is still null, so repeated calls do not reload. A real load
        /// invalidates the cached count so that the next AssignedTypesCount read recounts from the
        /// loaded list.
        /// </summary>
        public override void LoadAssignedTypes()
        {
            if (mAssignedTypes == null)
            {
                base.LoadAssignedTypes();
                mAssignedTypesCountIsValid = false;
            }
        }
        #endregion
        #region Csla Overrides

        /// <summary>
        /// Drops the cached assigned-types count along with the base class's calculated values.
        /// </summary>
        protected override void ResetCalculatedValues()
        {
            mAssignedTypesCountIsValid = false;
            base.ResetCalculatedValues();
        }

        /// <summary>
        /// Carries the refreshed object's cached count and its validity flag across before the base
        /// copy runs.
        /// </summary>
        protected override void CopyValuesFrom(OccurrenceIncidentTemplate refreshed)
        {
            mAssignedTypesCountIsValid = refreshed.mAssignedTypesCountIsValid;
            mAssignedTypesCount = refreshed.mAssignedTypesCount;

            base.CopyValuesFrom(refreshed);
        }

        /// <summary>
        /// Forces a copy whenever the cached-count validity differs. For example, if this object
        /// has no valid count but the database object has one, the copy picks up that count.
        /// </summary>
        protected override bool AlwaysCopyFrom(OccurrenceIncidentTemplate dbObj)
        {
            return (mAssignedTypesCountIsValid != dbObj.mAssignedTypesCountIsValid);
        }

        protected override ModuleKey Module
        {
           get { return ModuleKey.Occurrences; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.PBCT; }
        }

        public static OccurrenceIncidentTemplate NewOccurrenceIncidentTemplate()
        {
            return new OccurrenceIncidentTemplate();
        }

        public static OccurrenceIncidentTemplate NewOccurrenceIncidentTemplate(OccurrenceIncidentTemplate existing)
        {
            return new OccurrenceIncidentTemplate(existing);
        }

        /// <summary>
        /// Fetches through the session object cache, keyed by a DefaultCriteria for this ID and
        /// type.
        /// </summary>
        public static OccurrenceIncidentTemplate GetOccurrenceIncidentTemplate(int id)
        {
            return (OccurrenceIncidentTemplate)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentTemplate)));
        }

        /// <summary>
        /// Builds a template from the current row of a reader the caller has already positioned.
        /// </summary>
        public static OccurrenceIncidentTemplate GetOccurrenceIncidentTemplate(SafeDataReader reader)
        {
            OccurrenceIncidentTemplate tmp = new OccurrenceIncidentTemplate();
            tmp.Fetch(reader, false);
            return tmp;
        }

        /// <summary>
        /// Every user can view templates; no per-user check is made here.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;
        }
        
        /// <summary>
        /// The uniqueness check on Name queries the database, so it is registered as a server-side
        /// rule.
        /// </summary>
        protected override void AddServerSideRules()
        {
            ValidationRules.AddServerRule(NameNotUniqueRule, "Name");
        }

        private const string CNameORMPath = "OccurrenceIncidentTemplate.Name";
        private const string CIDORMPath = "OccurrenceIncidentTemplate.ID";
        /// <summary>
        /// Counts templates with the same name but a different ID, so the template's own row is
        /// ignored. For example, a template with ID 12 named "Fall" fails only if another row named
        /// "Fall" has an ID other than 12. A failing rule sets the localised not-unique message.
        /// </summary>
        public static bool NameNotUniqueRule(object target, RuleArgs e)
        {
            OccurrenceIncidentTemplate tmp = (OccurrenceIncidentTemplate) target;
            Condition condition = new Conjunction(
                new SimpleCondition(CNameORMPath, Operator.Equal, tmp.Name),
                new SimpleCondition(CIDORMPath, Operator.NotEqual, tmp.ID)
                );
            RecordsCount record = RecordsCount.GetRecordsCount(condition, "OccurrenceIncidentTemplate");
            if (record.Count > 0)
            {
                e.Description = Strings.SIncidentTemplateNameNotUnique;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills creator and creation date only when unset: -1 marks no creator, and an empty date
        /// gets the current time in the "g" general short date-time format.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            if (mDateCreated.IsEmpty)
            {
                mDateCreated.Text = DateTime.Now.ToString("g");
            }
            
            base.AssignServerDefaults();
        }

        /// <summary>
        /// Criteria built here are ConcurrencyCriteria, which DataPortal_Fetch recognises in order
        /// to skip classification display-value resolution.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new ConcurrencyCriteria(ID);
        }

        [Serializable()]
        protected class ConcurrencyCriteria : DefaultCriteria
        {
            public ConcurrencyCriteria(int id) : base(id, typeof(OccurrenceIncidentTemplate)) { }
        }
        
        /// <summary>
        /// The flag is only turned off here and is not restored by this method.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria is ConcurrencyCriteria)
                mResolveClassificationValues = false;
            
            base.DataPortal_Fetch(criteria);
        }

        /// <summary>
        /// A negative ID loads the default template through its own procedure, and any other ID
        /// loads through FetchSProcName. If no row comes back, the object is marked new instead of
        /// failing. SetID runs first, so the requested ID is kept either way.
        /// </summary>
        protected override void Fetch(int fetchID)
        {
            SetID(fetchID);
            SafeDataReader reader;
            if (fetchID < 0)
                reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectDefaultOccurrenceIncidentTemplate", ConnectionID));
            else
                reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSProcName, ConnectionFactory.GetParameter("ID", fetchID), ConnectionID));

            using (reader)
            {
                if (reader.Read())
                    Fetch(reader, true);
                else
                    MarkNew();
            }
        }

        /// <summary>
        /// True while the object holds data read from a legacy ChildData blob that has not yet been
        /// saved in relational form.
        /// </summary>
        private bool mUpgrading;
        /// <summary>
        /// For a legacy row, rebuilds the four child collections from the blob. Classification
        /// display values are resolved here only for that path and only when
        /// mResolveClassificationValues allows it. The base columns are read afterwards in both
        /// cases.
        /// </summary>
        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            mIsRelationalTemplate = reader.GetBoolean("IsRelational");
            if (!mIsRelationalTemplate)
            {
                    mUpgrading = true;
                    using (var stream = new MemoryStream())
                    {
                        // Copies the blob in 8192-byte chunks. GetBytes returns how many bytes it
                        // copied, and startIndex moves on by that count until 0 is returned. For
                        // example, a 20000-byte blob is read as 8192, 8192 and 3616 bytes.
                        const int bufferSize = 8192;
                        var buffer = new byte[bufferSize];
                        long bytesReturned;
                        long startIndex = 0;
                        while ((bytesReturned = reader.GetBytes("ChildData", startIndex, buffer, 0, buffer.Length)) > 0)
                        {
                            stream.Write(buffer, 0, (int)bytesReturned);
                            startIndex += bytesReturned;
                        }

                        // The stream is rewound before reading. The four collections are
                        // deserialized one after another from the same stream, so this order must
                        // match the order they were written. Ownerships are not in the blob.
                        BinaryFormatter formatter = new BinaryFormatter();
                        stream.Seek(0, SeekOrigin.Begin);

                        mStages = (OccurrenceIncidentTemplateStagesCollection)formatter.Deserialize(stream);

                        mStageWorkflows = (OccurrenceIncidentTemplateStageWorkflowsCollection)formatter.Deserialize(stream);

                        mClassifications = (OccurrenceIncidentTemplateClassificationsCollection)formatter.Deserialize(stream);

                        mRiskAssessments = (OccurrenceIncidentTemplateRiskAssessmentsCollection)formatter.Deserialize(stream);
                    }

                if (mResolveClassificationValues)
                    ResolveClassificationDisplayValues();
            }
            base.FetchViaColumnNames(reader);
        }

        /// <summary>
        /// A legacy row is marked dirty so that the next save writes it in relational form. Any
        /// other row is marked old. Warnings and the archived-owner flag are then refreshed in both
        /// cases.
        /// </summary>
        protected override void AfterFetch()
        {
            base.AfterFetch();
            if (mUpgrading)
                MarkDirty();
            else
                MarkOld();
            CheckAllWarnings();

            UpdateHasArchivedOwners();
        }
        
        /// <summary>
        /// Runs ResolveOwnership for every location ownership, filling in missing stage, action and
        /// risk-assessment owner entries.
        /// </summary>
        internal void ResolveOwnership()
        {
            foreach (var ownership in mOwnerships)
            {
                ResolveOwnership(ownership);
            }
            
        }

        /// <summary>
        /// Ensures one ownership has an owner entry for every stage, every action of each stage,
        /// and every risk assessment. Existing entries are kept and missing ones are added.
        /// </summary>
        internal void ResolveOwnership(OccurrenceIncidentTemplateOwnership ownership)
        {
            foreach (OccurrenceIncidentTemplateStage stage in mStages)
            {
                // A stage counts as present if an owner entry matches its ID or, failing that, its
                // stage type. For example, stage 5 of type 2 is covered by an entry with
                // StageTypeID 2 whose StageID is not 5.
                if (ownership.Stages.SingleOrDefault(p => p.StageID == stage.ID) == null && ownership.Stages.SingleOrDefault(p => p.StageTypeID == stage.StageTypeID)== null)
                {
                    // The stage type name is looked up by ID when the stage does not carry one.
                    var stageTypeName = stage.StageTypeName;
                    if (string.IsNullOrEmpty(stageTypeName))
                        stageTypeName = OccurrenceIncidentStageType.GetOccurrenceIncidentStageType(stage.StageTypeID).Name;

                    ownership.Stages.Add(OccurrenceIncidentTemplateStageLocationOwner.NewOccurrenceIncidentTemplateStageLocationOwner(stage.ID, stage.StageTypeID, stageTypeName));
                }

                // The lookup uses the same ID-then-type match as above. SingleOrDefault throws if
                // two entries share the StageID or StageTypeID.
                var ownerStage = ownership.Stages.SingleOrDefault(p => p.StageID == stage.ID) ?? ownership.Stages.SingleOrDefault(p => p.StageTypeID == stage.StageTypeID);
                if (ownerStage != null)
                {
                    foreach (OccurrenceIncidentTemplateAction action in stage.Actions)
                    {
                        if (ownerStage.ActionOwners.SingleOrDefault(p => p.ActionID == action.ID) == null)
                        {
                            ownerStage.ActionOwners.Add(OccurrenceIncidentTemplateStageLocationActionOwner.NewOccurrenceIncidentTemplateStageLocationActionOwner(action.ID, action.Description));
                        }
                    }  
                }
            }

            foreach (var riskAssessment in mRiskAssessments)
            {
                if (ownership.RiskAssessments.SingleOrDefault(p => p.RiskAssessmentID == riskAssessment.ID) == null)
                {
                    ownership.RiskAssessments.Add(OccurrenceIncidentTemplateRiskAssessmentOwner.NewOccurrenceIncidentTemplateRiskAssessmentOwner(riskAssessment.ID, riskAssessment.Title));
                }
            }
        }

        /// <summary>
        /// Relational result sets follow the base class's results in a fixed order: stages,
        /// actions, team members, workflows, classifications, risk assessments, ownerships, stage
        /// owners, action owners, then risk-assessment owners. Actions and team members are
        /// attached by TemplateStageID, so stages must load first. The owner sets are attached by
        /// TemplateOwnerID, so ownerships must load before them. ResolveOwnership then adds entries
        /// for anything with no owner row.
        /// </summary>
        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            base.FetchChildCollectionsFromReader(reader);
            if (mIsRelationalTemplate)
            {
                reader.NextResult();
                mStages = OccurrenceIncidentTemplateStagesCollection.GetOccurrenceIncidentTemplateStagesCollection(reader);
                reader.NextResult();
                FetchActions(reader);

                reader.NextResult();
                FetchTeamMembers(reader);

                reader.NextResult();
                mStageWorkflows = OccurrenceIncidentTemplateStageWorkflowsCollection.GetOccurrenceIncidentTemplateStageWorkflowsCollection(reader);

                reader.NextResult();
                mClassifications = OccurrenceIncidentTemplateClassificationsCollection.GetOccurrenceIncidentTemplateClassificationsCollection(reader);

                reader.NextResult();
                mRiskAssessments = OccurrenceIncidentTemplateRiskAssessmentsCollection.GetOccurrenceIncidentTemplateRiskAssessmentsCollection(reader);

                reader.NextResult();
                mOwnerships = OccurrenceIncidentTemplateOwnershipsCollection.GetOccurrenceIncidentOwnerships(reader);

                reader.NextResult();
                FetchOccurrenceIncidentTemplateStageOwners(reader);

                reader.NextResult();
                FetchOccurrenceIncidentTemplateStageActionOwners(reader);

                reader.NextResult();
                FetchOccurrenceIncidentTemplateRiskAssessmentOwners(reader);

                ResolveOwnership();
            }
        }

        /// <summary>
        /// Resets the risk-assessment owners on every ownership, then attaches each row to the
        /// ownership named by its TemplateOwnerID.
        /// </summary>
        private void FetchOccurrenceIncidentTemplateRiskAssessmentOwners(SafeDataReader reader)
        {
            mOwnerships.InitialiseRiskAssessmentOwners();
            while (reader.Read())
            {
                OccurrenceIncidentTemplateOwnership ownership = mOwnerships.ItemByID(reader.GetInt32("TemplateOwnerID"));
                ownership.FetchRiskAssessmentOwner(reader);
            }
        }

        /// <summary>
        /// Resets the action owners on every ownership, then attaches each row to the ownership
        /// named by its TemplateOwnerID.
        /// </summary>
        private void FetchOccurrenceIncidentTemplateStageActionOwners(SafeDataReader reader)
        {
            mOwnerships.InitialiseActionOwners();
            while (reader.Read())
            {
                OccurrenceIncidentTemplateOwnership ownership = mOwnerships.ItemByID(reader.GetInt32("TemplateOwnerID"));
                ownership.FetchStageActionOwner(reader);
            }
        }

        /// <summary>
        /// Resets the stage owners on every ownership, then attaches each row to the ownership
        /// named by its TemplateOwnerID.
        /// </summary>
        private void FetchOccurrenceIncidentTemplateStageOwners(SafeDataReader reader)
        {
            mOwnerships.InitialiseStageOwners();
            while (reader.Read())
            {
                OccurrenceIncidentTemplateOwnership ownership = mOwnerships.ItemByID(reader.GetInt32("TemplateOwnerID"));
                ownership.FetchStageOwner(reader);
            }
        }

        /// <summary>
        /// Resets team members on every stage, then attaches each row to the stage named by its
        /// TemplateStageID.
        /// </summary>
        private void FetchTeamMembers(SafeDataReader reader)
        {
            mStages.InitialiseTeamMembers();
            while (reader.Read())
            {
                OccurrenceIncidentTemplateStage stage = mStages.ItemByID(reader.GetInt32("TemplateStageID"));
                stage.FetchTeamMember(reader);
            }
        }

        /// <summary>
        /// Resets actions on every stage, then attaches each row to the stage named by its
        /// TemplateStageID.
        /// </summary>
        private void FetchActions(SafeDataReader reader)
        {
            mStages.InitialiseActions();
            while (reader.Read())
            {
                OccurrenceIncidentTemplateStage stage = mStages.ItemByID(reader.GetInt32("TemplateStageID"));
                stage.FetchAction(reader);
            }
        }

        /// <summary>
        /// An index fetch loads only the header values. Afterwards Stages, StageWorkflows,
        /// Classifications and RiskAssessments return null, while Ownership keeps its initial
        /// collection.
        /// </summary>
        protected override void FetchViaIndex(SafeDataReader reader)
        {
            mStages = null;
            mStageWorkflows = null;
            mClassifications = null;
            mRiskAssessments = null;
            base.FetchViaIndex(reader);
        }

        /// <summary>
        /// Resolves all display values with one query, ORing one ID condition per classification.
        /// For example, items 3 and 8 give "ID = 3 OR ID = 8". Each returned item then sets list
        /// name, code and full name on the classification with that item ID. It returns early when
        /// there are no classifications, so no query is built with an empty condition.
        /// </summary>
        private void ResolveClassificationDisplayValues()
        {
            if (mClassifications.Count == 0)
                return;

            Disjunction conditions = new Disjunction();
            foreach (OccurrenceIncidentTemplateClassification tmp in mClassifications)
            {
                conditions.Add(new SimpleCondition("ClassificationItem.ID", Operator.Equal, tmp.ItemID));
            }
            
            ClassificationItemsList list = ClassificationItemsList.GetClassificationItemsList(conditions, -1, false);

            foreach (ClassificationItem item in list)
            {
                OccurrenceIncidentTemplateClassification tmp = mClassifications.FindByItemID(item.ID);
                if (tmp != null)
                    tmp.SetDisplayValues(item.ListName, item.Code, item.FullName);
            }
        }
        
        /// <summary>
        /// Reads the assigned-types count from the first column of the first row. If no row comes
        /// back, the cached count and its flag are left as they were.
        /// </summary>
        protected override void DoGetLazyLoadData()
        {
            using (var reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectOccurrenceIncidentTemplateLazyLoadData",ConnectionFactory.GetParameter("ID", ID), ConnectionID)))
            {
                if (reader.Read())
                {
                    mAssignedTypesCount = reader.GetInt32(0);
                    mAssignedTypesCountIsValid = true;
                }
            }
        }

        /// <summary>
        /// Once the save has succeeded, the object no longer counts as a pending upgrade and is
        /// marked clean.
        /// </summary>
        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            mUpgrading = false;
            MarkClean();
        }

        /// <summary>
        /// For a pending upgrade, the four child collections are marked for upgrade and the
        /// template becomes relational, so DoUpdateChildCollections writes them. On delete, the
        /// assigned types are loaded first so each report type ID returned by the unassign
        /// procedure can be found and raised in a DisassociateFromTemplate event.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            if (mUpgrading)
            {
                mStages.MarkForUpgrade();
                mStageWorkflows.MarkForUpgrade();
                mRiskAssessments.MarkForUpgrade();
                mClassifications.MarkForUpgrade();

                mIsRelationalTemplate = true;
            }

            if (IsDeleted)
            {
                LoadAssignedTypes();
                using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("UnassignTemplateFromReportTypeByTemplateID", ConnectionFactory.GetParameter("ID", ID), ConnectionID)))
                {
                    while (reader.Read())
                    {
                        args.AddEvent("ReportType", "DisassociateFromTemplate", mAssignedTypes.ItemByID(reader.GetInt32("ID")));
                    }
                }
            }
            base.DoBeforeUpdate(args);
        }

        /// <summary>
        /// Order matters here. Stages are saved first without deletes, and then workflows and
        /// ownership entries take their stage IDs and are saved. The full stage update then handles
        /// the remaining stages. Legacy templates that are not new and not being upgraded skip
        /// child saves entirely.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mIsRelationalTemplate || IsNew)
            {
                UpdateStagesNoDeletes(args);
                ResolveStageWorkflowIDS();
                mStageWorkflows.Update(this, args);

                ResolveStageOwnershipIDS();
                mOwnerships.Update(this, args);
                mStages.Update(this, args);

                mClassifications.Update(this, args);
                mRiskAssessments.Update(this, args);
            }
            
            base.DoUpdateChildCollections(args);
        }

        /// <summary>
        /// First stage pass, run before workflows and ownerships are matched to stages. Stages
        /// skipped here are saved later by mStages.Update in DoUpdateChildCollections.
        /// </summary>
        private void UpdateStagesNoDeletes(UpdateEventArgs args)
        {
            foreach (OccurrenceIncidentTemplateStage stage in mStages)
            {
                // Deleted stages are left to the full update; of the rest, new stages and stages
                // with no deleted actions are saved here.
                if (!stage.IsDeleted && (stage.IsNew || !stage.Actions.HasAnyDeleted()))
                {
                    stage.Update(this, args);
                }
            }
        }

        /// <summary>
        /// Gives each workflow the ID of the stage with the same stage type. It then removes
        /// workflows whose stage type no longer has a stage. Removals are collected first because
        /// the collection cannot change while it is being enumerated. SingleOrDefault throws if two
        /// stages or two workflows share a stage type.
        /// </summary>
        private void ResolveStageWorkflowIDS()
        {
            foreach (OccurrenceIncidentTemplateStage stage in mStages)
            {
                OccurrenceIncidentTemplateStageWorkflow workflow = mStageWorkflows.SingleOrDefault(p => p.StageTypeID == stage.StageTypeID);
                if (workflow != null)
                    workflow.StageID = stage.ID;
            }

            List<OccurrenceIncidentTemplateStageWorkflow> forRemoval = new List<OccurrenceIncidentTemplateStageWorkflow>();

            foreach (OccurrenceIncidentTemplateStageWorkflow workflow in mStageWorkflows)
            {
                OccurrenceIncidentTemplateStage stage = mStages.SingleOrDefault(p => p.StageTypeID == workflow.StageTypeID);
                if (stage == null && !forRemoval.Contains(workflow))
                {
                    forRemoval.Add(workflow);
                }
            }
            foreach (OccurrenceIncidentTemplateStageWorkflow workflow in forRemoval)
            {
                mStageWorkflows.Remove(workflow);
            }
        }

        /// <summary>
        /// Gives each ownership's stage entry the current ID of the stage with the same stage type,
        /// so entries matched by type point at stage IDs that are current after the first stage
        /// pass.
        /// </summary>
        private void ResolveStageOwnershipIDS()
        {
            foreach (OccurrenceIncidentTemplateStage stage in mStages)
            {
                foreach (var ownership in mOwnerships)
                {
                    var ownerStage = ownership.Stages.SingleOrDefault(p => p.StageTypeID == stage.StageTypeID);
                    if (ownerStage != null)
                        ownerStage.StageID = stage.ID;
                }
            }
        }

       

        /// <summary>
        /// A new template is always saved in relational form. If it is the default, the default
        /// flag is first taken off the current default template.
        /// </summary>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            mIsRelationalTemplate = true;

            if (mIsDefault)
                RemoveDefaultFromCurrent();

            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added");
        }

        /// <summary>
        /// The default is only moved when this save turns the template into the default, which the
        /// server copy shows as not yet default.
        /// </summary>
        protected override void DoModifyUpdate(UpdateEventArgs args)
        {            
            if (mIsDefault && !((OccurrenceIncidentTemplate)args.ServerObject).IsDefault)
                RemoveDefaultFromCurrent();

            base.DoModifyUpdate(args);
        }

        /// <summary>
        /// The server copy is fetched without resolving classification display values, and the flag
        /// is set back to true after the base call returns.
        /// </summary>
        protected override OccurrenceIncidentTemplate GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            mResolveClassificationValues = false;
            OccurrenceIncidentTemplate tmp = base.GetServerObject(parentServerObject);
            mResolveClassificationValues = true;
            return tmp;
        }

        /// <summary>
        /// Clears the default flag in the database. When the procedure returns the previous
        /// default's ID, that template is recorded as an updated object.
        /// </summary>
        private void RemoveDefaultFromCurrent()
        {
            object currentTemplateID = DatabaseHelper.ExecuteScalar("RemoveDefaultFromOccurrenceIncidentTemplate", ConnectionID);
            if (currentTemplateID != null && currentTemplateID != DBNull.Value)
            {
                UpdatedObject tmp = new UpdatedObject();
                tmp.UpdatedType = typeof(OccurrenceIncidentTemplate);
                tmp.Key = (Int32)currentTemplateID;
                AddUpdatedObject(tmp);
            }
        }

        /// <summary>
        /// Deletes use only the base parameters. Inserts and modifies also pass an empty ChildData
        /// array and IsRelational set to true, so the row is saved in relational form.
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> parameters = base.GetParametersCollection(updateType);
            
            parameters.Add(ConnectionFactory.GetParameter("ChildData", new Byte[0], new byte[0]));
            parameters.Add(ConnectionFactory.GetParameter("IsRelational", true));

            return parameters;
        }

        /// <summary>
        /// Keeps workflows and ownership entries in step with child edits before the base handler
        /// runs. Stage added, inserted and type-changed events adjust the matching workflow. A
        /// removed stage, action or risk assessment, whose ID is the event value, is dropped from
        /// the workflows or from every ownership. A new location ownership is filled by
        /// ResolveOwnership.
        /// </summary>
        protected override void OnNotification(IObservable sender, ObserverEventArgs e)
        {
            switch (e.Name)
            {
                case "TemplateStageAdded":
                    mStageWorkflows.AddNewOccurrenceIncidentTemplateStageWorkflow(((OccurrenceIncidentTemplateStage)e.Value).ID, ((OccurrenceIncidentTemplateStage)e.Value).StageTypeID);
                    break;
                case "TemplateStageRemoved":
                    mStageWorkflows.RemoveByRelatedItemID((int)e.Value);
                    foreach (var ownership in mOwnerships)
                    {
                        var stage = ownership.Stages.SingleOrDefault(p => p.StageID == (int)e.Value);
                        ownership.Stages.Remove(stage);
                    }
                    break;
                case "TemplateStageInserted":
                    StageChangeInfo info = (StageChangeInfo)e.Value;
                    mStageWorkflows.InsertNewOccurrenceIncidentTemplateStageWorkflow(info.StageID, info.StageTypeID, info.InsertStageID);
                    break;
                case "TemplateStageTypeChanged":
                    StageChangeInfo message = (StageChangeInfo)e.Value;
                    mStageWorkflows.UpdateStageType(message.StageID, message.StageTypeID);
                    break;
                case "IsDirty":
                    MarkDirty(true);
                    break;
                case "LocationAdded":
                    {
                        OccurrenceIncidentTemplateOwnership ownership = (OccurrenceIncidentTemplateOwnership)e.Value;

                        ResolveOwnership(ownership);
                        break;
                    }
                case "ActionRemoved":
                    foreach (var owner in mOwnerships)
                    {
                        foreach (var location in owner.Stages)
                        {
                            var action = location.ActionOwners.SingleOrDefault(p => p.ActionID == (int)e.Value);
                            if (action != null)
                            {
                                location.ActionOwners.Remove(action);
                            }
                        }
                    }
                    break;
                case "RiskAssessmentRemoved":
                    foreach (var owner in mOwnerships)
                    {
                        var riskAssess = owner.RiskAssessments.SingleOrDefault(p => p.RiskAssessmentID == (int)e.Value);
                        if (riskAssess != null)
                        {
                            owner.RiskAssessments.Remove(riskAssess);
                        }
                    }
                    break;
            }
            base.OnNotification(sender, e);
        }

        #endregion

        /// <summary>
        /// Copies template defaults onto an incident; a null incident is ignored. Owner and status
        /// are filled only where the incident has -1. A target duration of 14 sets an empty target
        /// date to 14 days from today in short date format. The stage count is taken before stages
        /// are applied and passed to the workflow step.
        /// </summary>
        public void ApplyValuesTo(OccurrenceIncident incident, int locationID)
        {
            if (incident == null)
                return;

            if (incident.OwnerPersonID == -1)
                incident.OwnerPersonID = mOwnerPersonID;

            if (incident.StatusID == -1)
                incident.StatusID = mStatusID;

            var today = DateTime.Today;

            if (mTargetDateDuration != null && string.IsNullOrEmpty(incident.TargetDate))
                incident.TargetDate = today.AddDays((int)mTargetDateDuration).ToShortDateString();

            int numStages = incident.StagesCount;

            //  This works on location
            if (locationID != -1)
            {
                // A location ownership replaces the incident's owner even when one was already
                // set. Stages and risk assessments then take their owners from it before they are
                // applied.
                var ownership = mOwnerships.SingleOrDefault(p => p.LocationID == locationID);
                if (ownership != null)
                {
                    incident.OwnerPersonID = ownership.OwnerPersonID;
                    mStages.ResolveOwnership(ownership);
                    mRiskAssessments.ResolveOwnership(ownership);
                }
            }

            mStages.ApplyValuesTo(incident);
            mStageWorkflows.ApplyValuesTo(incident, numStages);
            mRiskAssessments.ApplyValuesTo(incident);
            mClassifications.ApplyValuesTo(incident);
        }
    }
}
