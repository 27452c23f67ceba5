/*
 * A child business object for one stage of an occurrence incident, held in an
 * OccurrenceIncidentStagesCollection. It owns collections of actions, findings, team members and
 * attachments; each is filled by calling its Initialise method first and then its Fetch method
 * once per row, because the Fetch methods drop rows while the collection is still null. Whether a
 * stage is closed depends on two fields, the closed date and the closer's ID, which CloseStage and
 * ReopenStage set together and three validation rules keep consistent. Many members cast Parent to
 * the stages collection to ask about start permission, duplicate stage types, permanent numbers
 * and ID remapping. A temporary number takes the place of Number until AssignServerDefaults swaps
 * in a permanent one, and NumberUniqueRule then raises the numeric suffix until the database
 * reports no clash.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Validation;

using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using Attachment = OblaVo.Bacchus.BusinessObjects.Core.Attachment;
using AttachmentsCollection = OblaVo.Bacchus.BusinessObjects.Core.AttachmentsCollection;
using ISupportAttachment = OblaVo.Bacchus.BusinessObjects.Core.ISupportAttachment;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Traceability;
using UIInfo = OblaVo.Bacchus.BusinessObjects.Administration.SecurableCommandUIInfo;
using OblaVo.ActiveObjects;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// Business object type OccurrenceIncidentStage 
	/// (editable object, small amount of data, temporary lifespan).<br/>
	/// This is a generated <see cref="OccurrenceIncidentStage"/> business object.
	/// </summary>
    [Serializable()]
    [ChildOf("OccurrenceIncident")]
	public class OccurrenceIncidentStage : 
        OccurrenceIncidentStageBase<OccurrenceIncidentStage>, ISupportAttachment
    {
        public const string ClassName = "OccurrenceIncidentStage";
        /// <summary>
        /// -1 means no temporary number. Positive values override Number and ShortNumber until
        /// AssignServerDefaults replaces them with a permanent number and resets this to 0.
        /// </summary>
        private int mTempNumber = -1;

		#region Business Methods

        /// <summary>
        /// Create a new object.
        /// </summary>
        protected OccurrenceIncidentStage()
        {
            // The stage gets a new ID, is marked as a child so it is saved through its parent, and
            // registers for notifications.
            SetID(NewID);
            MarkAsChild();
            RegisterAndSubscribe();
        }
        [ReferenceTypeName("OccurrenceIncident")]
        public virtual int IncidentID
        {
            get 
            {
                return ParentID;
            }
        }

        internal void InitialiseActions()
        {
             // This replaces any existing actions with an empty collection, so it must run before
             // FetchAction, and the stage registers again so the new collection is hooked up.
             mActions = OccurrenceIncidentActionsCollection.NewOccurrenceIncidentActionsCollection();
             RegisterAndSubscribe();
        }

        internal void FetchAction(SafeDataReader reader)
        {
            if (mActions != null)
            {
                mActions.Add(OccurrenceIncidentAction.GetOccurrenceIncidentAction(reader));
            }
        }

        public bool HasOutstandingActions
        {
	        get 
		    { 
                // LoadActions runs first so that mActions holds the stage's actions before it is
                // queried.
                LoadActions();
                return mActions.HasOutstanding;
            }
        }
        
        public bool HasOverdueActions
        {
	        get 
		    { 
                LoadActions();
                return mActions.OverdueCount > 0;
            }
        }

        /// <summary>
        /// Observation findings and non-conformance findings share the one findings collection.
        /// FindingIndexByID tells them apart by FindingType.
        /// </summary>
        internal void FetchObservationFinding(SafeDataReader reader)
        {
            if (mFindings != null)
            {
                mFindings.Add(OccurrenceIncidentObservationFinding.GetOccurrenceIncidentObservationFinding(reader));
            }
        }

        internal void FetchNonConformanceFinding(SafeDataReader reader)
        {
            if (mFindings != null)
            {
                mFindings.Add(OccurrenceIncidentNonConformance.GetOccurrenceIncidentNonConformance(reader));
            }
        }

        internal void InitialiseFindings()
        {
            // Like InitialiseActions, this always discards the current findings. Call it before
            // FetchObservationFinding or FetchNonConformanceFinding.
            mFindings = OccurrenceIncidentFindingsCollection.NewOccurrenceIncidentFindingsCollection();
            RegisterAndSubscribe();
        }

        internal void InitialiseTeamMembers()
        {
            mTeamMembers = TeamMembersCollection.NewTeamMembersCollection();
            RegisterAndSubscribe();
		}

        internal void FetchTeamMember(SafeDataReader reader)
        {
            if (mTeamMembers != null)
            {
                mTeamMembers.Add(TeamMember.GetTeamMember(reader));
            }
        }

        internal void InitialiseAttachments()
        {
            // Unlike actions, findings and team members, attachments are created only when null,
            // so a second call keeps attachments that were already fetched.
            if (mAttachments == null)
            {
                mAttachments = AttachmentsCollection.NewAttachmentsCollection();
                RegisterAndSubscribe();
            }
        }

        internal void FetchAttachment(SafeDataReader reader)
        {
            if (mAttachments != null)
            {
                mAttachments.Add(Attachment.GetAttachment(reader));
            }
        }

        internal void InitialiseAttachmentItems()
        {
            // This must run after the attachments are fetched, so that each one can load its own
            // items. It does nothing while there are no attachments.
            if (mAttachments != null)
            {
                foreach (Attachment attachment  in mAttachments)
                {
                    attachment.InitialiseAttachmentItems();
                }
            }
        }

        private bool IsOverdue
        {
            get 
            {
                // Only an open stage with a target date can be overdue.
                return !Closed && !mTargetDate.IsEmpty &&
                    DateUtilities.DateIsOverdue(mTargetDate.Date);
            }
        }

        private bool IsTargetDateGreaterThanOverall
        {
            get 
            {
                // A closed stage or one with no target date gives no warning. Otherwise Parent
                // must be an OccurrenceIncidentStagesCollection, which compares the date with the
                // incident's.
                if (Closed || mTargetDate.IsEmpty)
                {
                    return false;
                }
                OccurrenceIncidentStagesCollection collection = (OccurrenceIncidentStagesCollection)Parent; 
                return collection.IsTargetDateGreaterThanIncident(mTargetDate);
            }
        }

        internal List<OccurrenceIncidentFinding> GetDeletedFindings(bool incidentIsDeleted)
        {
            if (mFindings != null)
            {
                // Passing incidentIsDeleted || IsDeleted means the findings of a deleted stage or
                // incident are reported as deleted even if they were not deleted one by one.
                return mFindings.GetDeletedFindings(incidentIsDeleted || IsDeleted);
            }
            return new List<OccurrenceIncidentFinding>();
        }

        internal int FindingIndexByID(int findingID, FindingType findingType)
        {
            // A linear scan that matches on both finding type and ID. It returns -1 when nothing
            // matches and needs mFindings to be non-null.
            for (int findingIndex = 0; findingIndex < mFindings.Count; findingIndex++)
            {
                OccurrenceIncidentFinding finding = mFindings[findingIndex];
                if (finding.FindingType == findingType
                    && finding.ID == findingID)
                {
                    return findingIndex;
                }
            }
            return -1;
        }

        public string ShortNumber
        {
            get
            {
                // Only a positive temporary number is used. 0 (after a permanent number is
                // assigned) and -1 (none) fall back to the stored number.
                if (mTempNumber > 0)
                {
                    return mTempNumber.ToString();
                }
                return GetShortNumber();
            }
        }

        public override string Number
        {
            get
            {
                if (mTempNumber > 0)
                {
                    return mTempNumber.ToString();
                }
                return base.Number;
            }

            set
            {
                base.Number = value;
            }
        }

        public string StageTypeName
        {
            get
            {
                // Only the last segment of the stage type path is shown. SetDisplayValue sets that
                // path.
                return PathUtilities.GetPathLeaf(StageTypeDescription);
            }
        }

        internal int TempNumber
        {
            get
            {
                return mTempNumber;
            }
            set
            {
                mTempNumber = value;
            }
        }

        private string GetShortNumber()
        {
            // For "A-12-3" the last '-' is at index 4, so the substring starts at 5 with length 1
            // and gives "3". With no '-', startPos + 1 is 0 and the whole number is returned.
            int startPos = mNumber.LastIndexOf('-');
            return mNumber.Substring(startPos + 1, mNumber.Length - (startPos + 1));
        }

        private void IncrementNumber()
        {
            if (!String.IsNullOrEmpty(mNumber))
            {
                // The prefix is everything before the last '-', and the numeric suffix is parsed
                // and incremented, so "A-12-3" becomes "A-12-4". The number must contain a '-' and
                // end in an integer for this to work.
                string prefix = mNumber.Substring(0, mNumber.LastIndexOf('-'));
                string shortNo = GetShortNumber();
                if (!String.IsNullOrEmpty(mNumber))
                {
                    int number = int.Parse(shortNo);
                    mNumber = String.Format("{0}-{1}", prefix, ++number);
                }
            }
        }

        public void SetDisplayValue(string path)
        {
            mStageTypeDescription = path;
        }

        public void RemoveFromCollection()
        {
            // This does nothing while the stage is not in a collection.
            if (Parent != null)
                ParentCollection.Remove(this);
        }

        public OccurrenceIncident GetParentIncident()
        {
            // The stage reaches its incident through the stages collection. It returns null when
            // it is not in one.
            if (Parent != null && Parent is OccurrenceIncidentStagesCollection)
            {
                return ((OccurrenceIncidentStagesCollection)Parent).GetParentIncident();
            }
            return null;
        }

        public WorkflowStatus WorkflowStatus
        {
	        get 
            {
                // Closed takes priority. After that the parent collection decides whether this
                // stage may run, and AssignServerDefaults compares the result against NotStarted.
                if (Closed)
                {
                    return CommonTypes.WorkflowStatus.Completed;
                }
                else if (CanStartWorkflow())
                {
                    return CommonTypes.WorkflowStatus.Running ;
                }
                else
                {
                    return CommonTypes.WorkflowStatus.NotStarted;
                }
            }
        }

        public bool Closed
        {
	        get 
            {
                // Both a closed date and a closer ID (not -1) are needed. Either one on its own
                // leaves the stage open and fails CloseStageCloserRule or
                // CloseStageClosedDateRule.
                return !mClosedDate.IsEmpty && !(mClosedByPersonID == -1);
            }
        }

        public bool IncidentClosed
        {
            get
            {
                return ((OccurrenceIncidentStagesCollection)Parent).IncidentClosed;
            }
        }

        private bool CanStartWorkflow()
        {
            return ((OccurrenceIncidentStagesCollection)Parent).CanStageStart(ID);
        }

        internal void CanStart()
        {
            // The stage and its actions are marked dirty so that they are saved, and observers get
            // "StageCanStart". mActions must already be loaded.
            base.MarkDirty();
            mActions.MarkActionsDirty();
            base.Notify("StageCanStart", true);
        }

        public void MarkStageDirty()
        {
            MarkDirty(true);
        }

        /// <summary>
        /// Override the DBConcurrency check to handle closing acro
        /// bat windows
        /// </summary>
        /// <param name="parent">The parent being wrote</param>
        /// <param name="serverState">The server copy of this object</param>
        protected override void CheckConcurrency(IBacchusGenericBusinessBase parent, OccurrenceIncidentStage serverState)
        {
            // This special path needs all of the following: the stage already exists, the server
            // copy has a real ID, this object itself changed, the versions differ and the server
            // copy is closed. The stage then gets an assert error and takes the server's version
            // string, so the next save compares against the current version. In every other case
            // the base check applies.
            if (!IsNew && serverState != null && serverState.ID > 0 && IsThisDirty &&
                serverState.Version != Version && serverState.Closed)
            {
                ValidationRules.CheckRule(
                    CommonRuleFactory.GetAssertErrorRule("CollectionConcurrency", String.Format(
                        Strings.SObjectUpdatedError, FriendlyName)));

                VersionString = serverState.VersionString;
            }
            else
            {
                base.CheckConcurrency(parent, serverState);
            }
        }

        internal bool CanCloseStage
        {
            get
            {
                // This is true when no action is open, including when the stage has no actions at
                // all.
                foreach (OccurrenceIncidentAction action in Actions)
                {
                    if (!action.Closed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public virtual void CloseStage()
        {
            // The closer and the date are each filled only when unset, so closing again keeps the
            // first closer and time. The name goes straight to the field, while the ID goes
            // through the property.
            if (mClosedByPersonID == -1)
            {
                mClosedByPersonName = IdentityUtils.GetCurrentUserFullName();
                ClosedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mClosedDate.IsEmpty)
            {
                ClosedDate = System.DateTime.Now.ToString();
            }
            Notify("StageStateChanged", this);
        }

        public virtual void ReopenStage()
        {
            // Setting -1 and an empty date together makes Closed false again and satisfies both
            // closing rules.
            ClosedByPersonID = -1;
            ClosedDate = "";
            Notify("StageStateChanged", this);
        }
        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentStage NewOccurrenceIncidentStage()
        {
            return new OccurrenceIncidentStage();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="OccurrenceIncidentStage"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">The SafeDataReader to use.</param>
        /// <returns>A reference to the fetched <see cref="OccurrenceIncidentStage"/> object.</returns>
        internal static OccurrenceIncidentStage GetOccurrenceIncidentStage(SafeDataReader reader)
        {
            OccurrenceIncidentStage obj = new OccurrenceIncidentStage();
            obj.Fetch(reader, true);
            return obj;
        }

        #endregion

        #region Data Access
        /// <summary>
        /// Load defaults for the business object.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            // The temporary number is swapped for the permanent number allocated by the parent
            // collection, and setting the field to 0 stops it overriding Number.
            if (mTempNumber > 0)
            {
                mNumber = ((OccurrenceIncidentStagesCollection)Parent).GetPermanentStageNumber(mTempNumber);
                mTempNumber = 0;
            }
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            // The can-start date is stamped once, the first time the stage is saved with any
            // status greater than NotStarted.
            if (mCanStartDate.IsEmpty && WorkflowStatus > CommonTypes.WorkflowStatus.NotStarted)
            {
                mCanStartDate.Date = System.DateTime.Now;
            }
            base.AssignServerDefaults();
        }

        /// <summary>
        /// Add validation  to the class. That is work for the programmer
        /// </summary>
        protected override void AddClientSideRules()
        {
            base.AddClientSideRules();
            // These rules are attached to the property names given as the second argument and run
            // on the client.
            ValidationRules.AddRule(OccurrenceIncidentStage.DuplicateStageTypeRule,
                "StageTypeID");
            ValidationRules.AddRule(OccurrenceIncidentStage.CloseStageCloserRule,
                 "OccurrenceIncidentStage.ClosedByPersonID");
            ValidationRules.AddRule(OccurrenceIncidentStage.CloseStageClosedDateRule,
                "OccurrenceIncidentStage.ClosedDate");
            ValidationRules.AddRule(OccurrenceIncidentStage.CloseStageCheckActionsClosedRule,
                "IncidentActions");
        }

        protected override void AddServerSideRules()
        {
            base.AddServerSideRules();
            // Number must be present before NumberUniqueRule runs, and that rule may change it.
            ValidationRules.AddServerRule(CommonRules.StringRequired, "Number");
            ValidationRules.AddServerRule(OccurrenceIncidentStage.NumberUniqueRule, "Number");
        }
        ///<summary>
        ///Check Warnings() 
		///</summary>	
        protected override void CheckMyWarnings()
        {
            // These checks add warnings only, so the stage can still be saved.
            if (IsOverdue)
            {
                ValidationRules.CheckRule(CommonRuleFactory.AssertWarning("TargetDate", String.Format(
                    Strings.SStageOverdueWarning, StageTypeName)));
            }

            if (IsTargetDateGreaterThanOverall)
            {
                ValidationRules.CheckRule(CommonRuleFactory.AssertWarning("TargetDate", String.Format(
                       Strings.SStageTargetDateBeforeIncidentWarning, StageTypeName)));
            }
            if (HasOverdueActions)
            {
                ValidationRules.CheckRule(CommonRuleFactory.AssertWarning("Actions", String.Format(
                        Strings.SActionsOverdueCountWarning, Actions.OverdueCount, StageTypeName)));
            }
            // These are the target dates of open actions, which are compared with the stage's own
            // target date below.
            List<DateTime> dates = Actions.GetOpenTargetDates();
            
            if (!mTargetDate.IsEmpty)
            {
                // This counts open-action dates later than the stage target. If the target is 10
                // Mar 00:00, with no time of day, it compares with 11 Mar 00:00 using >=
                // (CompareTo > -1). An action due 10 Mar 17:00 is then not counted, but one due 11
                // Mar 00:00 is. If the target has a time, only strictly later dates count.
                int totalNumberGreater = dates.FindAll(delegate(DateTime date)
                {
                    if (mTargetDate.Date.TimeOfDay.Ticks <= 0)
                    {
                        //Date entered by user may not have a time of day so the comparison should be with
                        //the next day.
                        return date.CompareTo(mTargetDate.Date.AddDays(1)) > -1;
                    }
                    return date.CompareTo(mTargetDate.Date) > 0;
                }).Count;
                if (totalNumberGreater > 0)
                {
                    ValidationRules.CheckRule(CommonRuleFactory.AssertWarning("Actions", String.Format(
                        Strings.SActionsTargetDateGreaterWarning, totalNumberGreater, StageTypeName)));
                }
            }

        }
        /// <summary>
        /// Rule to check that we don't have more than one stage of the same type.
        /// </summary>
        /// <param name="target">The business object</param>
        /// <param name="e">Validation parameters</param>
        /// <returns>True if OK</returns>
        public static bool DuplicateStageTypeRule(object target, RuleArgs e)
        {
            OccurrenceIncidentStage stage = (OccurrenceIncidentStage)target;
            // The stage's own ID is passed so that the collection can leave this stage out when
            // looking for another stage of the same type. A stage with no parent always passes.
            if (stage.Parent != null && ((OccurrenceIncidentStagesCollection)stage.Parent).IsDuplicateStageType(
                stage.StageTypeID, stage.ID))
            {
                e.Description = Strings.SDuplicateStageType;
                return false;
            }
            return true;
        }

        public static bool NumberUniqueRule(object target, RuleArgs e)
        {
            OccurrenceIncidentStage stage = (OccurrenceIncidentStage)target;
            int count;
            // Each pass asks the database, through a stored procedure, about this number and ID.
            // While the count is above zero the suffix is incremented and the database asked
            // again. The rule always returns true, because it corrects the number instead of
            // reporting a clash.
            do
            {
                Collection<IDataParameter> parameters = new Collection<IDataParameter>();
                parameters.Add(ConnectionFactory.GetParameter("Number", stage.Number, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("ID", stage.ID, string.Empty, "Sql"));
                count = (int)DatabaseHelper.ExecuteScalar("CheckOccurrenceIncidentStageNumberUnique", parameters,
                    IdentityUtils.GetCurrentUserConnectionID());

                if (count > 0)
                {
                    stage.IncrementNumber();
                }

            } while (count > 0);

            return true;
        }

        public static bool CloseStageCloserRule(object target, RuleArgs e)
        {
            OccurrenceIncidentStage stage = (OccurrenceIncidentStage)target;

            // A closed date without a closer fails.
            if (!String.IsNullOrEmpty(stage.ClosedDate) && stage.ClosedByPersonID == -1)
            {
                e.Description = Strings.SCloseStageCloserRule;
                return false;
            }
            return true;
        }

        public static bool CloseStageCheckActionsClosedRule(object target, RuleArgs e)
        {
            OccurrenceIncidentStage stage = (OccurrenceIncidentStage)target;
            // A stage counts as closed only with both a date and a closer, and it fails while any
            // action is still open.
            if (stage.Closed && !stage.CanCloseStage)
            {
                e.Description = Strings.SCloseStageCheckActionsRule;
                return false;
            }
            return true;
        }

        public static bool CloseStageClosedDateRule(object target, RuleArgs e)
        {
            OccurrenceIncidentStage stage = (OccurrenceIncidentStage)target;
            // A closer without a closed date fails.
            if (stage.ClosedByPersonID != -1 && String.IsNullOrEmpty(stage.ClosedDate))
            {
                e.Description = Strings.SCloseStageClosedDateRule;
                return false;
            }
            return true;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The textBased argument is ignored and true is always passed down. The stage
            // registers again after its fields are loaded.
            base.Fetch(reader, true);
            RegisterAndSubscribe();
        }

        protected override OccurrenceIncidentStage GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The server-side counterpart is found by this stage's ID among the stages of the
                // server parent. It is null when there is no parent.
                return ((OccurrenceIncident)parentServerObject).Stages.ItemByID(ID);
            }
            return null;
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            // The ID is captured before the save because the insert can replace it. The old and
            // new IDs are then handed to the parent collection.
            int permanentID = ID;
            base.DoInsertUpdate(args);
            //This is to ensure that the stage id given to the header is the same
            //as the stage id given to the collection
            ((OccurrenceIncidentStagesCollection)Parent).UpdateStageId(permanentID, ID);

        }
        #endregion

        #region General Overrides
        
        public override string FriendlyName
        {
            // This reads as "ShortNumber - StageTypeName", so it shows a temporary number while
            // one is set.
            get { return string.Format("{0} - {1}", ShortNumber, StageTypeName); }
        }

        [ActionSubTypeAttribute((int)OccurrenceActionSubTypes.OccurrenceIncidentStageClosed)]
        [Visibility(VisibilityTargets.CustomOnly)]
        public override DateTime ClosedDateTime
        {
            get { return mClosedDate.Date; }
        }

        public ArrayList DeletableManagedAttachments
        {
            // A new empty list is returned on every call.
            get { return new ArrayList(); }
        }

        public AttachmentsCollection GetAttachmentsCollection()
        {
            return mAttachments;
        }

        protected override void ApplySecurity()
        {
            SecurityClient sc = SecurityClient.GetInstance();
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;

            // Instance-specific permissions come first, and the first view check uses only them.
            ExtendedSecurityInfo = sc.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.Occurrences,
                identity.UserID, ID);
            
            mCanView = sc.CanView(identity.SessionID, this, SecurableCommandID.Access_T_Stage_View);

            SecurableCommandID[] childSecurityCommands = new SecurableCommandID[] { };

            // Only when the stage is not viewable are its actions loaded, replacing mActions, and
            // their permissions gathered. Otherwise childSecurityCommands stays empty and the
            // merge below adds nothing.
            if (!mCanView) //Children are used to determine the view rights at this level
            {
	            mActions = OccurrenceIncidentActionsCollection.GetOccurrenceIncidentActionsCollection(this);
                if (mActions != null)
                {
                    foreach (OccurrenceIncidentAction action in mActions)
                    {
                        childSecurityCommands = sc.AddChildPermissions(childSecurityCommands, action.ExtendedSecurityInfo);
                    }
                }
            }
            //Only risk assessments and machine factors affect the view rights here
            //Similarly add children to this- if the view is true for this, it doesn't 
            //really matter what's in the children- the stage will still be viewable.
            ArrayList includedInStageCheck = new ArrayList();
            // Only commands whose object type is risk assessment or machine factors are merged
            // into the stage's permissions, and then view rights are checked again.
            foreach (SecurableCommandID commandID in childSecurityCommands)
            {
                SecurableObjectType objectType = UIInfo.GetSecurableObjectType(commandID);
                if (objectType == SecurableObjectType.OccurrenceRiskAssessment
                    || objectType == SecurableObjectType.MachineFactors)
                {
                    includedInStageCheck.Add(commandID);
                }
            }

            ExtendedSecurityInfo = sc.AddChildPermissions(ExtendedSecurityInfo, (SecurableCommandID[])includedInStageCheck.ToArray(typeof(SecurableCommandID)));
            //see what the view rights are after children have been added.
            mCanView = sc.CanView(identity.SessionID, this, SecurableCommandID.Access_T_Stage_View);
        }

        protected override void OnNotification(IObservable sender, ObserverEventArgs e)
        {
            base.OnNotification(sender, e);
            // After the base handling, an unnamed notification is passed on to this stage's own
            // observers.
            Notify("");
        }

        #endregion

        #region Workflow Members

        public int WorkflowStageId { get; set; }

        #endregion
    }
}
