/*
 * Represents one stage of an incident as a CSLA child object inside an IncidentStagesCollection.
 * It holds the owner, summary, target and closing dates, cost, stage type and a child collection
 * of IncidentStageAction items. WorkflowStatus is not stored but derived from the closing fields
 * and from the parent collection's decision about this stage's WorkflowOrder, and the closing,
 * reopening and overdue checks build on it. Fetch loads a row from a SafeDataReader, loads the
 * actions, marks the object old and then applies per-instance security. On save, rules and
 * warnings run against the fields, server defaults fill in the creator and can-start date, and
 * GetParametersCollection turns the fields into SQL parameters for insert, modify or delete.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils.Session;
using CSLA.Core;


namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable]
	public class IncidentStage
		: WorkflowItem
	{
		#region Internal Constructor
		
		/// <summary>
		/// Every stage, new or fetched, starts as a child object with an ID from Session2.NewID;
		/// Fetch later overwrites that ID with the stored one, and RegisterToObjects runs again
		/// after the children load and after security is applied.
		/// </summary>
		private IncidentStage()
		{
			// Standard constructer for collection item (Child)
			MarkAsChild();
			SetID(Session2.NewID);
			RegisterToObjects();
		}
		
		#endregion

		#region Business Methods

		#region Processing Order

		/// <summary>
		/// Most setters in this class assign and call MarkDirtyNotify only when the value really
		/// changes, so assigning an equal value leaves the stage clean. WorkflowOrder is the level
		/// the parent collection checks when deciding whether this stage can start.
		/// </summary>
		private int mWorkflowOrder = 0;
		[VisibilityAttribute(VisibilityTargets.DetailsView, Internal=true, Category = "SortOrder")]
		public override int WorkflowOrder
		{
			get => mWorkflowOrder;
            set
            {
                if (value != mWorkflowOrder)
                {
                    mWorkflowOrder = value;
                    MarkDirtyNotify("WorkflowOrder", mWorkflowOrder);
                }
            }
        }

		/// <summary>
		/// Kept separate from WorkflowOrder; nothing in this class derives status from it, it is
		/// only loaded, copied and saved.
		/// </summary>
		private int mSortOrder;
		[VisibilityAttribute(VisibilityTargets.DetailsView, Internal=true, Category = "SortOrder")]
		public override int SortOrder
		{
			get => mSortOrder;
            set
            {
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }
		
		#endregion

		#region Identifier Property

		/// <summary>
		/// The Identifier of the IncidentStage Entity.
		/// </summary>
		public override string DisplayName =>
				mIncidentStageTypeName;

		#endregion

		#region Parent/Child Properties

		///<summary>
		/// Parent Identifier
		///</summary>
		public int IncidentID => ParentID;

		#endregion

		#region Database Property Declarations

		/// <summary>
		/// -1 means no person. The same sentinel is used for ClosedByPersonID, CreatedByPersonID
		/// and IncidentStageTypeID, and the rules and calculated properties test against it.
		/// </summary>
		private int mOwnerPersonID = -1;
		public int OwnerPersonID
		{
			get => mOwnerPersonID;
            set
            {
                if (value != mOwnerPersonID)
                {
                    mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

		/// <summary>
		/// Read-only display text filled only by Fetch and CopyValuesTo; it is not among the save
		/// parameters.
		/// </summary>
		private string mOwnerPersonName = string.Empty;
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		[SystemKeyField("OwnerPersonID")]
		public string OwnerPersonName => mOwnerPersonName;

		private string mSummary = string.Empty;
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		public string Summary
		{
			get => mSummary;
            set
            {
                if (value != mSummary)
                {
                    mSummary = value;
                    MarkDirtyNotify("Summary", mSummary);
                }
            }
        }

		/// <summary>
		/// SmartDate(true) treats an empty date as DateTime.MinValue, so TargetDateTime returns
		/// MinValue while no target is set. The getter applies DateFormat before returning Text,
		/// and the setter compares the incoming string with the current Text before parsing it
		/// through SmartDate.
		/// </summary>
		private SmartDate mTargetDate = new SmartDate(true);
		public string TargetDate
		{
			get
			{
				DateFormat.ApplyFormat(mTargetDate);
				return mTargetDate.Text;
			}
			set
			{
				if (value != mTargetDate.Text)
				{
					mTargetDate.Text = value;
					MarkDirtyNotify("TargetDate", mTargetDate);
				}
			}
		}

		
		///<summary>
		/// Target Date (for the Stage to Start)
		///</summary>
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		public DateTime TargetDateTime
		{
			get	{ return mTargetDate.Date;	}
		}

        ///<summary>
        /// Target Date (for the Stage to Start)
        ///</summary>
        [VisibilityAttribute(VisibilityTargets.DetailsView)]
        public DateTime CanStartDateTime
        {
            get { return mCanStartDate.Date; }
        }

		/// <summary>
		/// A stage counts as closed only when this date and ClosedByPersonID are both set;
		/// CheckSimpleRules reports when just one of them is.
		/// </summary>
		private SmartDate mClosedDate = new SmartDate(true);
		public string ClosedDate
		{
			get
			{
				DateFormat.ApplyFormat(mClosedDate);
				return mClosedDate.Text;
			}
			set
			{
				if (value != mClosedDate.Text)
				{
					mClosedDate.Text = value;
					MarkDirtyNotify("ClosedDate", mClosedDate);
				}
			}
		}

		///<summary>
		/// Date IncidentStage was closed.
		///</summary>
		[ActionSubType(64)]
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		public DateTime ClosedDateTime => mClosedDate.Date;

		private int mClosedByPersonID = -1;
		public int ClosedByPersonID
		{
			get => mClosedByPersonID;
            set
            {
                if (value != mClosedByPersonID)
                {
                    mClosedByPersonID = value;
                    MarkDirtyNotify("ClosedByPersonID", mClosedByPersonID);
                }
            }
        }

		private string mClosedByPersonName = string.Empty;
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		[SystemKeyField("ClosedByPersonID")]
		public string ClosedByPersonName => mClosedByPersonName;

		private decimal mCostOfStage = 0.00m;
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		public decimal CostOfStage
		{
			get => mCostOfStage;
            set
            {
                if (value != mCostOfStage)
                {
                    mCostOfStage = value;
                    MarkDirtyNotify("CostOfStage", mCostOfStage);
                }
            }
        }

		///<summary>
		/// Reaction Time in days.
		///</summary>
		public int ReactionTime
		{
			// Returns 0 unless both the closed and target dates are set. Otherwise it takes whole
			// days of closed minus target and lifts zero or negative results to 1. A target of day
			// 1 at 09:00 and a close on day 3 at 08:00 give 1 day 23 hours, so 1; closing before
			// the target also gives 1.
			get
			{
				if (!(mClosedDate.IsEmpty || mTargetDate.IsEmpty))
				{
					// calculation is DATEDIFF(DAY, targetdate, closeddate)
					// DATEDIFF still subtracts one even if its a few minutes before midnight.
					TimeSpan ts = mClosedDate.Subtract(mTargetDate.Date);
					if(ts.Days <= 0)
						return 1;
					return ts.Days;
				}
				return 0;
			}
		}

        private int mTimeForStage = 0;

        [VisibilityAttribute(VisibilityTargets.DetailsView)]
        public int TimeForStage
        {
            get => mTimeForStage;
            set
            {
                if (value != mTimeForStage)
                {
                    mTimeForStage = value;
                    MarkDirtyNotify("TimeForStage", mTimeForStage);
                }
            }
        }

		/// <summary>
		/// Must be set (not -1) and unique among the incident's stages, or CheckSimpleRules reports
		/// a broken rule.
		/// </summary>
		private int mIncidentStageTypeID = -1;
		public int IncidentStageTypeID
		{
			get => mIncidentStageTypeID;
            set
            {
                if (value != mIncidentStageTypeID)
                {
                    mIncidentStageTypeID = value;
                    MarkDirtyNotify("IncidentStageTypeID", mIncidentStageTypeID);
                }
            }
        }

		/// <summary>
		/// Unlike the other setters, this one has no equality check and calls MarkDirtyNotify
		/// without a property name, so every assignment marks the stage dirty. The name is also
		/// DisplayName and FriendlyName and appears in rule and warning texts.
		/// </summary>
		private string mIncidentStageTypeName = string.Empty;
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		[SystemKeyField("IncidentStageTypeID")]
		public string IncidentStageTypeName
		{
			get => mIncidentStageTypeName;
            set
            {
                mIncidentStageTypeName = value;
                MarkDirtyNotify();
            }
        }

		/// <summary>
		/// A request to turn this off is silently ignored while the stage still has actions, so the
		/// flag can only be cleared when the action list is empty.
		/// </summary>
		private bool mShowActionsWhenEmpty = false;
		[VisibilityAttribute(VisibilityTargets.DetailsView, Internal=true)]
		public bool ShowActionsWhenEmpty
		{
			get => mShowActionsWhenEmpty;
            set
            {
                if (value == false &&
                    mIncidentStageActionsCollection.Count > 0)
                {
                    return;
                }

                if (value != mShowActionsWhenEmpty)
                {
                    mShowActionsWhenEmpty = value;
                    MarkDirtyNotify("ShowActionsWhenEmpty", mShowActionsWhenEmpty);
                }
            }
        }

		/// <summary>
		/// Set by AssignServerDefaults from the current identity and sent to the database only on
		/// insert.
		/// </summary>
		private int mCreatedByPersonID = -1;
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		public int CreatedByPersonID => mCreatedByPersonID;

        /// <summary>
        /// Stays empty until AssignServerDefaults stamps the current time on a save where it is
        /// still empty and the stage is not OnHold. CopyValuesTo copies it as a whole value instead
        /// of through Text.
        /// </summary>
        private SmartDate mCanStartDate = new SmartDate(true);

		#endregion

		#region Calculated Properties

		///<summary>
		/// Can close IncidentStage.
		///</summary>
		public bool CanClose => WorkflowStatus == WorkflowStatus.CanStart
                                && NoActionsOpen();

		///<summary>
		/// Can ReOpen IncidentStage.
		///</summary>
		public bool CanReOpen => !IncidentClosed && WorkflowStatus == WorkflowStatus.Complete;

		///<summary>
		/// Is Incident Closed.
		///</summary>
		public bool IncidentClosed => !IncidentNotClosed();

		///<summary>
		/// Can delete IncidentStage.
		///</summary>
		public bool CanDelete => !IncidentClosed;

		///<summary>
		/// IncidentStage is Closed
		///</summary>
		public bool Closed => !mClosedDate.IsEmpty && !(mClosedByPersonID == -1);

		///<summary>
		/// WorkflowStatus
		///</summary>
		public WorkflowStatus WorkflowStatus
		{
			// Order matters: a stage with both closing fields set is Complete whatever its
			// workflow order. Otherwise the parent collection decides from WorkflowOrder whether
			// it CanStart, and a stage with no parent collection falls through to OnHold.
			// CanClose, CanReOpen and AssignServerDefaults all read this value.
			get
			{
				if( Closed )
					return WorkflowStatus.Complete;
				
				if( CanStartWorkflow() )
					return WorkflowStatus.CanStart;
				
				return WorkflowStatus.OnHold;
			}
		}

        /// <summary>
        /// Marks the stage and all its actions dirty so the next save writes them, then raises the
        /// StageCanStart notification.
        /// </summary>
        internal void CanStart()
        {
            MarkDirty();
            mIncidentStageActionsCollection.MarkActionsDirty();
            NotifyEvent("StageCanStart", true);
        }

		///<summary>
		/// IncidentStageActions level is loaded (only used in formatters and when sent to client)
		///</summary>
		public bool IncidentStageActionsCollectionLoaded => mIncidentStageActionsCollection != null;

		#endregion
		
		#region Lazy Loading

		///<summary>
		/// Gets the child collection
		///</summary>
		[AutoObserve]
		[AutoDispose]
		IncidentStageActionsCollection mIncidentStageActionsCollection = IncidentStageActionsCollection.NewIncidentStageActionsCollection();

		///<summary>
		/// Gets the child collection
		///</summary>
		[VisibilityAttribute(VisibilityTargets.DetailsView)]
		public IncidentStageActionsCollection IncidentStageActionsCollection
		{
			// The field starts as an empty new collection, so a database load happens here only
			// after the field has been set to null, as FetchChildren(false) does. The loaded
			// collection is then passed to LazyLoadManager with the current EditLevel.
			get
			{
				if (mIncidentStageActionsCollection == null)
				{
					mIncidentStageActionsCollection = IncidentStageActionsCollection.GetIncidentStageActionsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mIncidentStageActionsCollection, EditLevel);
				}
				return mIncidentStageActionsCollection;
			}
		}

		#endregion

		#region Parent Navigation

		///<summary>
		/// Currency Symbol of the parent Incident.
		///</summary>
		public string Currency
		{
            // Walks two levels up, from the owning IncidentStagesCollection to its Incident, and
            // returns that incident's CurrencySymbol.
            get
            {
                var parent = Parent as IncidentStagesCollection;
                Incident incident = parent.Parent as Incident;
                return incident.CurrencySymbol;
            }
		}

		/// <summary>
		/// Removes item from collection.
		/// </summary>
		public void RemoveFromCollection()
		{
            // Does nothing when the stage is not held by an IncidentStagesCollection.
            IncidentStagesCollection icoll = Parent as IncidentStagesCollection;
            if (icoll != null)
                icoll.Remove(this);
		}

        public void AddIncidentNote(string subject, string noteText)
        {
            // Forwards the note to the owning collection; when there is no such parent, the note
            // is dropped without error.
            IncidentStagesCollection icoll = Parent as IncidentStagesCollection;
            if (icoll != null)
                icoll.AddIncidentNote(subject, noteText);
        }

        /// <summary>
        /// Asks the owning Incident for the next action number; returns -1 when either the
        /// collection or the Incident is missing from the parent chain.
        /// </summary>
        internal int GetActionNumber()
        {
            IncidentStagesCollection icoll = Parent as IncidentStagesCollection;
            if (icoll != null)
            {
                Incident incident = icoll.Parent as Incident;
                if (incident != null)
                    return incident.GetActionNumber();
            }

            return -1;
        }

        /// <summary>
        /// Reads the field directly, so this never triggers the lazy load in the
        /// IncidentStageActionsCollection property.
        /// </summary>
        internal int GetLargestActionNumber()
        {
            return mIncidentStageActionsCollection.GetLargestActionNumber();
        }

        /// <summary>
        /// Delegates to the parent collection and returns null only when there is no parent at all.
        /// </summary>
        public Incident GetParentIncident()
        {
            if (Parent != null)
                return (Parent as IncidentStagesCollection).GetParentIncident();
            return null; // No parent Incident exists
        }

		#endregion

		#region Support Routines

		/// <summary>
		/// The condition passed is the constant true, so every call leaves the stage with a broken
		/// CollectionConcurrency rule that names its stage type.
		/// </summary>
		internal void SetActionsCollectionConcurrencyRule()
		{
			BrokenRules.Assert("ActionsCollectionChanged", string.Format("The strucure of actions for IncidentStage {0} has changed", mIncidentStageTypeName), "CollectionConcurrency", true);
		}

		/// <summary>
		/// An empty action list counts as all actions done; the loop stops at the first incomplete
		/// action.
		/// </summary>
		private bool NoActionsOpen()
		{
			foreach (IncidentStageAction action in mIncidentStageActionsCollection)
				if (!action.Completed)
					return false;
			return true;
		}

		/// <summary>
		/// A stage outside an IncidentStagesCollection can never start, which makes WorkflowStatus
		/// OnHold for it.
		/// </summary>
		private bool CanStartWorkflow()
		{
            IncidentStagesCollection icoll = Parent as IncidentStagesCollection;
            return icoll != null && icoll.CanStartIncidentStageAtLevel(mWorkflowOrder);
        }

		/// <summary>
		/// Without a parent collection this returns false, so IncidentClosed reads true and both
		/// CanDelete and CanReOpen are false.
		/// </summary>
		private bool IncidentNotClosed()
		{
            IncidentStagesCollection icoll = Parent as IncidentStagesCollection;
            return icoll != null && icoll.IncidentNotClosed();
        }

		/// <summary>
		/// Returns false while no stage type is chosen or there is no parent. Otherwise the
		/// collection is given the type ID together with this stage's own ID.
		/// </summary>
		private bool IsDuplicateIncidentStageType()
		{
			// Does another IncidentStage exist with same IncidentStageTypeID for the current ParentID?
			if (mIncidentStageTypeID != -1
                && Parent != null)
			{
                IncidentStagesCollection icoll = Parent as IncidentStagesCollection;
                if (icoll != null)
                    return icoll.IsIncidentStageTypeDuplicate(mIncidentStageTypeID, ID);
            }
            return false;
		}

		/// <summary>
		/// Closed stages and stages without a target are never overdue. A target with a time part
		/// is overdue once that moment has passed. A date-only target counts its whole day: for
		/// target day D, on day D+1 target plus one day equals today, CompareTo returns 0, which is
		/// below 1, so the stage is overdue from D+1 but not during D.
		/// </summary>
		private bool IsOverdue
		{
			get
			{
				if (!Closed && !mTargetDate.IsEmpty)
				{
					if( mTargetDate.Date.TimeOfDay.Ticks > 0L )
						return (mTargetDate.Date).CompareTo(DateTime.Now) < 0;

					return (mTargetDate.Date.AddDays(1)).CompareTo(DateTime.Today) < 1;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns true if this Target Date is after the Incident's Overall Target Date.
		/// </summary>
		private bool IsTargetDateGreaterThanOverall
		{
			// Only open stages with a target date are compared; the parent collection judges the
			// date against the incident's overall target.
			get
			{
				if (!Closed && !mTargetDate.IsEmpty)
				{
					IncidentStagesCollection icsc = this.Parent as IncidentStagesCollection;
					return icsc.IsTargetDateGreaterThanIncident(mTargetDate);
				}
				return false;
			}
		}
		#endregion

		#endregion

		#region Factory Methods

        /// <summary>
        /// The stage type stays -1 until set, which the NoStageType rule reports.
        /// </summary>
        internal static IncidentStage NewIncidentStage()
        {
            return new IncidentStage();
        }

        /// <summary>
        /// Writes the type field directly, bypassing the setter and its change notification.
        /// </summary>
        internal static IncidentStage NewIncidentStage(int stageTypeID)
		{
			IncidentStage IncidentStage = new IncidentStage();
			IncidentStage.mIncidentStageTypeID = stageTypeID;
			return IncidentStage;
		}

		/// <summary>
		/// Template values are applied first, then the action collection is seeded from the same
		/// template stage; the property here returns the empty collection created with the field.
		/// </summary>
		internal static IncidentStage NewIncidentStage(IncidentTemplateStage templateStage)
		{
			IncidentStage IncidentStage = new IncidentStage();
            templateStage.ApplyValuesTo(IncidentStage);

            IncidentStage.IncidentStageActionsCollection.ApplyTemplate(templateStage);

            return IncidentStage;
		}

		/// <summary>
		/// Used for rows that already exist in the database; all values come from the reader.
		/// </summary>
		internal static IncidentStage GetIncidentStage(SafeDataReader reader)
		{
			IncidentStage IncidentStage = new IncidentStage();
			IncidentStage.Fetch(reader);
			return IncidentStage;
		}

		/// <summary>
		/// Columns go straight into the fields, so no change notifications fire while loading.
		/// Target and closed dates keep the EmptyIsMin setting of their defaults, and CanStartDate
		/// uses the overload without that argument. Eight bytes of Version are copied into
		/// VersionString. MarkOld follows the child load so the stage counts as existing and
		/// unchanged, and security is applied last, once the stored ID is set.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("IncidentID"));
			mOwnerPersonID = reader.GetInt32("OwnerPersonID");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mSummary = reader.GetString("Summary");
			mTargetDate = reader.GetSmartDate("TargetDate", this.mTargetDate.EmptyIsMin);
			mClosedDate = reader.GetSmartDate("ClosedDate", this.mClosedDate.EmptyIsMin);
			mClosedByPersonID = reader.GetInt32("ClosedByPersonID");
			mClosedByPersonName = reader.GetString("ClosedByPersonName");
			mWorkflowOrder = reader.GetInt32("WorkflowOrder");
			mSortOrder = reader.GetInt32("SortOrder");
			mCostOfStage = reader.GetDecimal("CostOfStage");
			mTimeForStage = reader.GetInt32("TimeForStage");
			mIncidentStageTypeID = reader.GetInt32("IncidentStageTypeID");
			mIncidentStageTypeName = reader.GetString("IncidentStageTypeName");
			mShowActionsWhenEmpty = reader.GetBoolean("ShowActionsWhenEmpty");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mCanStartDate = reader.GetSmartDate("CanStartDate");
			reader.GetBytes("Version", 0, VersionString, 0, 8);

            FetchChildren(true);
			
			MarkOld();

			ApplySecurity();
		}

		/// <summary>
		/// Passing false clears the field so the IncidentStageActionsCollection property loads the
		/// actions on first access instead.
		/// </summary>
		private void FetchChildren( bool fetchChildren )
		{
			// Load child actions here
			if( fetchChildren )
			{
				mIncidentStageActionsCollection = IncidentStageActionsCollection.GetIncidentStageActionsCollection(this);
			}
			else
				mIncidentStageActionsCollection = null;

			// always register 
			RegisterToObjects();
		}

        /// <summary>
        /// The current principal's identity must be a BacchusIdentity, as the direct cast throws
        /// otherwise. Instance permissions are fetched first. If view permission is missing, the
        /// actions are loaded again and each action's permissions are merged into this stage, minus
        /// the action-level view and reopen commands, and view permission is then checked again.
        /// </summary>
        private void ApplySecurity()
        {
            var client = SecurityClient.GetInstance();
            BacchusIdentity bi = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(bi.SessionID, this,
                                                                        SecurableObjectType.ObjectSecurity, bi.UserID, ID); // do this on server because stored procedure checks for both system and user specific settings.

            // check if they can view the object
            mCanView = client.CanView(bi.SessionID, this, SecurableCommandID.IncidentStage_CanView);

            if (!mCanView)
            {
                // if they can't view the collection, but can 
                // see given child, then allow them to view
                // the collection - but not see the other children
                mIncidentStageActionsCollection = IncidentStageActionsCollection.GetIncidentStageActionsCollection(this);
                if (mIncidentStageActionsCollection != null)
                {
                    // copy permissions from child to this instance
                    foreach (IncidentStageAction child in mIncidentStageActionsCollection)
                    {
                        ExtendedSecurityInfo =
                            client.AddChildPermissions(ExtendedSecurityInfo,
                                                       child.ExtendedSecurityInfo).
                                Where(p => p != SecurableCommandID.IncidentStageAction_CanView &&
                                           p != SecurableCommandID.IncidentStageAction_CanReOpen).ToArray();
                    }
                    
                    // check if they can view the object
                    mCanView = client.CanView(bi.SessionID, this, SecurableCommandID.IncidentStage_CanView);
                }
            }
            
            mCanView = true;	// don't apply this attribute to client, such that clients with at least
            // one child that is readable can see the collection
            // calling methods will filter out non-readable rows, and it is possible for 
            // someone who can't read the client to create it.

            // always register 
            RegisterToObjects();
        }
        #region Update

		/// <summary>
		/// Only a loaded collection is updated; when the field is null the actions are left as they
		/// are.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if(mIncidentStageActionsCollection != null)
				mIncidentStageActionsCollection.Update(this, args);
		}

		/// <summary>
		/// Finds the stored counterpart of this stage by ID among the parent Incident's stages.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
            if (parentServerObject.ID >= 0) // don't store server object during object creation (since we only store existing items)
                return (parentServerObject as Incident).IncidentStagesCollection.ItemByID(ID);
            return null;
        }

		/// <summary>
		/// Takes values from the saved database object without change notifications; dates are
		/// copied through Text, so they pass through the format the getters apply.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			IncidentStage source = dbObj as IncidentStage;
			if (source != null)
			{
                mOwnerPersonID = source.OwnerPersonID;
				mOwnerPersonName = source.OwnerPersonName;
				mSummary = source.Summary;
				mTargetDate.Text = source.TargetDate;
				mClosedDate.Text = source.ClosedDate;
				mClosedByPersonID = source.ClosedByPersonID;
				mClosedByPersonName = source.ClosedByPersonName;
				mWorkflowOrder = source.WorkflowOrder;
				mSortOrder = source.SortOrder;
				mCostOfStage = source.CostOfStage;
				mIncidentStageTypeID = source.IncidentStageTypeID;
				mIncidentStageTypeName = source.IncidentStageTypeName;
				mShowActionsWhenEmpty = source.ShowActionsWhenEmpty;
                mCanStartDate = source.mCanStartDate;

            }
		}

		/// <summary>
		/// The closing rules fire when only one of ClosedDate and ClosedByPersonID is set. The last
		/// rule fires when both are set while NoActionsOpen finds an incomplete action. Base rules
		/// run after these.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			// Rule keys include the stage ID, so each stage in an incident raises its own
			// entry.
			BrokenRules.Assert(string.Format("{0}NoStageType", ID), "You must specify a Stage Type for the Stage", "IncidentStageTypeID", mIncidentStageTypeID == -1);
			BrokenRules.Assert(string.Format("{0}StageTypeNotUnique", ID), "A Stage already exists for this incident with that Stage Type", "IncidentStageTypeID", IsDuplicateIncidentStageType());
			BrokenRules.Assert(string.Format("{0}NoClosedDate", ID), "A Closed Date must be specified to close the Stage", "IncidentStage.ClosedDate", (mClosedByPersonID != -1 && mClosedDate.IsEmpty));
			BrokenRules.Assert(string.Format("{0}ClosedByPersonID", ID), "A name is required to close the Stage", "IncidentStage.ClosedByPersonID", (!mClosedDate.IsEmpty && mClosedByPersonID == -1));

			BrokenRules.Assert(string.Format("CannotCloseIncidentStage{0}", ID), "Cannot close Stage until all associated actions are complete", "IncidentStage", mClosedByPersonID != -1 && !mClosedDate.IsEmpty && !NoActionsOpen());

			base.CheckSimpleRules();
		}

		/// <summary>
		/// These warnings use the same ID-prefixed keys as the rules. The action warnings are
		/// gathered through the property, which loads the actions first if the field is null.
		/// </summary>
		protected override void CheckMyWarnings()
		{
			Warnings.Assert(string.Format("{0}Overdue", ID), string.Format("{0} Overdue",mIncidentStageTypeName), "ClosedDate", IsOverdue);
			Warnings.Assert(string.Format("{0}TargetDateGreaterThanIncident", ID), string.Format("The Target Date set for {0} is later than the Overall Target Date",mIncidentStageTypeName), "TargetDate", IsTargetDateGreaterThanOverall);

            IncidentStageActionsCollection.CheckWarnings(Warnings);
		}

		/// <summary>
		/// The creator is filled only while still -1 and only when the identity is a
		/// BacchusIdentity; the as cast leaves it at -1 otherwise.
		/// </summary>
		protected override void AssignServerDefaults()
		{
			if (mCreatedByPersonID == -1)
			{
				// If a valid user, set CreatedByPerson
				BacchusIdentity bi = Thread.CurrentPrincipal.Identity as BacchusIdentity;
                if (bi != null)
                    mCreatedByPersonID = bi.UserID;
            }

            if (mCanStartDate.IsEmpty && WorkflowStatus != WorkflowStatus.OnHold)
            {
                mCanStartDate.Date = DateTime.Now;
            }

            base.AssignServerDefaults();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

			ArrayList Parameters = new ArrayList();

			// Only pass ID as parameter for Update type statement
			if (updateType == BusinessBaseUpdateType.Modify)
				Parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));

			Parameters.Add(ConnectionFactory.GetParameter("@IncidentID", IncidentID, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@Summary", mSummary.Trim(), string.Empty, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@TargetDate", mTargetDate.DBValue, null, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@ClosedDate", mClosedDate.DBValue, null, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@ClosedByPersonID", mClosedByPersonID, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@WorkflowOrder", mWorkflowOrder, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@CostOfStage", mCostOfStage, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@TimeForStage", mTimeForStage, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@IncidentStageTypeID", mIncidentStageTypeID, -1, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@ShowActionsWhenEmpty", mShowActionsWhenEmpty, null, "Sql"));
			Parameters.Add(ConnectionFactory.GetParameter("@CanStartDate", mCanStartDate.DBValue, null, "Sql"));

			// Pass the folowing as parameter in 'Insert' type statement
			if (updateType == BusinessBaseUpdateType.Insert)
				Parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
			return (IDataParameter[])Parameters.ToArray(typeof(IDataParameter));
		}

		#endregion

		#endregion


		#region Refetch and Criteria
		///<summary>
		/// Specifies parameters needed to retrieve a particular IncidentStage
		///</summary>
		[Serializable]
		private class Criteria
			: CriteriaBase
		{
			/// <summary>
			/// ID of the stage to retrieve; the constructor always overwrites the initial -1.
			/// </summary>
			public int mID = -1;

			public Criteria(int id)
				: base(typeof(IncidentStage))
			{
				mID = id;
			}
		}
        ///<summary>
        /// Sets an entity to be newly created to CriteriaBase based on the Criteria object
        ///</summary>
        protected override CriteriaBase NewCriteria()
        {
            // Builds the criteria from the stage's current ID.
            return new Criteria(ID);
        }

		/// <summary>
		/// Refetch crossreferenced database properties. Call this method to rerieve property values that may have been changed somewhere else in the database
		/// </summary>
		protected override void ReFetch()
		{
            // Don't refetch - always up to date
		}
		#endregion

		#region CSLA Overrides

        /// <summary>
        /// Returns the same stage type name as DisplayName.
        /// </summary>
        public override string FriendlyName => mIncidentStageTypeName;

        #endregion
	}
}
