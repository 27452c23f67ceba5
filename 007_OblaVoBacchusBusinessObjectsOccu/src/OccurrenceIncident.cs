using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Runtime.Remoting.Messaging;

using Csla;
using Csla.Data;
using Csla.Core;
using Csla.Server;
using Csla.Validation;
using System.Transactions;

using OblaVo.Bacchus.BusinessObjects.Common;
using BacchusConcurrencyException = OblaVo.Bacchus.Core.Exceptions.BacchusConcurrencyException;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;
using Attachment = OblaVo.Bacchus.BusinessObjects.Core.Attachment;
using RecordsCount = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount;
using AttachmentsCollection = OblaVo.Bacchus.BusinessObjects.Core.AttachmentsCollection;
using BusinessObjectAuditLogger = OblaVo.Bacchus.BusinessObjects.Core.BusinessObjectAuditLogger;
using IModuleSignatureBuilder = OblaVo.Bacchus.BusinessObjects.Core.IModuleSignatureBuilder;
using ISupportAttachment = OblaVo.Bacchus.BusinessObjects.Core.ISupportAttachment;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using System.Data;
using OblaVo.Bacchus.Messaging.ServiceClient;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	#region OccurrenceIncident

	/// <summary>
	/// OccurrenceIncident object.
	/// </summary>
	[Serializable()]
	[OblaVo.Bacchus.BusinessObjects.Attributes.ListType(typeof(OccurrenceIncidentsList))]
    [OblaVo.ActiveObjects.Register("___ALL_EVENTS___")]
    public class OccurrenceIncident : OccurrenceIncidentBase<OccurrenceIncident>, ISupportAttachment, ISupportDeleteStatusCheck, IDocumentRevisionReferencer
	{
        public const string ClassName = "OccurrenceIncident";
        /// <summary>
        /// Sentinel passed as the occurrence type by NewOccurrenceIncidentWithoutOccAndTemplate;
        /// DataPortal_Create(TypeCriteria) returns as soon as it sees this value, so no template
        /// lookup runs and no template values are applied.
        /// </summary>
        public const int CurrentUserOwnerID = int.MinValue;
        /// <summary>
        /// Placed before a '|' and the message text in the CollectionConcurrency broken rule that
        /// CheckConcurrency raises, so the description reads as this value, a bar, then the
        /// formatted failure message.
        /// </summary>
        public const string AcceptedOccurrencyConcurrency = "AccepetedOccurrenceConcurrency";
        /// <summary>
        /// Property name handed to ApplySort so workflow items come out in ascending workflow sort
        /// order.
        /// </summary>
        const string WorkflowSortProperty = "WorkflowSortOrder";

        #region Properties and Methods

        #region Properties

        /// <summary>
        /// Created with the object and exposed through Changes; the field is readonly, so the list
        /// instance itself is never replaced.
        /// </summary>
        readonly OccurrenceIncidentChangeDetailList mChanges = new OccurrenceIncidentChangeDetailList();
        /// <summary>
        /// Maps an occurrence to the incident it should be saved against. Any entry makes IsDirty
        /// true. ProcessQueuedTransfers drains it at the start of DoBeforeUpdate, and
        /// OnBeginTransaction skips queued occurrences when it looks for ones that were removed.
        /// </summary>
        readonly Dictionary<Occurrence, OccurrenceIncident> mOccurrenceTransferQueue = new Dictionary<Occurrence, OccurrenceIncident>();
        /// <summary>
        /// True unless DeleteWithoutOccurrences ran. When false, DoDeleteUpdate disassociates the
        /// occurrences instead of deleting them, OnBeginTransaction does not log each occurrence as
        /// deleted, and StatusCheck passes false to the delete status check.
        /// </summary>
        bool mDeleteOccurrences = true;

        /// <summary>
        /// Gets OccurrenceIncidentStages sorted by workflow
        /// </summary>
        public OccurrenceIncidentStagesCollection SortedStages
        {
            get
            {
                // When workflows are loaded, the stages are returned in workflow order; otherwise
                // mStages is returned as it stands, which is null if stages were never loaded.
                if (mStageWorkflows != null) // workflow defined
                {
                    // The sort is applied to a sorted view wrapping mStageWorkflows, so the
                    // workflow collection keeps its own order.
                    SortedBindingList<OccurrenceIncidentStageWorkflow> sortedList = new SortedBindingList<OccurrenceIncidentStageWorkflow>(mStageWorkflows);
                    sortedList.ApplySort(WorkflowSortProperty, ListSortDirection.Ascending);

                    // reorder collection
                    OccurrenceIncidentStagesCollection sortedStages = OccurrenceIncidentStagesCollection.NewOccurrenceIncidentStagesCollection();
                    // The new collection is parented to this incident, like the lazily loaded
                    // stage collection.
                    sortedStages.Parent = this;
                    // One entry is added per workflow item. For example, stage A with sort order 2
                    // and stage B with sort order 1 gives the sequence B, A.
                    for (int i = 0; i < sortedList.Count; i++)
                    {
                        OccurrenceIncidentStage workflowStage = mStages.ItemByID(sortedList[i].StageID);
                        sortedStages.Add(workflowStage);
                    }
                    return sortedStages;
                }

                return mStages;
            }
        }


        int mAuditRelatedFindingsCount;
        bool mAuditRelatedFindingsCountValid;

        /// <summary>
        /// Gets the number of NCs related to audits in the incident
        /// </summary>
        public int AuditRelatedFindingsCount
        {
            get
            {
                // The cached value comes from DoGetLazyLoadData or CopyValuesFrom; LoadStages
                // clears the flag once the real stages are present.
                if (mAuditRelatedFindingsCountValid)
                {
                    return mAuditRelatedFindingsCount;
                }

                // Counts only non-conformance findings whose AuditID is positive. For example, NCs
                // with AuditIDs 5, -1 and 7 plus one observation give 2. The result is returned
                // without setting the cached field, and the loop reads mStages and each stage's
                // Findings directly, so both must already be loaded.
                int retVal = 0;
                foreach (OccurrenceIncidentStage stage in mStages)
                {
                    foreach (OccurrenceIncidentFinding finding in stage.Findings)
                    {
                        OccurrenceIncidentNonConformance nc = (finding as OccurrenceIncidentNonConformance);
                        if (nc != null && nc.AuditID > 0)
                        {
                            retVal++;
                        }
                    }
                }

                return retVal;
            }
        }


        /// <summary>
        /// Get or set the incident currency name
        /// </summary>
        public string CurrencyName
        {
            get
            {
                // Reads through the base property, while the setter below assigns the base field
                // directly without raising PropertyHasChanged.
                return base.CurrencyName;
            }
            set
            {
                mCurrencyName = value;
            }
        }



		/// <summary>
		/// Get or set the type of incident
		/// </summary>
		[ReferenceTypeName("ReportType"), FilterColumn("Type", "ReportType")]
        public override int ReportTypeID
        {
            get
            {
                return base.ReportTypeID;
            }
            set
            {
                base.ReportTypeID = value;
            }
        }



		/// <summary>
		/// Get the incident type name
		/// </summary>
		[SystemKeyField("ReportTypeID")]
        [Visibility(VisibilityTargets.List)]
        public override string ReportTypeName
        {
            get
            {
                return base.ReportTypeName;
            }
        }

		/// <summary>
		/// Get or set the incident status
		/// </summary>
		[ReferenceTypeName("OccurrenceIncidentStatus")]
        public override int StatusID
        {
            get
            {
                return base.StatusID;
            }
            set
            {
                // The new status is also pushed to each loaded occurrence's IncidentStatusID; when
                // occurrences are not loaded, only the incident changes.
                base.StatusID = value;

                if (mOccurrences != null)
                {
                    foreach (Occurrence occurrence in mOccurrences)
                    {
                        occurrence.IncidentStatusID = value;
                    }
                }
            }
        }

		/// <summary>
		/// Get whether or not the attachments collection has been loaded
		/// </summary>
        public bool AttachmentsLoaded
        {
            get 
            {
                // Null means the attachment collection has not been lazily loaded yet.
                return mAttachments != null;
            }
        }


        public OccurrenceIncidentChangeDetailList Changes
        {
            get
            {
                return mChanges;
            }
        }

        public Dictionary<Occurrence, OccurrenceIncident> OccurrenceTransferQueue
        {
            get
            {
                return mOccurrenceTransferQueue;
            }
        }


        [Visibility(VisibilityTargets.List, Internal = true)]
        public override OccurrenceIncidentStageWorkflowsCollection StageWorkflows
        {
            get
            {
                return base.StageWorkflows;
            }
        }



        public override bool IsDirty
        {
            get
            {
                // Queued transfers count as pending changes, so an incident whose only change is a
                // queued transfer still goes through a save.
                return base.IsDirty || mOccurrenceTransferQueue.Count > 0;
            }
        }


        #region IDocumentRevisionReferencer implementation
        public int AssociatedDocumentID
        {
            get { return mRevisionID; }
            set 
            {
                // Setting the same ID again raises no notification. The value is mRevisionID,
                // which RevisionDescription and FetchChildren read.
                if (value != mRevisionID)
                {
                    mRevisionID = value;
                    PropertyHasChanged("AssociatedDocumentID");
                }
            }
        }

        public string AssociatedDocumentDescription
        {
            get { return mRevisionTitle; }
            set 
            { 
                // Unlike the ID setter, this one always notifies. It also notifies
                // RevisionDescription, because that property is built from mRevisionTitle.
                mRevisionTitle = value;
                PropertyHasChanged("AssociatedDocumentDescription");
                PropertyHasChanged("RevisionDescription");
            }
        }
        #endregion

        #endregion

        #region Construction / Cloning

        protected OccurrenceIncident()
        {
            // A new object takes a fresh temporary ID and subscribes for notifications before any
            // data is set. The event date defaults to today at midnight.
            SetID(NewID);
            RegisterAndSubscribe();
            mEventDate.Date = DateTime.Today;
        }

        #endregion

        #region general properties

		/// <summary>
		/// Determine whether the object is fully loaded (for lazy types)
		/// </summary>
		public bool FullyLoaded
		{
			get
			{
				// True only when all eight lazily loaded collections are non-null; one missing
				// collection makes the object count as partially loaded.
				return mAttachments != null &&
				       mNotes != null &&
				       mStages != null &&
				       mStageWorkflows != null &&
				       mOccurrences != null &&
				       mClassifications != null &&
				       mRiskAssessments != null &&
				       mCosts != null;
			}
		}

        #endregion

        #region support methods and properties
		/// <summary>
		/// Copy values from the parameter incident report into properties in this incident report
		/// </summary>
		/// <param name="occurrence">The incident report to copy values from</param>
        /// <param name="addToCollection">Whether or not to add the occurrence to the collection</param>
        void CopyFromOccurrence(Occurrence occurrence, bool addToCollection)
        {
            // Copy values from the occurrence
            Occurrence newOccurrence = occurrence.Clone();
            // The report type, MOR flag, event date and title are read from the clone. When
            // addToCollection is set, it is the clone, not the argument, that is marked main and
            // added.
            mReportTypeID = newOccurrence.ReportTypeID;
            mIsMOR = newOccurrence.IsMOR;
            mEventDate.Text = newOccurrence.ReportedDate;
            mTitle = newOccurrence.Title;

            // NominateMainOccurrence passes false because its occurrence is already in the
            // collection; only the header fields are copied.
            if (addToCollection)
            {
                newOccurrence.SetAsMain();
                mOccurrences.Add(newOccurrence);
            }

        }

        void CopyFromOccurrence(Occurrence occurrence)
        {
            // Used by the factory that builds an incident from an occurrence, where the occurrence
            // also has to become the main member.
            CopyFromOccurrence(occurrence, true);
        }

        #endregion

		#region Occurrences

        public override void LoadOccurrences()
        {
 	        base.LoadOccurrences();
            // Clears the cached count so the next OccurrencesCount read recounts from the loaded
            // collection rather than the lazy-load figure.
            mOccurrencesCountIsValid = false;
        }


        int mOccurrencesCount;
        bool mOccurrencesCountIsValid;

		/// <summary>
		/// Get the number of occurrences
		/// </summary>
		public int OccurrencesCount
		{
            get
			{
                // A valid count from DoGetLazyLoadData avoids loading the collection. Otherwise
                // reading the count loads every occurrence and caches Count.
                if (!mOccurrencesCountIsValid)
                {
                    LoadOccurrences();
                    mOccurrencesCount = mOccurrences.Count;
                    mOccurrencesCountIsValid = true;
                }

				return mOccurrencesCount;
			}
		}

        /// <summary>
        /// Determines whether the occurrence collection has a main occurrence
        /// </summary>
        public bool HasMainOccurrence
        {
            get
            {
                if (Occurrences != null)
                {
                    // True when at least one loaded occurrence has IsMain set; returns false when
                    // the collection is null, and does not load it.
                    return Occurrences.Any(occurrence => occurrence.IsMain);
                }
                return false;
            }
        }

		/// <summary>
		/// Set the occurrence with the parameter primary key as the main occurrence
		/// </summary>
		/// <param name="mainOccurrenceID">primary key of the occurrence to be the main occurrence</param>
        public void NominateMainOccurrence(int mainOccurrenceID)
        {
			// Clearing first means at most one loaded occurrence ends up marked main, even when
			// the ID is not found.
			ClearMainOccurrence();

			// select the Occurrence with the required id
			Occurrence occurrence = this.Occurrences.ItemByID(mainOccurrenceID);

			// An unknown ID leaves every occurrence unmarked, so HasMainOccurrenceRule will then
			// fail on validation.
			if (occurrence != null)
			{
				occurrence.SetAsMain();
			}

            // Only a new incident takes its report type, MOR flag, event date and title from the
            // nominated occurrence; a saved incident keeps its own header values.
            if (IsNew)
            {
                CopyFromOccurrence(occurrence, false);
            }
        }

		/// <summary>
		/// Get the incident 'main' occurrence
		/// </summary>
		/// <returns>The incident 'main' occurrence</returns>
        public Occurrence GetMainOccurrence()
		{
		    if (this.Occurrences != null)
		    {
		        // Delegates to the collection's own search; returns null instead of loading when
		        // the collection is absent.
		        return this.Occurrences.GetMainOccurrence();
		    }

		    return null;
		}

		/// <summary>
		/// Clear the 'main' tag from all occurrences in the incident
		/// </summary>
        public void ClearMainOccurrence()
		{
			// clear all main flags
		    foreach (Occurrence occurrence in this.Occurrences)
		    {
		        // Iterates Occurrences without a null check, so the collection must be loaded
		        // before this is called.
		        occurrence.IsMain = false;
		    }
		}
        #endregion

        #region concurrency methods and rule
        internal void SetOccurrenceConcurrencyError()
        {
            // Raises an error-level broken rule under CollectionConcurrency whose text includes
            // this incident's Number.
            ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("CollectionConcurrency", string.Format(Strings.SManagedOccurrencesChanged, Number)));
        }

        #endregion

        #region Stages and Workflow

        int mStagesCount;
        bool mStagesCountIsValid;

        public override void LoadStages()
        {
            // One query fills both stages and workflows, so the load runs only when both are null;
            // if either one is already present, the call does nothing.
            if (mStages == null && mStageWorkflows == null)
            {
                LoadStagesAndWorkflow();
                // Stages were just replaced, so the cached audit-related count is dropped and the
                // next read recounts from the findings.
                mAuditRelatedFindingsCountValid = false;
            }
        }

        public override void LoadStageWorkflows()
        {
            if (mStages == null && mStageWorkflows == null)
            {
                LoadStagesAndWorkflow();
            }
        }

        void LoadStagesAndWorkflow()
        {
            // The helper fetches stages and workflows together; either part may come back null,
            // and in that case the matching field is left unchanged.
            IncidentStagesLoadHelper info = IncidentStagesLoadHelper.GetStageInfo(ID);

            if (info.Stages != null)
            {
                mStages = info.Stages;
                // CompleteLazyLoad ties the fetched collection back to this incident as its
                // parent.
                mStages.CompleteLazyLoad(this);

                // Can-close and stage-count caches depend on the stage list, so both are
                // invalidated when new stages arrive.
                mCanCloseIsValid = false;
                mStagesCountIsValid = false;
            }

            if (info.StageWorkflows != null)
            {
                mStageWorkflows = info.StageWorkflows;
                mStageWorkflows.CompleteLazyLoad(this);
            }
        }

        public int StagesCount
        {
            get
            {
                if (!mStagesCountIsValid)
                {
                    LoadStages();
                    // LoadStages must leave mStages non-null here; the count is then cached until
                    // the flag is cleared again.
                    mStagesCount = mStages.Count;
                    mStagesCountIsValid = true;
                }
                return mStagesCount;
            }
        }
        #endregion

        #region Classifications
        int mClassificationsCount;
        bool mClassificationsCountIsValid;

        public int ClassificationsCount
        {
            get
            {
                if (!mClassificationsCountIsValid)
                {
                    // Reading the count loads the classifications when no valid lazy-load figure
                    // exists.
                    LoadClassifications();
                    mClassificationsCount = mClassifications.Count;
                    mClassificationsCountIsValid = true;
                }
                return mClassificationsCount;
            }
        }

        #endregion

        #region Risk assessments
        int mRiskAssessmentsCount;
        bool mRiskAssessmentsCountValid;

        public int RiskAssessmentsCount
        {
            get
            {
                if (!mRiskAssessmentsCountValid)
                {
                    // Same pattern as the other counts: load the collection, cache its Count, mark
                    // the flag valid.
                    LoadRiskAssessments();
                    mRiskAssessmentsCount = mRiskAssessments.Count;
                    mRiskAssessmentsCountValid = true;
                }
                return mRiskAssessmentsCount;
            }
        }

        public override void LoadRiskAssessments()
        {
            base.LoadRiskAssessments();
            // Dropping the flag makes the count follow the loaded collection from now on, instead
            // of the lazy-load figure.
            mRiskAssessmentsCountValid = false;
        }
        #endregion

        #region Classifications
        public override void LoadClassifications()
        {
            base.LoadClassifications();
            // Invalidated after loading for the same reason as the risk assessment count.
            mClassificationsCountIsValid = false;
        }

        #endregion

        public void LoadRiskAssessmentPerspectives()
        {
            // Loads the assessments only when absent, then asks each one to load its perspectives,
            // so a single call fills both levels.
            if (RiskAssessments == null)
            {
                LoadRiskAssessments();
            }

            foreach (OccurrenceIncidentRiskAssessment riskAssessment in RiskAssessments)
            {
                riskAssessment.LoadAssessmentPerspectivesCollection();
            }
        }


        public void DeleteWithoutOccurrences()
        {
            // The flag must be set before Delete so that the delete path and the audit logging see
            // that occurrences are to be kept.
            mDeleteOccurrences = false;
            Delete();
        }

        internal bool CanStageStart(int stageID)
        {
            // The stage collection and the workflow rules are both passed, so the decision
            // reflects the current workflow order.
            return StageWorkflowManager.CanStageStart(mStages, mStageWorkflows, stageID);
        }

        public bool Closed
        {
            get
            {
                // Closed needs all three parts: a closed date, a closer other than -1 and the
                // Closed status. For example, Closed status with an empty ClosedDate gives false.
                return !mClosedDate.IsEmpty &&
                    mClosedByPersonID != -1 &&
                    mStatusID == (int)SystemOccurrenceIncidentStatus.Closed;
            }
        }

        bool mCanCloseIncident;
        bool mCanCloseIsValid;
        public bool CanCloseIncident
        {
            get
            {
                // Computed once and cached. Every stage must be Closed, and an incident with no
                // stages can close. The flag is cleared by stage notifications, stage loading and
                // ResetCalculatedValues.
                if (!mCanCloseIsValid)
                {
                    bool canClose = true;

                    LoadStages();
                    foreach (OccurrenceIncidentStage stage in Stages)
                    {
                        if (!stage.Closed)
                        {
                            canClose = false;
                            break;
                        }
                    }

                    mCanCloseIncident = canClose;
                    mCanCloseIsValid = true;
                }
                return mCanCloseIncident;
            }
        }

        public void CloseIncident()
        {
            // An existing closer and closed date are kept, so calling this on an already closed
            // incident only re-applies the status.
            if (mClosedByPersonID == -1)
            {
                mClosedByPersonName = IdentityUtils.GetCurrentUserFullName();
                ClosedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            if (mClosedDate.IsEmpty)
            {
                // The timestamp is stored as text in the current culture's default format.
                ClosedDate = DateTime.Now.ToString();
            }

            // Setting StatusID through the property also pushes Closed to every loaded occurrence.
            StatusID = (int)SystemOccurrenceIncidentStatus.Closed;
        }

        public void ReopenIncident()
        {
            // All three parts that Closed checks are cleared, so Closed becomes false; the status
            // setter also updates loaded occurrences.
            mClosedByPersonName = "";
            ClosedByPersonID = -1;
            ClosedDate = "";

            StatusID = (int)SystemOccurrenceIncidentStatus.Open;
        }

        #region - Target date/reaction time


        public bool IsOverdue
        {
            get
            {
                // An incident with no target date is never overdue.
                return !mTargetDate.IsEmpty && DateUtilities.DateIsOverdue(mTargetDate.Date);
            }
        }


        int mIncidentReactionTime;
        int mIncidentReactionTimeDurationUnit;
        public string ReactionTime
        {
            get
            {
                // A zero or negative reaction time shows as blank. Otherwise, for example, 48 with
                // an hours unit shows as 48 followed by the hours label; any unit other than Days
                // is shown as hours.
                if (mIncidentReactionTime <= 0)
                {
                    return "";
                }

                return string.Format("{0} {1}", mIncidentReactionTime, mIncidentReactionTimeDurationUnit == (int)TimeUOMType.Days ? Strings.SDurationUnitDays : Strings.SDurationUnitHours);
            }
        }

        #endregion

        private string GetTargetSubmissionDate()
        {
            // Days are converted to hours before adding. For example, 2 days becomes 48 hours
            // after the event date.
            int hoursAfterEvent = mIncidentReactionTime;
            if (mIncidentReactionTimeDurationUnit == (int)TimeUOMType.Days)
            {
                hoursAfterEvent *= 24;
            }

            DateTime targetSubmit = mEventDate.Date.AddHours(hoursAfterEvent);
            // A deadline with a time component, such as an event at 09:00 plus 48 hours, is shown
            // with the time in general format; a deadline at exactly midnight is shown as a short
            // date only.
            if(targetSubmit.TimeOfDay.Ticks > 0)
            {
                return targetSubmit.ToString("g");
            }
            
            return targetSubmit.ToShortDateString();
        }

        #region Revision properties and methods
        public string RevisionDescription
        {
            get
            {
                // The current revision reference is appended only when a revision is linked and
                // its status was fetched; otherwise just the title is returned.
                if(mRevisionID > -1 && DocumentStatus != null)
                {
                    return string.Format("{0} - {1}", mRevisionTitle, DocumentStatus.CurrentRevisionReference);
                }

                return mRevisionTitle;
            }
        }

        /// <summary>
        /// Filled by FetchChildren when a revision is linked, and carried across refreshes by
        /// CopyValuesFrom.
        /// </summary>
        public ReferencedDocumentRevisionStatus DocumentStatus { get; set; }
        #endregion

        #endregion


        #region IBacchusBusinessBase Members

        protected override bool AlwaysCopyFrom(OccurrenceIncident dbObj)
        {
            // True when any of the six cache-validity flags differ from the database copy. For
            // example, this object has dropped its stage count after loading stages while dbObj
            // still holds a valid lazy-load count.
            return
                mStagesCountIsValid != dbObj.mStagesCountIsValid ||
                mOccurrencesCountIsValid != dbObj.mOccurrencesCountIsValid ||
                mCanCloseIsValid != dbObj.mCanCloseIsValid ||
                mAuditRelatedFindingsCountValid != dbObj.mAuditRelatedFindingsCountValid ||
                mClassificationsCountIsValid != dbObj.mClassificationsCountIsValid ||
                mRiskAssessmentsCountValid != dbObj.mRiskAssessmentsCountValid;
        }

        protected override void CopyValuesFrom(OccurrenceIncident refreshed)
        {
            // Each cached count is copied together with its validity flag, so a count never
            // arrives without the flag that says whether it can be trusted.
            base.CopyValuesFrom(refreshed);

            // Reaction time is carried over because Fetch loads it only for text-based MOR reads.
            mIncidentReactionTime = refreshed.mIncidentReactionTime;
            mIncidentReactionTimeDurationUnit = refreshed.mIncidentReactionTimeDurationUnit;

            mStagesCountIsValid = refreshed.mStagesCountIsValid;
            mStagesCount = refreshed.mStagesCount;

            mOccurrencesCountIsValid = refreshed.mOccurrencesCountIsValid;
            mOccurrencesCount = refreshed.mOccurrencesCount;

            // classifications
            mClassificationsCount = refreshed.mClassificationsCount;
            mClassificationsCountIsValid = refreshed.mClassificationsCountIsValid;


            // can close values
            mCanCloseIsValid = refreshed.mCanCloseIsValid;
            mCanCloseIncident = refreshed.mCanCloseIncident;

            // audit relatd ncs count
            mAuditRelatedFindingsCount = refreshed.mAuditRelatedFindingsCount;
            mAuditRelatedFindingsCountValid = refreshed.mAuditRelatedFindingsCountValid;

            // The revision status and modified date are not part of the base copy, so they are
            // copied here.
            DocumentStatus = refreshed.DocumentStatus;
            mModifiedDate = refreshed.mModifiedDate;
        }
        #endregion

        #region Override Methods / Events

        protected override void OnNotification(OblaVo.Observer.IObservable sender, OblaVo.Observer.ObserverEventArgs e)
        {
            // Stage collections raise these notifications; each case keeps the workflow and the
            // can-close cache consistent with the stage change.
            switch (e.Name)
            {
                case "StageAdded":
                    // add a new stage workflow item with Following
                    mStageWorkflows.AddNewOccurrenceIncidentStageWorkflow((OccurrenceIncidentStage) e.Value);
                    mCanCloseIsValid = false;
                    break;
                case "StageRemoved":
                    // The stage's workflow item is removed by its ID, then classifications that
                    // point at findings of the removed stage are dropped.
                    mStageWorkflows.RemoveByRelatedItemID((int) e.Value);

                    List<OccurrenceIncidentFinding> deletedFindings = mStages.GetDeletedFindingList();

                    if (deletedFindings.Count > 0 && mClassifications != null)
                    {
                        foreach (OccurrenceIncidentFinding finding in deletedFindings)
                        {
                            // The loop runs backwards so removing an item does not shift the next
                            // one past the index and skip it.
                            for (int i = mClassifications.Count-1; i >= 0; i--)
                            {
                                OccurrenceIncidentClassification c = mClassifications[i];
                                if (c.FindingID == finding.ID)
                                {
                                    mClassifications.Remove(c);
                                }
                            }
                        }
                    }
                    mCanCloseIsValid = false;
                    break;
                case "StageInserted":
                    // The insert position is carried in StageChangeInfo, so the new workflow item
                    // is placed relative to an existing stage.
                    StageChangeInfo changeInfo = (StageChangeInfo) e.Value;
                    // insert a new stage workflow item with FollowedBy, 
                    mStageWorkflows.InsertNewOccurrenceIncidentStageWorkflow(changeInfo.StageID, changeInfo.StageTypeDescription, changeInfo.InsertStageID);
                    mCanCloseIsValid = false;
                    break;
                case "StageStateChanged":
                    mCanCloseIsValid = false;
                    // Only closing a stage moves the workflow forward; any state change still
                    // invalidates can-close.
                    if (((OccurrenceIncidentStage) e.Value).Closed)
                    {
                        StageWorkflowManager.UpdateWorkflow(mStages, mStageWorkflows, ((OccurrenceIncidentStage) e.Value).ID);
                    }
                    break;
                case "OccurrenceCountChangedAdded":
                    // The occurrence count is recomputed on the next read.
                    mOccurrencesCountIsValid = false;
                    break;
            }

            // Base handling runs after the local updates, so it sees the adjusted workflows and
            // caches.
            base.OnNotification(sender, e);
        }

		#endregion

		#region Factory Methods

        /// <summary>
        /// Create new occurrence incident or load from type if available
        /// </summary>
        public static OccurrenceIncident NewOccurrenceIncident()
        {
            // The default TypeCriteria uses -1 for both type and location, so DataPortal_Create
            // looks up a template for type -1.
            OccurrenceIncident incident = Session.Instance().NewObject(
                new TypeCriteria()
                ) as OccurrenceIncident;

            // A template may already set a status; -1 means none was set, so the incident starts
            // Open.
            if (incident != null && incident.StatusID == -1)
            {
                incident.StatusID = (int)SystemOccurrenceIncidentStatus.Open;
            }

            return incident;
        }

        /// <summary>
        /// Create new occurrence incident or load from type if available
        /// </summary>
        public static OccurrenceIncident NewOccurrenceIncidentWithoutOccAndTemplate()
        {
            OccurrenceIncident incident = Session.Instance().NewObject(
                new TypeCriteria(CurrentUserOwnerID, -1)
                ) as OccurrenceIncident;

            if (incident != null && incident.StatusID == -1)
            {
                incident.StatusID = (int)SystemOccurrenceIncidentStatus.Open;
            }

            // The flag lets HasMainOccurrenceRule pass, since this incident starts with no
            // occurrences.
            incident.RaisedWithoutOccurrence = true;

            return incident;
        }

        /// <summary>
		/// Create a new incident report using values from an occurrence
		/// </summary>
		/// <param name="occurrence">Occurrence containing values to copy into the new incident report</param>
		/// <returns>A new incident report with values from the occurrence</returns>
        public static OccurrenceIncident NewOccurrenceIncident(Occurrence occurrence)
        {
            // Get the incident report type filter values from the occurrence
            OccurrenceIncident retVal =
                Session.Instance().NewObject(
                new TypeCriteria(occurrence.ReportTypeID, occurrence.LocationID)
                ) as OccurrenceIncident;

            // The occurrence's report type and location select the template. Afterwards the
            // occurrence is cloned into the collection as the main occurrence.
            if (retVal != null)
            {
                // Copy the values from the occurrence
                retVal.CopyFromOccurrence(occurrence);

                if (retVal.StatusID == -1)
                {
                    retVal.StatusID = (int)SystemOccurrenceIncidentStatus.Open;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Create new occurrence incident or load from standard event template
        /// </summary>
        /// <param name="standardEventTemplateID">Id of the template to load from</param>
        public static OccurrenceIncident NewOccurrenceIncident(int standardEventTemplateID)
        {
            StandardEventCriteria criteria = new StandardEventCriteria(standardEventTemplateID);
            // DataPortal_Create(StandardEventCriteria) throws TemplateDeletedException when the
            // template no longer exists.
            return (OccurrenceIncident) Session.Instance().NewObject(criteria);
        }

        /// <summary>
        /// Create new occurrence incident or load from standard event template with an occurrence
        /// </summary>
        /// <param name="standardEventTemplateID">Id of the template to load from</param>
        /// <param name="mainOccurrence">Occurrence to load into the incident</param>
        public static OccurrenceIncident NewOccurrenceIncident(int standardEventTemplateID, Occurrence mainOccurrence)
        {
            StandardEventCriteria criteria = new StandardEventCriteria(standardEventTemplateID);
            OccurrenceIncident newIncident = (OccurrenceIncident)Session.Instance().NewObject(criteria);
            // The incident is new, so nominating also copies report type, MOR flag, date and title
            // from the occurrence.
            newIncident.Occurrences.Add(mainOccurrence);
            newIncident.NominateMainOccurrence(mainOccurrence.ID);

            return newIncident;
        }

		/// <summary>
		/// Get an existing incident report object with the specified primary key
		/// </summary>
        /// <param name="id">Primary key of the occurrence incident to retrieve</param>
        /// <returns>An incident report with the specified primary key</returns>
        public static OccurrenceIncident GetOccurrenceIncident(int id)
        {
            // Goes through the session with DefaultCriteria keyed by ID and type.
            return (OccurrenceIncident) Session.Instance().GetObject(new DefaultCriteria(id, typeof (OccurrenceIncident)));
		}

        public static OccurrenceIncident GetOccurrenceIncident(SafeDataReader reader)
        {
            // Fetch is called with textBased false, so the reaction time is not read from the
            // application server here.
            OccurrenceIncident OccurrenceIncident = new OccurrenceIncident();
            OccurrenceIncident.Fetch(reader, false);
            return OccurrenceIncident;
        }

        [Serializable()]
        class TypeCriteria : DefaultCriteria
        {
            int mOccurrenceTypeID = -1;
            int mLocationID = -1;

            /// <summary>
            /// The base ID of -1 marks a create request; the type and location IDs select the
            /// template in DataPortal_Create.
            /// </summary>
            public TypeCriteria(int occurrenceTypeID, int locationID)
                : base(-1, typeof(OccurrenceIncident))
            {
                mOccurrenceTypeID = occurrenceTypeID;
                mLocationID = locationID;
            }

            public TypeCriteria()
                : this(-1, -1)
            {
            }

            public int OccurrenceTypeID
            {
                get
                {
                    return mOccurrenceTypeID;
                }
            }


            public int LocationID
            {
                get
                {
                    return mLocationID;
                }

            }
        }


        [Serializable()]
        class StandardEventCriteria : DefaultCriteria
        {
            int mStandardEventID = -1;

            /// <summary>
            /// Carries only the template ID; the create path loads and applies that template.
            /// </summary>
            public StandardEventCriteria(int standardEventID)
                : base(-1, typeof(OccurrenceIncident))
            {
                mStandardEventID = standardEventID;
            }

            public StandardEventCriteria()
                : this(-1)
            {
            }

            public int StandardEventID
            {
                get
                {
                    return mStandardEventID;
                }
            }

            
        }

		#endregion

		#region Rules

        protected override void AddClientSideRules()
        {
            base.AddClientSideRules();

            // CloseIncidentStagesClosedRule is registered on Incident, and the fields rule is
            // registered under three property names; the rule switches on e.PropertyName to decide
            // which check applies.
            ValidationRules.AddRule(CloseIncidentStagesClosedRule, "Incident");
            ValidationRules.AddRule(CloseIncidentFieldsRequiredRule, "ClosedByPersonID");
            ValidationRules.AddRule(CloseIncidentFieldsRequiredRule, "ClosedDate");
            ValidationRules.AddRule(CloseIncidentFieldsRequiredRule, "StatusID");

            // NumberRequiredRule skips new incidents, because the server rule can still fill in a
            // number.
            ValidationRules.AddRule(HasMainOccurrenceRule, "Incident");
            ValidationRules.AddRule(NumberRequiredRule, "Number");
        }

        protected override void AddServerSideRules()
        {
            // The uniqueness check needs a database count and may draw a number, so it runs on the
            // server only.
            ValidationRules.AddServerRule(NumberNotUniqueRule, "Number");
        }

        public static bool HasMainOccurrenceRule(object target, RuleArgs e)
        {
            OccurrenceIncident incident = (OccurrenceIncident) target;

            // An incident created without an occurrence needs no main occurrence.
            if (incident.RaisedWithoutOccurrence)
            {
                return true;
            }

            // When the collection is not loaded but the count is positive, the rule passes without
            // checking IsMain on any occurrence.
            if (incident.Occurrences == null && incident.OccurrencesCount > 0)
            {
                return true;
            }

            if (!incident.HasMainOccurrence)
            {
                e.Description = Strings.SMainOccurrenceRequired;
                return false;
            }

            return true;
        }

        public static bool NumberRequiredRule(object target, RuleArgs e)
        {
            OccurrenceIncident incident = (OccurrenceIncident) target;

            // A saved incident with an empty number fails, while a new one may still have it
            // filled by NumberNotUniqueRule.
            if (!incident.IsNew && string.IsNullOrEmpty(incident.Number))
            {
                e.Description = Strings.SIncidentNumberRequired;
                return false;
            }

            return true;
        }

        const string CNumberORMPath = "OccurrenceIncident.Number";
        const string CIDORMPath = "OccurrenceIncident.ID";
        /// <summary>
        /// Runs on the server. A blank number is filled from the report-type sequence, and the loop
        /// draws again until no other incident uses that number. A number that was supplied is
        /// checked once and is never replaced. If GetNewNumber returns string.Empty, for example
        /// when mReportTypeID is -1, the loop stops and a taken empty number fails the rule.
        /// </summary>
        public static bool NumberNotUniqueRule(object target, RuleArgs e)
        {
            OccurrenceIncident occurrence = (OccurrenceIncident) target;

            int matchingOccurrenceCount;
            // Whitespace-only numbers count as blank here and are replaced; NumberRequiredRule
            // treats only null or empty as missing.
            bool numberIsRequired = string.IsNullOrWhiteSpace(occurrence.Number);

            do
            {
                if(numberIsRequired)
                {
                    occurrence.Number = occurrence.GetNewNumber();
                }

                matchingOccurrenceCount = CountDuplicateOccurrenceIncidentNumbers(occurrence.Number, occurrence.ID);


            } while (numberIsRequired && matchingOccurrenceCount > 0 && !string.IsNullOrEmpty(occurrence.Number));


            // A supplied number that another incident already uses fails here, because only blank
            // numbers are redrawn.
            if (matchingOccurrenceCount > 0)
            {
                e.Description = Strings.SIncidentNumberNotUnique;
                return false;
            }

            return true;
        }

        private static int CountDuplicateOccurrenceIncidentNumbers(string number, int incidentId)
        {
            // This incident's own ID is excluded, so re-validating a saved incident against its
            // own number finds zero matches.
            Condition numberIsEqualToPassedNumber = new SimpleCondition(CNumberORMPath, Operator.EqualTo, number);
            Condition excludeIncidentId = new SimpleCondition(CIDORMPath, Operator.NotEqualTo, incidentId);
            Condition combinedConditions = new Conjunction(numberIsEqualToPassedNumber, excludeIncidentId);
            RecordsCount duplicateOccurrenceNumbers = RecordsCount.GetRecordsCount(combinedConditions, "OccurrenceIncident");
            return duplicateOccurrenceNumbers.Count;
        }

        public static bool OccurrenceRequiredRule(object target, RuleArgs e)
        {
            OccurrenceIncident occurrence = (OccurrenceIncident) target;

            // Reading OccurrencesCount may load the occurrence collection when no valid cached
            // count exists.
            if (occurrence.OccurrencesCount == 0)
            {
                e.Description = Strings.SOccurrenceRequired;
                return false;
            }

            return true;
        }

        public static bool CloseIncidentStagesClosedRule(object target, RuleArgs e)
        {
            OccurrenceIncident incident = (OccurrenceIncident) target;

            // Fails only when the closed date and Closed status are both present and some stage is
            // still open; reading CanCloseIncident may load the stages.
            bool hasClosedDate = !string.IsNullOrEmpty(incident.ClosedDate);
            bool closing = incident.StatusID == (int)SystemOccurrenceIncidentStatus.Closed;

            if (hasClosedDate && closing && !incident.CanCloseIncident)
            {
                e.Description = Strings.SCloseIncidentStageRule;
                return false;
            }

            return true;
        }

        public static bool CloseIncidentFieldsRequiredRule(object target, RuleArgs e)
        {
            OccurrenceIncident incident = (OccurrenceIncident) target;

            bool hasClosedDate = !string.IsNullOrEmpty(incident.ClosedDate);
            bool hasClosedByUser = incident.ClosedByPersonID != -1;
            bool closing = incident.StatusID == (int)SystemOccurrenceIncidentStatus.Closed;
            bool ret = true;

            // ClosedByPersonID fails when a date or Closed status exists without a closer;
            // ClosedDate fails when the status is Closed without a date; StatusID fails when a
            // date exists but the status is not Closed. After ReopenIncident all three pass.
            switch (e.PropertyName)
            {
                case "ClosedByPersonID":
                    if ((hasClosedDate || closing) && !hasClosedByUser)
                    {
                        ret = false;
                        e.Description = Strings.SCloseIncidentCloserRule;
                    }
                    break;
                case "ClosedDate":
                    if (closing && !hasClosedDate)
                    {
                        e.Description = Strings.SCloseIncidentClosedDateRule;
                        ret = false;
                    }
                    break;
                case "StatusID":
                    if (hasClosedDate && !closing)
                    {
                        e.Description = Strings.SCloseIncidentStatusRule;
                        return false;
                    }
                    break;
            }

            return ret;
        }

        #endregion

        protected override void AssignServerDefaults()
        {
            // only one create and modify date assigner
            if (mCreatedByPersonID == -1)
            {
                // Creator and creation date are filled only when unset, so existing values survive
                // later saves; the base defaults run afterwards.
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            if (mDateCreated.IsEmpty)
            {
                // Stored as text in the general short date-and-time format.
                mDateCreated.Text = DateTime.Now.ToString("g");
            }

            base.AssignServerDefaults();
        }

        protected override void CheckMyWarnings()
        {
            // Overdue warnings apply only to incidents that are not Closed.
            if (!Closed && IsOverdue)
            {
                ValidationRules.CheckRule(CommonRuleFactory.AssertWarning("TargetDate", Strings.SRecordOverdueWarning));
            }

            // An MOR incident with no report sent date gets a warning naming its deadline. When
            // the reaction time was not fetched it is 0, and the deadline equals the event date.
            if (IsMOR && mReportSentDate.IsEmpty)
            {
                ValidationRules.CheckRule(CommonRuleFactory.AssertWarning("EventDate", string.Format(Strings.SMandatorySubmissionWarning, GetTargetSubmissionDate())));
            }
        }

		protected override void ApplySecurity()
		{
			// Assigning mStages, mNotes and mRiskAssessments here also loads those collections.
			// mCanView is re-evaluated after each merge of child permissions.
			var client = SecurityClient.GetInstance();
			BacchusIdentity currentIdentity = (BacchusIdentity) Thread.CurrentPrincipal.Identity;

            // Apply the object-level (inherited) and instance specific permissions
            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(currentIdentity.SessionID, this, SecurableObjectType.OccurrenceIncident, currentIdentity.UserID, ID);
			mCanView = client.CanView(currentIdentity.SessionID, this, SecurableCommandID.Common_View_General);

			mStages = OccurrenceIncidentStagesCollection.GetOccurrenceIncidentStagesCollection(this);

            // Stage permissions and risk assessment permissions are collected apart and filtered
            // before merging, whereas note permissions below are merged directly.
            SecurableCommandID[] actionSecurity = new SecurableCommandID[] { };
            SecurableCommandID[] findingsSecurity;

            if (mStages != null)
			{
				foreach (OccurrenceIncidentStage stage in mStages)
				{
					// Each stage's permissions are gathered into actionSecurity rather than into
					// this incident's own permissions.
					actionSecurity = client.AddChildPermissions(actionSecurity, stage.ExtendedSecurityInfo);
				}

				mCanView = client.CanView(currentIdentity.SessionID, this, SecurableCommandID.Common_View_General);
			}

			mNotes = OccurrenceIncidentNotesCollection.GetOccurrenceIncidentNotesCollection(this);
			if (mNotes != null)
			{
				foreach (OccurrenceIncidentNote note in mNotes)
				{
					// Note permissions go straight into ExtendedSecurityInfo without any filtering
					// by object type.
					ExtendedSecurityInfo = client.AddChildPermissions(ExtendedSecurityInfo, note.ExtendedSecurityInfo);
				}
				mCanView = client.CanView(currentIdentity.SessionID, this, SecurableCommandID.Common_View_General);
			}

            findingsSecurity = new SecurableCommandID[] { };
            mRiskAssessments = OccurrenceIncidentRiskAssessmentsCollection.GetOccurrenceIncidentRiskAssessmentsCollection(this);
            if(mRiskAssessments != null)
            {
                foreach(OccurrenceIncidentRiskAssessment riskAssessment in mRiskAssessments)
                {
                    findingsSecurity = client.AddChildPermissions(findingsSecurity, riskAssessment.ExtendedSecurityInfo);
                }
            }

            // Only commands that belong to the OccurrenceIncident object type are kept from the
            // stage and risk assessment sets. For example, a stage command for another object type
            // is dropped.
            ArrayList filteredValues = new ArrayList();
            foreach (SecurableCommandID securityValue in findingsSecurity)
            {
                if (SecurableCommandUIInfo.GetSecurableObjectType(securityValue) == SecurableObjectType.OccurrenceIncident)
                {
                    filteredValues.Add(securityValue);
                }
            }

            foreach (SecurableCommandID securityValue in actionSecurity)
            {
                if (SecurableCommandUIInfo.GetSecurableObjectType(securityValue) == SecurableObjectType.OccurrenceIncident)
                {
                    filteredValues.Add(securityValue);
                }
            }
			// The filtered commands are merged in one call, and view access is then evaluated on
			// the final permission set.
			ExtendedSecurityInfo = client.AddChildPermissions(ExtendedSecurityInfo, (SecurableCommandID[]) filteredValues.ToArray(typeof(SecurableCommandID)));
			mCanView = client.CanView(currentIdentity.SessionID, this, SecurableCommandID.Common_View_General);
		}

        /// <summary>
        /// Allow the occurrence incident report template rule to take priority with the incident report number generation
        /// </summary>
        /// <returns></returns>
		string GetNewNumber()
		{
			// Without a report type, or when the sequence query returns no row, the result is an
			// empty string.
			if (mReportTypeID != -1)
			{
				// Suppress keeps the sequence read out of the ambient save transaction.
				using (new TransactionScope(TransactionScopeOption.Suppress))
				{
					Collection<IDataParameter> mParams = new Collection<IDataParameter>();
					mParams.Add(ConnectionFactory.GetParameter("ID", mReportTypeID, -1, "Sql"));
					mParams.Add(ConnectionFactory.GetParameter("DefaultID", 1, -1, "Sql"));

					using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectIncidentNumberSequenceByReportTypeID", mParams, ConnectionID)))
					{
						if (reader.Read())
						{
							string prefix = reader.GetString("Prefix");
							long lngNumber = reader.GetInt64("Number");

							// The prefix and number are joined with no separator. For example,
							// prefix INC and number 42 give INC42.
							return string.Format("{0}{1}", prefix, lngNumber);
						}
					}
				}
			}

			return string.Empty;
		}

		#region Unit Of Work Implementation

        protected override ModuleKey Module
        {
            get
            {
                return ModuleKey.OccurrenceIncidents;
            }
        }

        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.OccurrenceIncident;
            }
        }

        private void ApplyOccurrenceActionSubTypes(AuditLogEntry logEntry, Occurrence newState, Occurrence oldState)
        {
            // Bits are set only for a new occurrence or a status change, by comparing the status
            // display strings against the accepted and rejected texts.
            if (oldState == null || newState.Status != oldState.Status)
            {
                if (newState.Status == Strings.SOccurrenceStatusAccepted)
                {
                    logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceAccepted;
                }

                if (newState.Status == Strings.SOccurrenceStatusRejected)
                {
                    logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceRejected;
                }
            }
        }

        // don't log when the occurrence is inserted into the incident set, self and tempid association parent properties, or when collections are changed
        private bool LogModifiedOrAcceptedOccurrence(Occurrence occurrence)
        {
            // Only dirty occurrences whose parent is this incident or unassigned count as modified
            // or accepted.
            return occurrence.IsDirty && (occurrence.ParentID == ID || occurrence.ParentID == -1);
        }


        /// <summary>
        /// Loggers are rebuilt for each transaction and are not serialized with the object.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        List<BusinessObjectAuditLogger> mOccurrenceAuditLoggers;
        /// <summary>
        /// Indexes into mOccurrences for occurrences logged as modified. Together with
        /// mDeletedOccurrences it is paired with the loggers by index.
        /// </summary>
        List<int> mDirtyOccurrenceIndexes;
        List<Occurrence> mDeletedOccurrences;
        /// <summary>
        /// Set when any dirty occurrence gets an installed logger; PopulateAuditLogEntry then adds
        /// a generic detail line.
        /// </summary>
        bool mOccurrenceCollectionChanged;
        
        [NonSerialized]
        List<AffectedBusinessObjectFindingInfo> mAffectedObjectsUpdateInfoList;

        /// <summary>
        /// Freshly fetched copies of occurrences that joined this incident from elsewhere, filled
        /// by GetServerObject. They serve as old states for auditing and as source states in
        /// ProcessUnitOfWork.
        /// </summary>
        [NonSerialized]
        internal List<Occurrence> mAcceptedTransferredOccurrences;

        /// <summary>
        /// Occurrences already on the server copy that are dirty; ProcessUnitOfWork uses them as
        /// prior states.
        /// </summary>
        [NonSerialized]
        List<Occurrence> mChangedOccurrences;

        protected override void OnBeginTransaction(UpdateEventArgs args)
        {
            Occurrence occurrence = null;
            // The server object holds the stored state of the incident, which is used to find
            // occurrences that are no longer present here.
            OccurrenceIncident incident = (args.ServerObject as OccurrenceIncident);
            mOccurrenceCollectionChanged = false;
            mOccurrenceAuditLoggers = new List<BusinessObjectAuditLogger>();
            mDirtyOccurrenceIndexes = new List<int>();
            mDeletedOccurrences = new List<Occurrence>();

            // Occurrences must be loaded before any of the passes below can walk them.
            if (mOccurrences == null)
            {
                LoadOccurrences();
            }

            base.OnBeginTransaction(args);

            BusinessObjectAuditLogger objAuditLogger;

            // When the incident is deleted together with its occurrences, each occurrence gets a
            // deletion logger. Otherwise only modified or accepted ones are logged, by their
            // index.
            for (int i = 0; i < mOccurrences.Count; i++)
            {
                occurrence = mOccurrences[i];

                // Check if incident is deleted and occurrence deletion is active so we can log
                if (IsDeleted && mDeleteOccurrences)
                {
                    objAuditLogger = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

                    // BeginTransaction runs on every logger created, but only installed loggers
                    // are kept and paired with an occurrence.
                    if (objAuditLogger.Installed)
                    {
                        mOccurrenceAuditLoggers.Add(objAuditLogger);
                        mDeletedOccurrences.Add(occurrence);
                    }

                    objAuditLogger.BeginTransaction();
                }
                // check existing occurrence is modified or accepted
                else if (LogModifiedOrAcceptedOccurrence(occurrence))
                {
                    objAuditLogger = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

                    if (objAuditLogger.Installed)
                    {
                        mOccurrenceAuditLoggers.Add(objAuditLogger);
                        mOccurrenceCollectionChanged = true;
                        // The dirty-occurrence loggers are all added during this loop, before any
                        // from the removal pass below, which is the order OnCommitTransaction
                        // relies on.
                        mDirtyOccurrenceIndexes.Add(i);
                    }

                    objAuditLogger.BeginTransaction();
                }
            }

            if (!base.IsDeleted)
            {
                // Occurrences present on the stored incident but absent here, and not queued for
                // transfer, are logged as deleted from this incident.
                foreach (Occurrence newOccurrence in incident.Occurrences)
                {
                    if (this.Occurrences.ItemByID(newOccurrence.ID) == null && !mOccurrenceTransferQueue.ContainsKey(newOccurrence))
                    {
                        objAuditLogger = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

                        if (objAuditLogger.Installed)
                        {
                            mOccurrenceAuditLoggers.Add(objAuditLogger);
                            mDeletedOccurrences.Add(newOccurrence);
                        }

                        objAuditLogger.BeginTransaction();
                    }
                }
            }
        }

        Occurrence GetOldState(OccurrenceIncident oldIncident, int id)
        {
            // Transferred-in occurrences are not on the stored incident, so their freshly fetched
            // copy is used as the old state; otherwise the stored incident is searched, which may
            // return null.
            if (mAcceptedTransferredOccurrences.Count > 0)
            {
                foreach (Occurrence occurrence in mAcceptedTransferredOccurrences)
                {
                    if (occurrence.ID == id)
                    {
                        return occurrence;
                    }
                }
            }

            return oldIncident.Occurrences.ItemByID(id);
        }

        /// <summary>
        /// Loggers in mOccurrenceAuditLoggers are paired by index first with
        /// mDirtyOccurrenceIndexes and then with mDeletedOccurrences, in the order that
        /// OnBeginTransaction added them. For
        /// deleted occurrences, a deleted clone is the new state. When there is no old state, an
        /// empty new occurrence stands in as the before image. If writing any entry fails, every
        /// logger is rolled back and the exception is rethrown.
        /// </summary>
        protected override void OnCommitTransaction(UpdateEventArgs args)
        {
            OccurrenceIncident oldIncident = (args.ServerObject as OccurrenceIncident);

            // The base commit runs before any occurrence entries are written.
            base.OnCommitTransaction(args);

            if (oldIncident != null)
            {
                Occurrence oldState = null;
                Occurrence newState = null;

                for (int i = 0; i < mOccurrenceAuditLoggers.Count; i++)
                {
                    // For example, with two dirty indexes and one deleted occurrence, loggers 0
                    // and 1 map to mOccurrences by index and logger 2 maps to
                    // mDeletedOccurrences[0].
                    if (i < mDirtyOccurrenceIndexes.Count)
                    {
                        newState = mOccurrences[mDirtyOccurrenceIndexes[i]];
                        oldState = GetOldState(oldIncident, newState.ID);
                    }
                    else if (mDeletedOccurrences.Count > 0)
                    {
                        oldState = mDeletedOccurrences[i - mDirtyOccurrenceIndexes.Count];
                        newState = mDeletedOccurrences[i - mDirtyOccurrenceIndexes.Count].Clone();
                        // The deleted clone gives the log a new state marked as deleted while the
                        // original stays as the before image.
                        newState.Delete();
                    }

                    BusinessObjectAuditLogger objAuditLogger = mOccurrenceAuditLoggers[i];

                    // Uninstalled loggers and a null new state produce no entry.
                    if (objAuditLogger.Installed && newState != null)
                    {
                        try
                        {
                            objAuditLogger.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(), newState.ID, ModuleKey.Occurrences, newState.FriendlyName, SecurableObjectType.Occurrence, oldState == null ? new OccurrenceProxy(Occurrence.NewOccurrence()) : new OccurrenceProxy(oldState), new OccurrenceProxy(newState), CreateXmlChangeSetGenerator());

                            // Add action sub types for approved and rejected occurrences
                            ApplyOccurrenceActionSubTypes(objAuditLogger.LogEntry, newState, oldState);

                            objAuditLogger.CommitTransaction();
                        }
                        catch (Exception)
                        {
                            // Any failure rolls back the incident's logger and every occurrence
                            // logger before the exception is rethrown.
                            OnRollbackTransaction(args);
                            throw;
                        }
                    }
                }
            }
        }

        protected override void OnRollbackTransaction(UpdateEventArgs args)
        {
            base.OnRollbackTransaction(args);

            // The list is null when no transaction began on this instance.
            if (mOccurrenceAuditLoggers != null)
            {
                foreach (BusinessObjectAuditLogger objAuditLogger in mOccurrenceAuditLoggers)
                {
                    objAuditLogger.RollbackTransaction();
                }
            }
        }

        protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            OccurrenceIncident oldObj = (args.ServerObject as OccurrenceIncident);

            if (oldObj != null)
            {
                // The incident's own entry compares the stored object with this one using the
                // occurrence change-set generator.
                mBusinessObjectAuditLogger.PopulateLogEntry(
                    IdentityUtils.GetCurrentUserSessionID(),
                    ID,
                    Module,
                    FriendlyName,
                    SecurableObjectType.OccurrenceIncident,
                    oldObj,
                    this,
                    new OccurrenceChangeSetGenerator()
                );

                if (mOccurrenceCollectionChanged)
                {
                    // The generic text is used only when the generator produced no details.
                    if (logEntry.Details == null)
                    {
                        logEntry.Details = "The occurrence collection has been modified.";
                    }
                }

                // Add action sub types for incident closing and re-opening
                if (this.Closed && oldObj.Closed)
                {
                    // When both the stored and the current incident are Closed, both the reopened
                    // and the closed bits are set.
                    logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceIncidentReOpened;
                    logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceIncidentClosed;
                }
                else if (!this.Closed && oldObj.Closed)
                {
                    // A change from Closed to not Closed is logged as reopened.
                    logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceIncidentReOpened;
                }
                else if (this.Closed && !oldObj.Closed)
                {
                    // A change from not Closed to Closed is logged as closed.
                    logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceIncidentClosed;
                }
            }
        }
		#endregion
    
        #region ExposedProperties
        [ActionSubType((int)OccurrenceActionSubTypes.OccurrenceIncidentStatusChanged)]
        [SystemKeyField("StatusID")]
        [Visibility(VisibilityTargets.List)]
        public override string StatusName
        {
            // Returns the stored status name, tied to StatusID for display.
            get { return mStatusName; }
        }

        [DefaultSearchField]
        [DisplayColumn]
        [DataType(FieldDataType.String)]
        public override string Number
        {
            get
            {
                return base.Number;
            }
            set
            {
                base.Number = value;
            }
        }

        [DefaultSearchField]
        [DisplayColumn]
        [DataType(FieldDataType.String)]
        public override string Title
        {
            get
            {
                return base.Title;
            }
            set
            {
                base.Title = value;
            }
        }

        [ActionSubType((int)OccurrenceActionSubTypes.OccurrenceIncidentIsMORChanged)]
        [Visibility(VisibilityTargets.List)]
        [DataType(FieldDataType.Boolean)]
        public override bool IsMOR
        {
            get
            {
                return mIsMOR;
            }
            set
            {
                // Notifies only on an actual change, so assigning the same value leaves the object
                // clean.
                if (value != mIsMOR)
                {
                    mIsMOR = value;
                    PropertyHasChanged("IsMOR");
                }
            }
        }

        [Visibility(VisibilityTargets.List)]
        public DateTime ModifiedDateTime
        {
            // Read-only for lists; DoBeforeUpdate sets the value through the private ModifiedDate
            // property on each save.
            get { return mModifiedDate.Date; }
        }

        DateTime ModifiedDate
        {
            get 
            {
                return mModifiedDate.Date;
            }
            set
            {
                // Raises a change only when the date differs.
                if (value != mModifiedDate.Date)
                {
                    mModifiedDate.Date = value;
                    PropertyHasChanged("ModifiedDate");
                }
            }
        }


        /// <summary>
        /// Get the date and time the occurrence occurred
        /// </summary>
        [ActionSubType((int)OccurrenceActionSubTypes.OccurrenceEventDateChanged)]
        [Visibility(VisibilityTargets.List)]
        public override DateTime EventDateTime
        {
            get
            {
                return base.EventDateTime;
            }
        }

        #endregion //ExposedProperties
    
        #region Create
        
        /// <summary>
        /// Create new occurrence incident or load from type if available
        /// </summary>
        void DataPortal_Create(TypeCriteria criteria)
        {
            // The sentinel skips template lookup altogether, leaving an empty incident.
            if (criteria.OccurrenceTypeID == CurrentUserOwnerID)
            {
                return;
            }

            // Create the occurrence incident
            // Check the list setup to see if it has a type-specific occurrence incident template to use - if so, set the values from there
            object templateID = DatabaseHelper.ExecuteScalar("CheckReportTypeOccurrenceIncidentTemplateAssociation", ConnectionFactory.GetParameter("ID", criteria.OccurrenceTypeID, -1, "Sql"), ConnectionID);

            // No association, or a database null, becomes -1. ApplyTemplateFromTemplateID applies
            // nothing for a non-positive ID.
            if (templateID == null || templateID == DBNull.Value)
            {
                templateID = -1;
            }

            // Load the default incident template - will be filled with null if report type create
            ApplyTemplateFromTemplateID((int)templateID, criteria.LocationID);
        }

        /// <summary>
        /// Create new occurrence incident or load from standard event template
        /// </summary>
        void DataPortal_Create(StandardEventCriteria criteria)
        {
            StandardEventTemplate template = StandardEventTemplate.GetStandardEventTemplate(criteria.StandardEventID);

            // The template fetch returns a new object when the ID no longer exists, and this is
            // treated as a deleted template.
            if (template.IsNew)
            {
                throw new TemplateDeletedException("The standard event template being applied to this incident no longer exists");
            }

            ApplyStandardEventTemplate(template);
        }

        #endregion

        #region Standard events

        void ApplyStandardEventTemplate(StandardEventTemplate template)
        {
            // The template writes its values into this incident, and then the incident is flagged
            // as raised from a standard event.
            template.ApplyToIncident(this);
            mRaisedFromStandardEvent = true;
        }

        #endregion

        #region Data Access

        // called to load data from the DAL
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);

            // fetch additional properties
            if (textBased && IsMOR)
            {
                // The reaction time is fetched only for text-based reads of MOR incidents;
                // otherwise it stays 0 and ReactionTime is blank.
                ApplicationServerClientProxy.DefaultInstance().GetIncidentReactionTime(IdentityUtils.GetCurrentUserConnectionID(), out mIncidentReactionTime, out mIncidentReactionTimeDurationUnit);
            }
        }

        protected override void FetchChildren(SafeDataReader reader, bool load)
        {
            base.FetchChildren(reader, load);

            // Revision status is fetched only when a revision is linked and no transaction is
            // active, so saves do not make this extra call.
            if (mRevisionID != -1 && Transaction.Current == null)
            {
                // fetch the latest revision info
                DocumentStatus = ReferencedDocumentRevisionStatus.GetReferencedDocumentRevisionStatus(mRevisionID);
            }
        }



        protected override void DoGetLazyLoadData()
        {
            // Six result sets are read in fixed order: occurrences, stages, classifications, a
            // figure for can-close, audit-related findings, and risk assessments. A set with no
            // row leaves its cached value and flag unchanged.
            using (SafeDataReader dataReader = new SafeDataReader(
                    DatabaseHelper.ExecuteReader("SelectOccurrenceIncidentLazyLoadData", ConnectionFactory.GetParameter("ID", this.ID, -1, "Sql"), ConnectionID)
                    )
                )
            {
                if (dataReader.Read())
                {
                    mOccurrencesCount = dataReader.GetInt32(0);
                    mOccurrencesCountIsValid = true;
                }

                dataReader.NextResult();
                if (dataReader.Read())
                {
                    mStagesCount = dataReader.GetInt32(0);
                    mStagesCountIsValid = true;
                }

                dataReader.NextResult();
                if (dataReader.Read())
                {
                    mClassificationsCount = dataReader.GetInt32(0);
                    mClassificationsCountIsValid = true;
                }

                dataReader.NextResult();
                if (dataReader.Read())
                {
                    // A zero means the incident can close. For example, 0 gives true and 3 gives
                    // false.
                    mCanCloseIncident = dataReader.GetInt32(0) == 0;
                    mCanCloseIsValid = true;
                }

                dataReader.NextResult();
                if (dataReader.Read())
                {
                    mAuditRelatedFindingsCount = dataReader.GetInt32(0);
                    mAuditRelatedFindingsCountValid = true;
                }

                dataReader.NextResult();
                if (dataReader.Read())
                {
                    mRiskAssessmentsCount = dataReader.GetInt32(0);
                    mRiskAssessmentsCountValid = true;
                }
            }
        }

        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            base.FetchChildCollectionsFromReader(reader);
            // The workflow checksum is taken straight after the base load, before any further
            // result sets are read.
            mStageWorkflows.CalculateChecksum();

            // Each following fetch consumes the next result set, and FetchFindings consumes two,
            // so this order must match the query's output.
            reader.NextResult();
            FetchActions(reader);

            reader.NextResult();
            FetchFindings(reader);

            reader.NextResult();
            FetchTeamMembers(reader);

            reader.NextResult();
            FetchStageAttachments(reader);

            reader.NextResult();
            FetchAttachmentItems(reader);

            reader.NextResult();
            FetchOccurrenceNotes(reader);

            reader.NextResult();
            FetchOccurrencesAttachments(reader);

            reader.NextResult();
            FetchOccurrenceAttachmentItems(reader);

            reader.NextResult();
            FetchStageAttachmentItems(reader);
        }

        private void FetchAttachmentItems(SafeDataReader reader)
        {
            while (reader.Read())
            {
                // Every attachment item row must match a loaded attachment; checksums are computed
                // only after all items are read.
                Attachment attachment = mAttachments.ItemByID(reader.GetInt32("AttachmentID"));
                attachment.FetchAttachmentItem(reader);
            }

            foreach (Attachment attachment in mAttachments)
            {
                attachment.AttachmentItems.CalculateChecksum();
            }
        }

        private void FetchOccurrenceNotes(SafeDataReader reader)
        {
            while (reader.Read())
            {
                // Each note row is matched to its occurrence by ParentID.
                Occurrence occurrece = mOccurrences.ItemByID(reader.GetInt32("ParentID"));
                occurrece.InitialiseNotes();
                occurrece.FetchNote(reader);
            }
        }

        private void FetchOccurrencesAttachments(SafeDataReader reader)
        {
            while (reader.Read())
            {
                Occurrence occurrence = mOccurrences.ItemByID(reader.GetInt32("ParentID"));
                // Attachment rows for occurrences that are not loaded are skipped.
                if (occurrence != null)
                {
                    occurrence.InitialiseAttachments();
                    occurrence.FetchAttachment(reader);
                }
            }
        }

        private void FetchOccurrenceAttachmentItems(SafeDataReader reader)
        {
            while (reader.Read())
            {
                Occurrence occurrence = mOccurrences.ItemByID(reader.GetInt32("OccurrenceID"));
                if (occurrence != null)
                {
                    occurrence.FetchAttachmentItem(reader);
                }
            }
        }

        private void FetchActions(SafeDataReader reader)
        {
            // Action lists are initialised on every stage first, so stages without actions end up
            // with empty lists rather than null.
            mStages.InitialiseActions();
            while (reader.Read())
            {
                OccurrenceIncidentStage stage = mStages.ItemByID(reader.GetInt32("StageID"));
                stage.FetchAction(reader);
            }
        }

        private void FetchFindings(SafeDataReader reader)
        {
            mStages.InitialiseFindings();
            while (reader.Read())
            {
                OccurrenceIncidentStage stage = mStages.ItemByID(reader.GetInt32("StageID"));
                stage.FetchObservationFinding(reader);
            }
            // The second result set holds non-conformance findings; observations come first.
            reader.NextResult();
            while (reader.Read())
            {
                OccurrenceIncidentStage stage = mStages.ItemByID(reader.GetInt32("StageID"));
                stage.FetchNonConformanceFinding(reader);
            }
        }

        private void FetchTeamMembers(SafeDataReader reader)
        {
            mStages.InitialiseTeamMembers();
            while (reader.Read())
            {
                OccurrenceIncidentStage stage = mStages.ItemByID(reader.GetInt32("StageID"));
                stage.FetchTeamMember(reader);
            }
        }

        private void FetchStageAttachments(SafeDataReader reader)
        {
            mStages.InitialiseAttachments();
            while (reader.Read())
            {
                OccurrenceIncidentStage stage = mStages.ItemByID(reader.GetInt32("ParentID"));
                stage.FetchAttachment(reader);
            }
        }

        private void FetchStageAttachmentItems(SafeDataReader reader)
        {
            mStages.InitialiseAttachmentItems();
            while (reader.Read())
            {
                OccurrenceIncidentStage stage = mStages.ItemByID(reader.GetInt32("StageID"));
                // Rows are skipped when either their stage or their attachment is not found.
                if (stage != null)
                {
                    Attachment attachment = stage.Attachments.ItemByID(reader.GetInt32("AttachmentID"));
                    if (attachment != null)
                    {
                        attachment.FetchAttachmentItem(reader);
                    }
                }
            }
        }

		// called to delete the incident and update related findings
        protected override void DoDeleteUpdate(UpdateEventArgs args)
		{
            // When occurrences are kept, they are detached from this incident before it is
            // deleted.
            if (!mDeleteOccurrences)
            {
                DatabaseHelper.ExecuteNonQuery("DisassociateOccurrenceByIncidentID", ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), ConnectionID);
            }

            // Non-conformance findings are handled before the base delete runs.
            UpdateNCFindings(args);

            base.DoDeleteUpdate(args);
		}



        private void UpdateNCFindings(UpdateEventArgs args)
        {
            // Stages and each stage's findings are loaded when absent, so every finding is
            // visited.
            if (mStages == null)
            {
                LoadStages();
            }

            List<OccurrenceIncidentFinding> mFindings = new List<OccurrenceIncidentFinding>();
            foreach (OccurrenceIncidentStage stage in mStages)
            {
                if (stage.Findings == null)
                {
                    stage.LoadFindings();
                }

                mFindings.AddRange(stage.Findings);
            }

            foreach (OccurrenceIncidentFinding finding in mFindings)
            {
                if (finding.FindingType == FindingType.NonConformance)
                {
                    // A non-conformance with no audit link is deleted; one linked to an audit is
                    // saved through its own Update.
                    if (((OccurrenceIncidentNonConformance)finding).AuditID == -1)
                    {
                        ((OccurrenceIncidentNonConformance)finding).DeleteNonConformance();
                    }
                    else
                    {
                        finding.Update(this, args);
                    }

                    // Valid findings are reported as updated objects keyed by finding ID.
                    if (finding.IsValid)
                    {
                        AddUpdatedObject(
                            new UpdatedObject()
                            {
                                Key = finding.ID,
                                TypeName = "Incident"
                            }
                        );
                    }
                }
            }
        } 

        protected override void ResetCalculatedValues()
        {
            // Only the can-close cache is reset here; the count caches keep their values.
            mCanCloseIsValid = false;
        }

        /// <summary>
        /// Get the Occurrences from the transfer queue and save them against their existing incidents
        /// Since the queue already has the occurrences added to their respective incidents, all we need
        /// to do is save the incidents and the occurrences should also be saved
        /// </summary>
        public void ProcessQueuedTransfers(UpdateEventArgs args)
        {
            // Queued occurrences are grouped by target incident ID so each target is saved once.
            // For example, occurrences queued to incidents 10, 10 and 12 produce two saves, and
            // the first instance seen for ID 10 collects both.
            Dictionary<int, OccurrenceIncident> updatedIncidents = new Dictionary<int, OccurrenceIncident>();
            foreach (Occurrence updatedOccurrence in mOccurrenceTransferQueue.Keys)
            {
                OccurrenceIncident incident;
                if(mOccurrenceTransferQueue.TryGetValue(updatedOccurrence, out incident))
                {
                    if(updatedIncidents.ContainsKey(incident.ID))
                    {
                        incident = updatedIncidents[incident.ID];
                    }
                    else
                    {
                        updatedIncidents.Add(incident.ID, incident);    
                    }

                    incident.Occurrences.Add(updatedOccurrence);
                }
            }

            foreach (OccurrenceIncident incident in updatedIncidents.Values)
            {
                try
                {
                    // Suppress makes each target save run outside the ambient transaction of this
                    // incident's save.
                    using (new TransactionScope(TransactionScopeOption.Suppress))
                    {
                        incident.Update(null, args);
                    }

                    if (!incident.IsValid)
                    {
                        // An invalid target incident adds an error to this incident's Occurrences
                        // property.
                        ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("Occurrences", Strings.SOccurrenceTransferError));   
                    }
                }   
                catch(ConcurrencyException)
                {    
                    // The target's first broken rule description is copied onto this incident,
                    // then the exception carries a freshly fetched copy of the target.
                    String concurError = incident.GetAllBrokenRules()[0].Description;
                    ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("CollectionConcurrency", concurError));
                    throw new ConcurrencyException(GetOccurrenceIncident(incident.ID));
                }   
            }

            // The queue is cleared only after every target saves; an exception leaves it intact.
            mOccurrenceTransferQueue.Clear();
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Transfers are processed first so target incidents are saved before this incident's
            // own children.
            ProcessQueuedTransfers(args);

            if (mStages != null)
            {
                if ((mRiskAssessments != null || mClassifications != null))
                {
                    mAffectedObjectsUpdateInfoList = new List<AffectedBusinessObjectFindingInfo>();

                    // Findings removed from stages determine which classifications and assessments
                    // must go.
                    List<OccurrenceIncidentFinding> deletedFindings = mStages.GetDeletedFindingList();

                    if (mRiskAssessments != null)
                    {
                        foreach (OccurrenceIncidentRiskAssessment assessment in mRiskAssessments)
                        {
                            // Positive IDs refer to saved findings; an assessment linked to a
                            // deleted finding is deleted with it.
                            if (assessment.FindingID > 0 || assessment.NCID > 0)
                            {
                                if (deletedFindings.Find(item => item.ID == assessment.FindingID || item.ID == assessment.NCID) != null)
                                {
                                    assessment.Delete();
                                }
                            }
                            else if (assessment.IsNew && assessment.FindingID < -1)
                            {
                                int stageIndex, findingIndex;
                                GetFindingIndex(assessment.FindingID, out stageIndex, out findingIndex, FindingType.Observation);

                                // Temporary IDs that match no finding are not recorded, so no real
                                // ID is assigned to them later.
                                if (stageIndex > -1 && findingIndex > -1)
                                {
                                    mAffectedObjectsUpdateInfoList.Add(new AffectedBusinessObjectFindingInfo(assessment, stageIndex, findingIndex));
                                }
                            }
                            else if (assessment.IsNew && assessment.NCID < -1)
                            {
                                int stageIndex, findingIndex;
                                GetFindingIndex(assessment.NCID, out stageIndex, out findingIndex, FindingType.NonConformance);

                                if (stageIndex > -1 && findingIndex > -1)
                                {
                                    mAffectedObjectsUpdateInfoList.Add(new AffectedBusinessObjectFindingInfo(assessment, stageIndex, findingIndex));
                                }
                            }
                        }
                    }

                    if (mClassifications != null)
                    {
                        foreach (OccurrenceIncidentClassification classification in mClassifications)
                        {
                            // Classifications follow the same linking rules as risk assessments.
                            if (classification.FindingID > 0 || classification.NCID > 0)
                            {
                                if (deletedFindings.Find(item => item.ID == classification.FindingID || item.ID == classification.NCID) != null)
                                {
                                    classification.Delete();
                                }
                            }
                            else if (classification.IsNew && classification.FindingID < -1)
                            {
                                int stageIndex, findingIndex;
                                GetFindingIndex(classification.FindingID, out stageIndex, out findingIndex, FindingType.Observation);

                                if (stageIndex > -1 && findingIndex > -1)
                                {
                                    mAffectedObjectsUpdateInfoList.Add(new AffectedBusinessObjectFindingInfo(classification, stageIndex, findingIndex));
                                }
                            }
                            else if (classification.IsNew && classification.NCID < -1)
                            {
                                int stageIndex, findingIndex;
                                GetFindingIndex(classification.NCID, out stageIndex, out findingIndex, FindingType.NonConformance);

                                if (stageIndex > -1 && findingIndex > -1)
                                {
                                    mAffectedObjectsUpdateInfoList.Add(new AffectedBusinessObjectFindingInfo(classification, stageIndex, findingIndex));
                                }
                            }
                        }
                    }
                }
            }

			// Every save stamps the modified date through the property, which marks the change.
			ModifiedDate = DateTime.Now;

            base.DoBeforeUpdate(args);
        }
        
        protected override OccurrenceIncident GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Both lists are rebuilt on each save; the server object falls back to a fetch with
            // new criteria when the base returns null.
            mAcceptedTransferredOccurrences = new List<Occurrence>();
            mChangedOccurrences = new List<Occurrence>();

            OccurrenceIncident incident = base.GetServerObject(parentServerObject) ?? DataPortal.Fetch<OccurrenceIncident>(NewCriteria());

            // For a new incident, every saved occurrence comes from elsewhere, so each one is
            // fetched again as its prior state.
            if (incident.IsNew)
            {
                foreach (Occurrence occurrence in mOccurrences)
                {
                    if (!occurrence.IsNew)
                    {
                        mAcceptedTransferredOccurrences.Add(Occurrence.GetOccurrence(occurrence.ID));
                    }
                }
            }
            else if (mOccurrences != null)
            {
                foreach (Occurrence occurrence in mOccurrences)
                {
                    // An occurrence missing from the stored incident joined it by transfer; one
                    // that is present and dirty was edited in place.
                    if (!incident.Occurrences.Contains(occurrence) && !occurrence.IsNew)
                    {
                        mAcceptedTransferredOccurrences.Add(Occurrence.GetOccurrence(occurrence.ID));
                    }
                    else if(incident.Occurrences.Contains(occurrence) && occurrence.IsDirty)
                    {
                        mChangedOccurrences.Add(occurrence);
                    }
                }
            }

            return incident;
        }
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // need to update Occurrences first so we get resolved IDs 
            if (mOccurrences != null)
            {
                // Notes and attachments follow the occurrences. Deletions of assessments and
                // classifications run before the stages, so their links to old findings need no
                // resolving.
                mOccurrences.Update(this, args);
            }

			if (mNotes != null)
			{
				mNotes.Update(this, args);
			}

			if (mAttachments != null)
			{
				mAttachments.Update(this, args);
			}

            //Delete risk assessments and classifications now so that finding IDs don't need to be resolved for them
            DeleteRiskAssessments(args);
            DeleteClassifications(args);

            Dictionary<int, int> idMap = null;
            if (mStages != null)
            {
                // New stage positions and temporary IDs are captured before saving, because saving
                // replaces the temporary IDs.
                Dictionary<int, int> newStageTempIDs = GetNewStageTempIDList();

                // Deleted stages are skipped here and removed later by mStages.Update, once the
                // workflows no longer point at them.
                UpdateStagesNoDeletes(args);

                // need to insert the resolved IDs into the workflow data services before updating
                if (newStageTempIDs.Count > 0)
                {
                    // For example, a new stage at position 2 with temporary ID -5 that is saved as
                    // 314 gives the map entry -5 to 314.
                    idMap = GetResolvedIDList(newStageTempIDs);
                }
            }

            // stage workflows depend on stages, so need to update after stages but before they are removed
            if (mStageWorkflows != null)
            {
                if (idMap != null)
                {
                    // Workflow items still hold temporary stage IDs until this call rewrites them
                    // from the map.
                    mStageWorkflows.ResolveTempStageIDs(idMap);
                }

                mStageWorkflows.Update(this, args);
            }

            // refactored to perform deletes after stageworkflows
			if (mStages != null)
			{
				mStages.Update(this, args);
			}

            // Findings have real IDs now, so recorded classifications and assessments can be
            // relinked before they are saved.
            ResolveTempFindingIDs();

			if (mClassifications != null)
			{
				mClassifications.Update(this, args);
			}

			if (mRiskAssessments != null)
			{
                mRiskAssessments.Update(this, args);
			}

            if (mCosts != null)
            {
                mCosts.Update(this, args);
            }
        }

        protected override void CheckConcurrency(IBacchusGenericBusinessBase parent, OccurrenceIncident serverState)
        {
            // when saving a new incident, check for existing occurrences that
            // have been associated with another incident
            if (IsNew)
            {
                // A new incident whose occurrence already belongs to another incident fails before
                // the base concurrency check runs.
                foreach (Occurrence occurrence in mOccurrences)
                {
                    if (occurrence.ParentID != -1 && occurrence.ParentID != ID)
                    {
                        ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("CollectionConcurrency", string.Format("{0}|{1}", AcceptedOccurrencyConcurrency, string.Format(Strings.SAcceptOccurrenceFailed, FriendlyName))));
                        throw new BacchusConcurrencyException();
                    }
                }
            }

            base.CheckConcurrency(parent, serverState);
        }



        Dictionary<int, int> GetNewStageTempIDList()
        {
            Dictionary<int, int> retVal = new Dictionary<int, int>();
            // Keys are list positions and values are temporary IDs, which lets GetResolvedIDList
            // read the real ID at the same position later.
            for (int i = 0; i < mStages.Count; i++)
            {
                if (mStages[i].IsNew)
                {
                    retVal.Add(i, mStages[i].ID);
                }
            }

            return retVal;
        }

        Dictionary<int, int> GetResolvedIDList(Dictionary<int, int> tempIDList)
        {
            // get list containing temp ID -> new ID
            Dictionary<int, int> idMap = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> data in tempIDList)
            {
                // Relies on stage positions staying the same between capture and resolution.
                idMap.Add(data.Value, mStages[data.Key].ID);
            }

            return idMap;
        }

        private void UpdateStagesNoDeletes(UpdateEventArgs args)
        {
            foreach (OccurrenceIncidentStage stage in mStages)
            {
                if (!stage.IsDeleted)
                {
                    stage.Update(this, args);
                }
            }
        }

        void GetFindingIndex(int findingID, out int stageIndex, out int findingIndex, FindingType findingType)
        {
            int curStageIndex = -1;
            int curFindingIndex = -1;

            for (int i = 0; i < mStages.Count; i++)
            {
                // The first stage containing the finding wins; both outputs stay -1 when no stage
                // has it.
                curFindingIndex = mStages[i].FindingIndexByID(findingID, findingType);
                
                if (curFindingIndex > -1)
                {
                    curStageIndex = i;
                    break;
                }
            }

            stageIndex = curStageIndex;
            findingIndex = curFindingIndex;
        }

        private void DeleteRiskAssessments(UpdateEventArgs args)
        {
            if (mRiskAssessments == null)
            {
                return;
            }

            foreach (OccurrenceIncidentRiskAssessment riskAssessment in mRiskAssessments)
            {
                // Deleted items still in the collection are saved first and then marked as old.
                if (riskAssessment.IsDeleted)
                {
                    riskAssessment.Update(this, args);
                    riskAssessment.SetOld();
                }
            }

            // The collection's own deleted list is processed the same way.
            List<OccurrenceIncidentRiskAssessment> deletedFullyChecksumedAssessments = mRiskAssessments.GetDeletedRiskAssessments();
            foreach (OccurrenceIncidentRiskAssessment riskAssessment in deletedFullyChecksumedAssessments)
            {
                riskAssessment.Update(this, args);
                riskAssessment.SetOld();
            }
        }

        private void DeleteClassifications(UpdateEventArgs args)
        {
            if (mClassifications == null)
            {
                return;
            }

            foreach (OccurrenceIncidentClassification classification in mClassifications)
            {
                if (classification.IsDeleted)
                {
                    classification.Update(this, args);
                    classification.SetOld();
                }
            }

            // Same two-step deletion as for risk assessments.
            List<OccurrenceIncidentClassification> deletedFullyChecksumedClassifications = mClassifications.GetDeletedClassifications();
            foreach(OccurrenceIncidentClassification classification in deletedFullyChecksumedClassifications)
            {
                classification.Update(this, args);
                classification.SetOld();
            }
        }

        private void ResolveTempFindingIDs()
        {
            if (mAffectedObjectsUpdateInfoList != null)
            {
                mAffectedObjectsUpdateInfoList.ForEach(delegate(AffectedBusinessObjectFindingInfo info)
                {
                    // Reads each finding at the position recorded in DoBeforeUpdate. The finding's
                    // type decides whether the real ID goes into NCID or FindingID.
                    OccurrenceIncidentFinding finding = mStages[info.StageIndex].Findings[info.FindingIndex];
                    int ID = finding.ID;

                    if (info.AffectedObject is OccurrenceIncidentRiskAssessment)
                    {
                        OccurrenceIncidentRiskAssessment assessment = (OccurrenceIncidentRiskAssessment)info.AffectedObject;
                        if (finding.FindingType == FindingType.NonConformance)
                        {
                            assessment.NCID = ID;
                        }
                        else
                        {
                            assessment.FindingID = ID;
                        }
                    }
                    else
                    {
                        OccurrenceIncidentClassification classification = (OccurrenceIncidentClassification)info.AffectedObject;
                        if (finding.FindingType == FindingType.NonConformance)
                        {
                            classification.NCID = ID;
                        }
                        else
                        {
                            classification.FindingID = ID;
                        }
                    }
                });
            }
        }

        #endregion

        #region IDeletableManagedAttachments & ISupportAttachment Members


        /// <summary>
        /// Override the FriendlyName property to make more user friendly in various scenarios.
        /// For example in tracking/audit log entries
        /// </summary>
        public override string FriendlyName
        {
            get 
            {
                // For example, number INC42 with type name Hazard gives INC42 - Hazard.
                return string.Format("{0} - {1}", mNumber, mReportTypeName);
            }
        }

        public ArrayList DeletableManagedAttachments
        {
            get
            {
                // A new empty list is returned on every call.
                return new ArrayList();
            }
        }

        public AttachmentsCollection GetAttachmentsCollection()
        {
            // Returns null when attachments are not loaded.
            return mAttachments;
        }

        #endregion

        public OccurrenceIncidentFinding FindingByID(int id, FindingType findingType)
        {
            // Returns the first match in stage order; Stages and each stage's Findings must be
            // loaded.
            foreach (OccurrenceIncidentStage stage in Stages)
            {
                OccurrenceIncidentFinding finding = stage.Findings.FindingByID(id, findingType);
                if (finding != null) { return finding; }
            }

            return null;
        }

        public void LoadPropertiesCollections()
        {
            this.LoadOccurrences();
            this.LoadAttachments();
            this.LoadCosts();
            this.LoadNotes();
        }

        public int GetNextActionNumber()
        {
            int retVal = 0;

            foreach (OccurrenceIncidentStage stage in Stages)
            {
                foreach (OccurrenceIncidentAction action in stage.Actions)
                {
                    // The highest action short number plus one. For example, 1, 4 and 2 give 5,
                    // and no actions gives 1; each short number must parse as an integer.
                    if (Int32.Parse(action.ShortNumber) > retVal)
                    {
                        retVal = Int32.Parse(action.ShortNumber);
                    }
                }
            }

            return ++retVal;
        }

        public int GetNextFindingNumber()
        {
            int retVal = 0;

            foreach (OccurrenceIncidentStage stage in Stages)
            {
                foreach (OccurrenceIncidentFinding finding in stage.Findings)
                {
                    // Only observation numbers count. For example, observations 3 and 7 with a
                    // non-conformance numbered 9 give 8.
                    if (finding.FindingType == FindingType.Observation &&
                        Int32.Parse(finding.FindingNumber) > retVal)
                    {
                        retVal = Int32.Parse(finding.FindingNumber);
                    }
                }
            }

            return ++retVal;
        }

        /// <summary>
        /// Replaces the old ID of the stage workflow item with the new ID
        /// </summary>
        internal void UpdateStageId(int oldId, int ID)
        {
            // Delegates to the workflow manager so workflow items follow the stage's new ID.
            StageWorkflowManager.UpdateStageId(oldId, ID, this.mStageWorkflows);
        }

        protected override IModuleSignatureBuilder GetSignatureBuilder()
        {
            return new OccurrenceIncidentSignatureBuilder();
        }

        public void ApplyTemplate(OccurrenceIncidentTemplate template, int locationID)
        {
            template.ApplyValuesTo(this, locationID);
            // Templates can add stages, so the stage count is invalidated.
            mStagesCountIsValid = false;
        }

        void ApplyTemplateFromTemplateID(int templateID, int locationID)
        {
            // Get the template associated with the incident
            OccurrenceIncidentTemplate template = OccurrenceIncidentTemplate.GetOccurrenceIncidentTemplate(templateID);
            // Nothing is applied when no template is found or the template ID is not positive, as
            // with the -1 from DataPortal_Create.
            if (template != null && template.ID > 0)
            {
                ApplyTemplate(template, locationID);
            }
        }

        internal void SetStageWorkflowCollectionConcurrencyRule()
        {
            // Raises an error under CollectionConcurrency with a workflow message that includes
            // the incident Number.
            ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule(
                "CollectionConcurrency",
                string.Format(Strings.SWorkflowConcurrencyError, Number)));
        }

        protected override void ProcessUnitOfWork(BacchusBusinessBaseUnitOfWork unitOfWork)
        {
            // Messages for occurrences go first, each in its own unit with the prior state and the
            // new state, and the incident's unit goes last.
            ConnectionInfo thisAppInfo = base.GetMessagingConnectionInfo();
            BacchusBusinessBaseUnitOfWork subUnit;

            // find any occurrence changes
            foreach (Occurrence occurrence in Occurrences)
            {
                // A transferred-in occurrence is sent as a source change, using its fetched copy
                // as the prior state.
                int transferedOccIndex = mAcceptedTransferredOccurrences.FindIndex(item => item.ID == occurrence.ID);

                // source changes
                if (transferedOccIndex > -1)
                {
                    subUnit = new BacchusBusinessBaseUnitOfWork(mAcceptedTransferredOccurrences[transferedOccIndex]);
                    subUnit.RegisterModifiedState(occurrence);
                    MessageTriggerClient.Instance().ProcessUnitOfWork(Thread.CurrentPrincipal, thisAppInfo, subUnit);
                }
                else // destination changes
                {
                    // Otherwise an occurrence that was edited in place is sent with its changed
                    // copy as the prior state.
                    transferedOccIndex = mChangedOccurrences.FindIndex(item => item.ID == occurrence.ID);

                    if (transferedOccIndex > -1)
                    {
                        subUnit = new BacchusBusinessBaseUnitOfWork(mChangedOccurrences[transferedOccIndex]);
                        subUnit.RegisterModifiedState(occurrence);
                        MessageTriggerClient.Instance().ProcessUnitOfWork(Thread.CurrentPrincipal, thisAppInfo, subUnit);
                    }
                }
            }

            // notify the occurrence collection has changed
            MessageTriggerClient.Instance().ProcessUnitOfWork(Thread.CurrentPrincipal, thisAppInfo, unitOfWork);
        }


        #region ISupportDeleteStatusCheck implementation

        public IAsyncResult BeginStatusCheck(AsyncCallback callback, object state)
        {
            // StatusCheck runs asynchronously on a delegate; the returned IAsyncResult must later
            // go to EndStatusCheck.
            DeleteStatusCheckAsynDelegate del = new DeleteStatusCheckAsynDelegate(StatusCheck);
            return del.BeginInvoke(callback, state);
        }

        public IDeleteStatusCheckResult StatusCheck()
        {
            // mDeleteOccurrences is passed so the check reflects whether the occurrences would be
            // deleted too.
            return OccurrenceIncidentDeleteStatusCheck.GetOccurrenceIncidentDeleteStatusCheck(this, mDeleteOccurrences);
        }

        public IDeleteStatusCheckResult EndStatusCheck(IAsyncResult ar)
        {
            // The cast recovers the delegate from the result, so ar must come from
            // BeginStatusCheck.
            AsyncResult asyncResult = (AsyncResult)ar;
            DeleteStatusCheckAsynDelegate del = (DeleteStatusCheckAsynDelegate)asyncResult.AsyncDelegate;
            return del.EndInvoke(ar);
        }

        #endregion

    }
	#endregion
}
