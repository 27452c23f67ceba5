using System.Collections.ObjectModel;
using Csla;
using Csla.Data;
using OblaVo.Filters.Conditions;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using RecordsCount = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;
using OblaVo.QueryBuilder;
using System;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// Read-only view of one incident stage. It subscribes to incident events so its copied
	/// incident and stage fields follow later updates without a refetch.
	/// </summary>
	[Serializable]
	[Subscribe(OccurrenceIncident.ClassName)]
	public class ROIncidentStageInfo : BacchusReadOnlyBase<ROIncidentStageInfo>
	{
		/// <summary>
		/// Counts are filled once during Fetch by separate count queries; loading the child lists
		/// does not change them.
		/// </summary>
		private int mActionsCount;
		private int mTeamMembersCount;
		private int mFindingsCount;
		
		
		/// <summary>
		/// Result of the close check from the database or from a live stage; CanCloseStage also
		/// requires the stage to be open.
		/// </summary>
		private bool mCanCloseStage;
		
		/// <summary>
        /// Gets the name of the incident owner.
        /// </summary>
        /// <value>The name of the incident owner.</value>
		public virtual string IncidentOwnerName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the name of the incident report type.
        /// </summary>
        /// <value>The name of the incident report type.</value>
        public virtual string IncidentReportTypeName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the name of the incident status.
        /// </summary>
        /// <value>The name of the incident status.</value>
        public virtual string IncidentStatusName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the name of the incident priority.
        /// </summary>
        /// <value>The name of the incident priority.</value>
        public virtual string IncidentPriorityName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the incident ID.
        /// </summary>
        /// <value>The incident ID.</value>
        public virtual int IncidentID
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public virtual string IncidentNumber
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the incident title.
        /// </summary>
        /// <value>The incident title.</value>
        public virtual string IncidentTitle
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the incident target date time.
        /// </summary>
        /// <value>The incident target date time.</value>
        public virtual System.DateTime IncidentTargetDateTime
		{
			get
			{
				return this.mIncidentTargetDate.Date;
			}
		}
		
        /// <summary>
        /// Gets the incident target date.
        /// </summary>
        /// <value>The incident target date.</value>
        public virtual string IncidentTargetDate
		{
			get
			{
				
				// ApplyFormat takes the field by ref, so the stored SmartDate carries the
				// formatting after the first read.
				SmartDateFormat.ApplyFormat(ref this.mIncidentTargetDate);
				return this.mIncidentTargetDate.Text;
			}
		}
		
        /// <summary>
        /// Gets the name of the stage closed person.
        /// </summary>
        /// <value>The name of the stage closed person.</value>
        public virtual string StageClosedPersonName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the name of the stage owner person.
        /// </summary>
        /// <value>The name of the stage owner person.</value>
        public virtual string StageOwnerPersonName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the stage description.
        /// </summary>
        /// <value>The stage description.</value>
        public virtual string StageDescription
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the name of the stage type.
        /// </summary>
        /// <value>The name of the stage type.</value>
        public virtual string StageTypeName
		{
			get; 
			private set;
		}
		
        /// <summary>
        /// Gets the stage target date time.
        /// </summary>
        /// <value>The stage target date time.</value>
        public virtual System.DateTime StageTargetDateTime
		{
			get
			{
				return this.mStageTargetDate.Date;
			}
		}
		
        /// <summary>
        /// Gets the stage target date.
        /// </summary>
        /// <value>The stage target date.</value>
        public virtual string StageTargetDate
		{
			get
			{
				
				SmartDateFormat.ApplyFormat(ref this.mStageTargetDate);
				return this.mStageTargetDate.Text;
			}
		}
		
        /// <summary>
        /// Gets the stage closed date time.
        /// </summary>
        /// <value>The stage closed date time.</value>
        public virtual System.DateTime StageClosedDateTime
		{
			get
			{
				return this.mStageClosedDate.Date;
			}
		}
		
        /// <summary>
        /// Gets the stage closed date.
        /// </summary>
        /// <value>The stage closed date.</value>
        public virtual string StageClosedDate
		{
			get
			{
				
				SmartDateFormat.ApplyFormat(ref this.mStageClosedDate);
				return this.mStageClosedDate.Text;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [findings loaded].
		/// </summary>
		/// <value><c>true</c> if [findings loaded]; otherwise, <c>false</c>.</value>
		public bool FindingsLoaded { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [team members loaded].
		/// </summary>
		/// <value><c>true</c> if [team members loaded]; otherwise, <c>false</c>.</value>
		public bool TeamMembersLoaded { get; private set; }

		/// <summary>
		/// Gets a value indicating whether [actions loaded].
		/// </summary>
		/// <value><c>true</c> if [actions loaded]; otherwise, <c>false</c>.</value>
		public virtual bool ActionsLoaded { get; private set; }
		/// <summary>
		/// Gets the stage actions count.
		/// </summary>
		/// <value>The stage actions count.</value>
		public virtual int StageActionsCount
		{
			get { return mActionsCount; }
		}

		/// <summary>
		/// Gets the stage findings count.
		/// </summary>
		/// <value>The stage findings count.</value>
		public virtual int StageFindingsCount
		{
			get { return mFindingsCount; }
		}

		/// <summary>
		/// Gets the stage team members count.
		/// </summary>
		/// <value>The stage team members count.</value>
		public virtual int StageTeamMembersCount
		{
			get { return mTeamMembersCount; }
		}
		/// <summary>
		/// Gets the incident stage child actions.
		/// </summary>
		/// <value>The incident stage child actions.</value>
		public virtual ROIncidentStageActionInfoList IncidentStageChildActions
		{
			// Reading this property triggers a database load the first time; the load runs at most
			// once per instance.
			get
			{
				// no one else can load an item if it doesn't exist
				// so we don't have to worry about race conditions here
				if (mIncidentStageChildActions == null)
				{
					LoadActions();
				}
				return mIncidentStageChildActions;
			}
			private set
			{
				mIncidentStageChildActions = value;
			}
		}

		/// <summary>
		/// The attribute marks the child list for event registration, so its events flow on through
		/// this object.
		/// </summary>
		[RegisterNotify("___ALL_EVENTS___")]
		private ROIncidentStageActionInfoList mIncidentStageChildActions;

		[RegisterNotify("___ALL_EVENTS___")]
		private ROIncidentStageTeamMemberInfoList mIncidentStageChildTeamMembers;
		[RegisterNotify("___ALL_EVENTS___")]
		private ROOccurrenceIncidentFindingInfoList mIncidentStageChildFindings;

		/// <summary>
		/// Gets the incident stage child team members.
		/// </summary>
		/// <value>The incident stage child team members.</value>
		public virtual ROIncidentStageTeamMemberInfoList IncidentStageChildTeamMembers
		{
			get
			{
				// no one else can load an item if it doesn't exist
				// so we don't have to worry about race conditions here
				if (mIncidentStageChildTeamMembers == null)
				{
					LoadTeamMembers();
				}
				return mIncidentStageChildTeamMembers;
			}
			private set
			{
				mIncidentStageChildTeamMembers = value;
			}
		}
		/// <summary>
		/// Gets the incident stage child findings.
		/// </summary>
		/// <value>The incident stage child findings.</value>
		public virtual ROOccurrenceIncidentFindingInfoList IncidentStageChildFindings
		{
			get
			{
				// no one else can load an item if it doesn't exist
				// so we don't have to worry about race conditions here
				if (mIncidentStageChildFindings == null)
				{
					LoadFindings();
				}
				return mIncidentStageChildFindings;
			}
			private set
			{
				mIncidentStageChildFindings = value;
			}
		}

		#region Calculated Columns
		/// <summary>
		/// Gets a value indicating whether this instance can re open stage.
		/// </summary>
		/// <value><c>true</c> if this instance can re open stage; otherwise, <c>false</c>.</value>
		public virtual bool CanReOpenStage
		{
			get;
			private set;
		}

		/// <summary>
		/// SmartDate(true) treats an empty date as the minimum value, so an unfetched date is empty
		/// rather than today.
		/// </summary>
		private SmartDate mIncidentTargetDate = new SmartDate(true);
		private SmartDate mStageTargetDate = new SmartDate(true);
		private SmartDate mStageClosedDate = new SmartDate(true);
		#endregion
		#region Constructors

		protected ROIncidentStageInfo() // prevent direct creation
		{
			RegisterAndSubscribe();
		}
		#endregion // Constructors
		#region DataPortal
		/// <summary>
		/// Reader columns are read by position and must follow the order in GetSelectProperties: 0
		/// is the stage ID through 12, the closed-by name.
		/// </summary>
		protected override void Fetch(SafeDataReader reader,bool textBased)
		{
			SetID(reader.GetInt32(0));		
			IncidentID = reader.GetInt32(1);		
			IncidentNumber = reader.GetString(2);		
			mIncidentTargetDate = reader.GetSmartDate(3, true);		
			IncidentTitle = reader.GetString(4);		
			IncidentReportTypeName = reader.GetString(5);		
			IncidentOwnerName = reader.GetString(6);		
			StageTypeName = reader.GetString(7);		
			StageOwnerPersonName = reader.GetString(8);		
			StageDescription = reader.GetString(9);		
			mStageTargetDate = reader.GetSmartDate(10, true);		
			mStageClosedDate = reader.GetSmartDate(11, true);		
			StageClosedPersonName = reader.GetString(12);

			// The count queries and the close checks use ID and IncidentID, so they must run after
			// both are set above.
			CalculateActionsCount();
			CalculateTeamMembersCount();
			
			// Closed depends on the closed date and closed-by name, so this must stay after those
			// are read.
			CalculateCommands();
			
			CalculateFindingsCount();
			
			// Base fetch runs last, after all fields and calculated values are in place.
			base.Fetch(reader,textBased);
		}

		/// <summary>
		/// Field paths walk from the stage through related records; each entry's position is the
		/// column index Fetch uses.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			const string type = nameof(OccurrenceIncidentStage);
			var properties = new FieldCollection();
				properties.Add(new Field(string.Format("{0}.ID", type)));
				properties.Add(new Field(string.Format("{0}.IncidentID", type)));
				properties.Add(new Field(string.Format("{0}.IncidentID.Number", type)));
				properties.Add(new Field(string.Format("{0}.IncidentID.TargetDate", type)));
				properties.Add(new Field(string.Format("{0}.IncidentID.Title", type)));
				properties.Add(new Field(string.Format("{0}.IncidentID.ReportTypeID.Name", type)));
				properties.Add(new Field(string.Format("{0}.IncidentID.OwnerPersonID.FullName", type)));
				properties.Add(new Field(string.Format("{0}.StageTypeID.CalculatedPath", type)));
				properties.Add(new Field(string.Format("{0}.OwnerPersonID.FullName", type)));
				properties.Add(new Field(string.Format("{0}.Description", type)));
				properties.Add(new Field(string.Format("{0}.TargetDate", type)));
				properties.Add(new Field(string.Format("{0}.ClosedDate", type)));
				properties.Add(new Field(string.Format("{0}.ClosedByPersonID.FullName", type)));
				
			return properties;
		}
		/// <summary>
		/// Gets the RO incident stage information.
		/// </summary>
		/// <param name="dr">The dr.</param>
		/// <returns>ROIncidentStageInfo.</returns>
		public static ROIncidentStageInfo GetROIncidentStageInfo(SafeDataReader dr)
		{
			var info = new ROIncidentStageInfo();
			info.Fetch(dr, false);
			return info;
		}
		
		/// <summary>
		/// Loads the actions.
		/// </summary>
		public void LoadActions()
		{
			// The flag is set right after the list is assigned, so a second call does nothing even
			// if the list is later replaced.
			if(ActionsLoaded) return;
			IncidentStageChildActions = ROIncidentStageActionInfoList.GetROIncidentStageActionInfoList(this);
			ActionsLoaded = true;
			// CompleteLazyLoad receives this instance as the parent of the loaded list.
			mIncidentStageChildActions.CompleteLazyLoad(this);			
		}

		/// <summary>
		/// Counts actions whose StageID equals this stage; the query runs once per fetched stage.
		/// </summary>
		private void CalculateActionsCount()
		{
			var actionCondition = new Conjunction();
			actionCondition.Add("OccurrenceIncidentAction.StageID",Operator.Equal,ID);

			var actionCount = RecordsCount.GetRecordsCount(actionCondition, OccurrenceIncidentAction.ClassName);

			mActionsCount = actionCount.Count;
		}

		private void CalculateTeamMembersCount()
		{
			var teamMemberCondition = new Conjunction();
			teamMemberCondition.Add("OccurrenceIncidentStage.TeamMember.StageID", Operator.Equal, ID);

			var teamMemberCount = RecordsCount.GetRecordsCount(teamMemberCondition, OccurrenceIncidentStage.ClassName);

			mTeamMembersCount = teamMemberCount.Count;
		}

		/// <summary>
		/// Findings count is the sum of two queries, findings and non-conformances for this stage;
		/// e.g. 3 findings plus 2 non-conformances gives 5.
		/// </summary>
		private void CalculateFindingsCount()
		{
			var findingsCondition = new Conjunction();
			findingsCondition.Add("OccurrenceIncidentStage.OccurrenceIncidentFinding.StageID", Operator.Equal, ID);

			var findingsCount = RecordsCount.GetRecordsCount(findingsCondition, OccurrenceIncidentStage.ClassName);

			int totalCount = findingsCount.Count;

			findingsCondition = new Conjunction();
			findingsCondition.Add("OccurrenceIncidentStage.OccurrenceIncidentNonConformance.StageID", Operator.Equal, ID);

			findingsCount = RecordsCount.GetRecordsCount(findingsCondition, OccurrenceIncidentStage.ClassName);
			totalCount += findingsCount.Count;

			mFindingsCount = totalCount;
		}
		/// <summary>
		/// Loads the team members.
		/// </summary>
		public void LoadTeamMembers()
		{
			if(TeamMembersLoaded) return;
			IncidentStageChildTeamMembers = ROIncidentStageTeamMemberInfoList.GetROIncidentStageTeamMemberInfoList(this);
			TeamMembersLoaded = true;
			mIncidentStageChildTeamMembers.CompleteLazyLoad(this);		
		}

		/// <summary>
		/// Loads the findings.
		/// </summary>
		public void LoadFindings()
		{
			if(FindingsLoaded) return;
			IncidentStageChildFindings = ROOccurrenceIncidentFindingInfoList.GetROOccurrenceIncidentFindingInfoList(this);
			FindingsLoaded = true;
			mIncidentStageChildFindings.CompleteLazyLoad(this);		
		}

		/// <summary>
		/// Calculates the commands.
		/// </summary>
		private void CalculateCommands()
		{
			// Can-close is always computed; can-reopen only for a closed stage, so an open stage
			// keeps CanReOpenStage false.
			CalculateCanClose();
			if (Closed)
				CalculateCanReOpen();
		}
		/// <summary>
		/// Calculates the can close.
		/// </summary>
		private void CalculateCanClose()
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>
				{
					ConnectionFactory.GetParameter("@StageID", ID),
					ConnectionFactory.GetParameter("@IncidentID", IncidentID)
				};
			var result = DatabaseHelper.ExecuteScalar("CalculateCanCloseOccurrenceIncidentStage", parameters, ConnectionID);
			// A null scalar or any value of zero or less means the stage cannot be closed.
			mCanCloseStage = result != null && (int) result > 0;
		}

		/// <summary>
		/// Calculates the can re open.
		/// </summary>
		private void CalculateCanReOpen()
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>
				{
					ConnectionFactory.GetParameter("@StageID", ID)
				};
			var result = DatabaseHelper.ExecuteScalar("CalculateCanReOpenOccurrenceIncidentStage", parameters, ConnectionID);
			CanReOpenStage = result != null && (int) result > 0;
		}

		/// <summary>
		/// Gets the workflow status.
		/// </summary>
		/// <value>The workflow status.</value>
		public WorkflowStatus WorkflowStatus
		{
			// Closed wins over the close check: a closed stage reports Converted even if
			// mCanCloseStage is true.
			get
			{
				if (Closed)
				{
					return WorkflowStatus.Converted;
				}

				if (mCanCloseStage)
				{
					return WorkflowStatus.InProgress;
				}

				return WorkflowStatus.New;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is closed.
		/// </summary>
		/// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
		public virtual bool Closed
		{
			get
			{
				// A stage counts as closed only when it has both a closed date and a closed-by
				// name; either alone is open.
				return !mStageClosedDate.IsEmpty && !(string.IsNullOrEmpty(StageClosedPersonName));
			}
		}

		/// <summary>
		/// Gets a value indicating whether [can close stage].
		/// </summary>
		/// <value><c>true</c> if [can close stage]; otherwise, <c>false</c>.</value>
		public virtual bool CanCloseStage
		{
			get { return !Closed && mCanCloseStage; }
		}
		#endregion // DataPortal

		
		#region Channel Notification

		/// <summary>
		/// Called when [channel notification].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="channelName">Name of the channel.</param>
		/// <param name="e">The <see cref="ObserverEventArgs" /> instance containing the event data.</param>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			string eventName = e.Name;                  

			// Only update events on the incident channel for this stage's own incident are copied
			// in; all events still reach the base handler.
			if (eventName.EndsWith("Updated") && channelName == OccurrenceIncident.ClassName)
			{
                var iIncident = e.Value as OccurrenceIncident;

                if (iIncident != null && iIncident.ID == IncidentID)
                {
                    CopyValuesFromIncident(iIncident);
                    // EndUpdate tells listeners that the copied values have changed.
                    Notify(SimpleEventNames.EndUpdate, this);
                }
			}

			base.OnChannelNotification(sender, channelName, e);
		}

		internal void CopyValuesFromIncident(OccurrenceIncident incident)
		{
			mIncidentTargetDate = new SmartDate(incident.TargetDateTime);
			IncidentNumber = incident.Number;
			IncidentPriorityName = incident.PriorityName;
			IncidentReportTypeName = incident.ReportTypeName;
			IncidentStatusName = incident.StatusName;
			IncidentTitle = incident.Title;

			// Stage values are copied only when the incident still holds a stage with this ID.
			if (incident.Stages != null)
			{
				var stage = incident.Stages.ItemByID(ID);
				if (stage != null)
				{
					CopyValuesFromStage(stage);
				}
			}
		}

		internal void CopyValuesFromStage(OccurrenceIncidentStage stage)
		{
			// Only a live stage that is in progress and allows closing marks this view closable.
			mCanCloseStage = stage.CanCloseStage && (stage.WorkflowStatus == WorkflowStatus.InProgress);
			CanReOpenStage = (stage.WorkflowStatus == WorkflowStatus.Converted);
			mStageClosedDate = new SmartDate(stage.ClosedDate);
			mStageTargetDate = new SmartDate(stage.TargetDateTime);
			StageClosedPersonName = stage.ClosedByPersonName;
			StageDescription = stage.Description;
			StageOwnerPersonName = stage.OwnerPersonName;
			StageTypeName = stage.StageTypeName;
			// Child lists are refreshed only if they were loaded already, so an update never
			// triggers a lazy load.
			if (ActionsLoaded)
				CopyValuesFromActions(stage.Actions);
			if (FindingsLoaded)
				CopyValuesFromFindings(stage.Findings);
			if (TeamMembersLoaded)
				CopyValuesFromTeamMembers(stage.TeamMembers);
		}

		/// <summary>
		/// Only actions already in the loaded list are updated; new actions are not added and
		/// missing ones are not removed.
		/// </summary>
		private void CopyValuesFromActions(OccurrenceIncidentActionsCollection actions)
		{
			foreach (OccurrenceIncidentAction action in actions)
			{
				var iAction = IncidentStageChildActions.ItemByID(action.ID);
				if(iAction != null)
				{
					iAction.UpdateFromAction(action);
				}
			}
		}

		private void CopyValuesFromFindings(OccurrenceIncidentFindingsCollection findings)
		{
			foreach (OccurrenceIncidentFinding finding in findings)
			{
				// Findings are matched on both ID and type, since findings and non-conformances
				// share one list.
				var iFinding = IncidentStageChildFindings.ItemByIDAndType(finding.ID, finding.FindingType);
				if (iFinding != null)
				{
					iFinding.UpdateFromFinding(finding);
				}
			}
		}

		private void CopyValuesFromTeamMembers(TeamMembersCollection teamMembers)
		{
			foreach (TeamMember member in teamMembers)
			{
				var iMember = IncidentStageChildTeamMembers.ItemByID(member.ID);
				if(iMember != null)
				{
					iMember.UpdateFromTeamMember(member);
				}
			}
		}
		#endregion
		#region Permissions

		/// <summary>
		/// Instance permissions are looked up per stage ID for the current user and session.
		/// </summary>
		protected override void ApplySecurity()
		{
			var client = SecurityClient.GetInstance();
			ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID(),
				SecurableObjectType.OccurrenceIncident3DProcessesIncidentStage, IdentityUtils.GetCurrentUserID(), ID, ConnectionID);

			mCanView = client.CanView(IdentityUtils.GetCurrentUserSessionID(), this, SecurableCommandID.ViewOccurrenceIncidentStage);
		}

		#endregion
	}
}
