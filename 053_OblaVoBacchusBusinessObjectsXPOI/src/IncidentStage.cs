using System;
using System.Linq;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	/// <summary>
	/// Incident Stage
	/// </summary>
	public partial class IncidentStage : IncidentBaseObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentStage"/> class.
		/// </summary>
		/// <param name="session">Session from which to create this object</param>
		public IncidentStage(Session session) : base (session)
		{
		}


		#region public properties

		/// <summary>
		/// Parent incident
		/// </summary>
		/// <value>The incident.</value>
		[ReportBrowsable(false)]
		[Association("IncidentStageReferencesIncident")]
		[Persistent("IncidentID")]
		public Incident Incident
		{
			get
			{
				return fIncident;
			}
			set
			{
				SetPropertyValue("Incident", ref fIncident, value);
			}
		}

		private Incident fIncident;
		/// <summary>
		/// Owner
		/// </summary>
		/// <value>The owner person.</value>
		[Association("IncidentStageReferencesPerson2")]
		[Persistent("OwnerPersonID")]
		public Person OwnerPerson
		{
			get
			{
				return fOwnerPerson;
			}
			set
			{
				SetPropertyValue("OwnerPerson", ref fOwnerPerson, value);
			}
		}

		/// <summary>
		/// Created by
		/// </summary>
		/// <value>The created by person.</value>
		[Persistent("CreatedByPersonID")]
		public Person CreatedByPerson
		{
			get
			{
				return fCreatedByPerson;
			}
			set
			{
				SetPropertyValue("CreatedByPerson", ref fCreatedByPerson, value);
			}
		}

		/// <summary>
		/// Unlike OwnerPerson and ClosedByPerson, this reference has no association, so Person has
		/// no back collection of stages it created.
		/// </summary>
		private Person fCreatedByPerson;

		/// <summary>
		/// Name of the owner person
		/// </summary>
		/// <value>The name of the owner person.</value>
		[PersistentAlias("Iif(Not IsNull(OwnerPerson), OwnerPerson.FullName, '')")]
		public string OwnerPersonName
		{
			get
			{
				return (string)(EvaluateAlias("OwnerPersonName"));
			}
		}

		private Person fOwnerPerson;
		/// <summary>
		/// Summary of why this stage was created.
		/// </summary>
		/// <value>The summary.</value>
		[Size(-1)]
		public string Summary
		{
			get
			{
				return fSummary;
			}
			set
			{
				SetPropertyValue("Summary", ref fSummary, value);
			}
		}

		private string fSummary;
		/// <summary>
		/// Target date for stage to be completed
		/// </summary>
		/// <value>The target date.</value>
		[ReportDateTimeAsString]
		public DateTime? TargetDate
		{
			get
			{
				return fTargetDate;
			}
			set
			{
				SetPropertyValue("TargetDate", ref fTargetDate, value);
			}
		}

		/// <summary>
		/// Gets the target date expressed as a DateTime object
		/// </summary>
		/// <value>The target date time.</value>
        [PersistentAlias("TargetDate")]
		public DateTime? TargetDateTime
		{
			get
            {
                return (DateTime?)EvaluateAlias("TargetDateTime");
			}
		}

		private DateTime? fTargetDate;
		/// <summary>
		/// Closed date
		/// </summary>
		/// <value>The closed date.</value>
		[ReportDateTimeAsString]
		public DateTime? ClosedDate
		{
			get
			{
				return fClosedDate;
			}
			set
			{
				SetPropertyValue("ClosedDate", ref fClosedDate, value);
			}
		}

		/// <summary>
		/// Closed date expressed as a DateTime object
		/// </summary>
		/// <value>The closed date time.</value>
        [PersistentAlias("ClosedDate")]
		public DateTime? ClosedDateTime
		{
			get
            {
                return (DateTime?)EvaluateAlias("ClosedDateTime");
			}
		}


        /// <summary>
        /// Returns the CompletedDate
        /// </summary>
        /// <value>The completed date.</value>
        [PersistentAlias("ClosedDate")]
        public DateTime? CompletedDateTime
        {
            get
            {
                return (DateTime?)EvaluateAlias("CompletedDateTime");
            }
        }

        
		private DateTime? fClosedDate;


		/// <summary>
		/// Person who closed this stage
		/// </summary>
		/// <value>The closed by person.</value>
		[Association("IncidentStageReferencesPerson")]
		[Persistent("ClosedByPersonID")]
		public Person ClosedByPerson
		{
			get
			{
				return fClosedByPerson;
			}
			set
			{
				SetPropertyValue("ClosedByPerson", ref fClosedByPerson, value);
			}
		}

		/// <summary>
		/// Name of the closed by person.
		/// </summary>
		/// <value>The name of the closed by person.</value>
		[PersistentAlias("Iif(Not IsNull(ClosedByPerson), ClosedByPerson.FullName, '')")]
		public string ClosedByPersonName
		{
			get
			{
				return (string)(EvaluateAlias("ClosedByPersonName"));
			}
		}

		private Person fClosedByPerson;

		/// <summary>
		/// Cost estimate for completing this stage
		/// </summary>
		/// <value>The cost of stage.</value>
		public decimal CostOfStage
		{
			get
			{
				return fCostOfStage;
			}
			set
			{
				SetPropertyValue("CostOfStage", ref fCostOfStage, value);
			}
		}

		private decimal fCostOfStage;

		/// <summary>
		/// Time estimate for stage.
		/// </summary>
		/// <value>The time for stage.</value>
		public int TimeForStage
		{
			get
			{
				return fTimeForStage;
			}
			set
			{
				SetPropertyValue("TimeForStage", ref fTimeForStage, value);
			}
		}

		private int fTimeForStage;

		/// <summary>
		/// Lookup stage type
		/// </summary>
		/// <value>The type of the incident stage.</value>
		[Association("IncidentStageReferenceszIncidentStageType")]
		[Persistent("IncidentStageTypeID")]
		public IncidentStageType IncidentStageType
		{
			get
			{
				return fIncidentStageType;
			}
			set
			{
				SetPropertyValue("IncidentStageType", ref fIncidentStageType, value);
			}
		}

		/// <summary>
		/// Name of the stage type
		/// </summary>
		/// <value>The name of the stage type.</value>
		[PersistentAlias("Iif(Not IsNull(IncidentStageType), IncidentStageType.Name, '')")]
		public string StageTypeName
		{
			get
			{
				return (string)(EvaluateAlias("StageTypeName"));
			}
		}

		private IncidentStageType fIncidentStageType;
		/// <summary>
		/// Sort order of this stage within an incident
		/// </summary>
		/// <value>The workflow order.</value>
		public int WorkflowOrder
		{
			get
			{
				return fWorkflowOrder;
			}
			set
			{
				SetPropertyValue("WorkflowOrder", ref fWorkflowOrder, value);
			}
		}

		private int fWorkflowOrder;

		/// <summary>
		/// Name of incident source type
		/// </summary>
		/// <value>The name of the incident source type.</value>
		[PersistentAlias("Iif(Not IsNull(Incident), Incident.IncidentSourceType.Name, '')")]
		public string IncidentSourceTypeName
		{
			get
			{
				return (string)(EvaluateAlias("IncidentSourceTypeName"));
			}
		}

		/// <summary>
		/// Number of incident stage
		/// </summary>
		/// <value>The incident stage nc number.</value> 
		[PersistentAlias("Iif(Not IsNull(Incident), Incident.Number, '')")]
		public string IncidentStageNCNumber
		{
			get
			{
				return (string)(EvaluateAlias("IncidentStageNCNumber"));
			}
		}

		/// <summary>
		/// Target date for the parent incident.
		/// </summary>
		/// <value>The incident target date.</value>
		[PersistentAlias("Iif(Not IsNull(Incident), Incident.TargetDate, null)")]
		public DateTime? IncidentTargetDate
		{
			get
			{
				return (DateTime?)(EvaluateAlias("IncidentTargetDate"));
			}
		}

		/// <summary>
		/// Status of incident
		/// </summary>
		/// <value>The name of the incident status.</value>
		[PersistentAlias("Iif(Not IsNull(Incident), Incident.StatusName, '')")]
		public string IncidentStatusName
		{
			get
			{
				return (string)(EvaluateAlias("IncidentStatusName"));
			}
		}

		/// <summary>
		/// Severity lookup value of incident
		/// </summary>
		/// <value>The name of the incident severity.</value>
		[PersistentAlias("Iif(Not IsNull(Incident), Incident.SeverityName, '')")]
		public string IncidentSeverityName
		{
			get
			{
				return (string)(EvaluateAlias("IncidentSeverityName"));
			}
		}

		/// <summary>
		/// Workflow status - 'Completed', 'Started' or 'Cannot Start'
		/// </summary>
		/// <value>The workflow status.</value>
		[PersistentAlias("Iif(Closed, 'Completed', Iif(CanStartWorkflow, 'Started','Cannot Start'))")]
		public string WorkflowStatus
		{
			get
			{
				return (string)(EvaluateAlias("WorkflowStatus"));
			}
		}

		/// <summary>
		/// Name of stage type
		/// </summary>
		/// <value>The name of the incident stage type.</value>
		[PersistentAlias("StageTypeName")]
		public string IncidentStageTypeName
		{
			get
			{
				return (string)(EvaluateAlias("IncidentStageTypeName"));
			}
		}

		/// <summary>
		/// Order in which stage is to be displayed.
		/// </summary>
		/// <value>The sort order.</value>
		public int SortOrder
		{
			get
			{
				return fSortOrder;
			}
			set
			{
				SetPropertyValue("SortOrder", ref fSortOrder, value);
			}
		}

		private int fSortOrder;
		/// <summary>
		/// True if stage is closed.
		/// </summary>
		/// <value><c>true</c> if closed; otherwise, <c>false</c>.</value>
		[PersistentAlias("Not IsNull(ClosedByPerson) And Not IsNull(ClosedDateTime)")]
		public bool Closed
		{
			get
			{
				return (bool)(EvaluateAlias("Closed"));
			}
		}

		/// <summary>
		/// True if stage can be started
		/// </summary>
		/// <value><c>true</c> if [can start workflow]; otherwise, <c>false</c>.</value>
		[PersistentAlias("mCanStartWorkflow")]
		public bool CanStartWorkflow
		{
			get
			{
				return mCanStartWorkflow;
			}
		}

		/// <summary>
		/// Reaction time of stage - calculation 
		/// </summary>
		/// <value>The reaction time.</value>
		/// <remarks>Target date and closed date difference in days</remarks>
		[PersistentAlias("Iif(IsNull(ClosedDate) Or IsNull(TargetDate), 0, Iif(DateDiffDay(TargetDate, ClosedDate) > 0, DateDiffDay(TargetDate, ClosedDate), 1))")]
		public int ReactionTime
		{
			get
			{
				return (int)(EvaluateAlias("ReactionTime"));
			}
		}

		/// <summary>
		/// The field is persisted under the CanStartWorkflow column, which the public property of
		/// the same name reads.
		/// </summary>
		[Persistent("CanStartWorkflow")]
		private bool mCanStartWorkflow;

		/// <summary>
		/// True if stage can be reopened
		/// </summary>
		/// <value><c>true</c> if [can re open]; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(Not IsNull(Incident) And Not(Incident.Closed) And WorkflowStatus = 'Completed',True, False)")]
		public bool CanReOpen
		{
			get
			{
				return (bool)(EvaluateAlias("CanReOpen"));
			}
		}

		/// <summary>
		/// True if stage can be closed.
		/// </summary>
		/// <value><c>true</c> if [can close]; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(NoActionsOpen And WorkflowStatus = 'Started',True, False)")]
		public bool CanClose
		{
			get
			{
				return (bool)(EvaluateAlias("CanClose"));
			}
		}


		/// <summary>
		/// True if stage has no open actions
		/// </summary>
		/// <value><c>true</c> if [no actions open]; otherwise, <c>false</c>.</value>
		[PersistentAlias("[IncidentStageActions][Completed = False].Count = 0")]
		private bool NoActionsOpen
		{
			get
			{
				return (bool)(EvaluateAlias("NoActionsOpen"));
			}
		}
		/// <summary>
		/// Gets the actions count
		/// </summary>
		/// <value>The actions count.</value>
		public int ActionsCount
		{
			get
			{
				// Computed once from the database and cached; skipped while loading or saving or
				// with an invalid session, in which case int.MinValue is returned as a
				// not-yet-known marker.
				if (this.GetSessionValid() == true 
					&& IsLoading == false 
					&& IsSaving == false
					&& mActionsCount == int.MinValue)
					mActionsCount = (int)Session.Evaluate<IncidentStageAction>(new AggregateOperand(string.Empty, Aggregate.Count), new BinaryOperator("IncidentStage.ID", this.ID));
					
				return mActionsCount;
			}
		}

		/// <summary>
		/// int.MinValue marks the count as not yet computed; callers may see it if the guard
		/// conditions fail.
		/// </summary>
		private int mActionsCount = int.MinValue;
		#endregion

		#region public XPCollections

		/// <summary>
		/// Actions
		/// </summary>
		/// <value>The incident stage actions.</value>
		[DisplayName("Actions")]
		[Association("IncidentStageActionReferencesIncidentStage", typeof(IncidentStageAction))]
		public XPCollection<IncidentStageAction> IncidentStageActions
		{
			get
			{
				return GetCollection<IncidentStageAction>("IncidentStageActions");
			}
		}

		/// <summary>
		/// Folder association
		/// </summary>
		/// <value>The stage folders.</value>
		[Association("IncidentStage-StageFolders")]
		[ReportBrowsable(false)]
		public XPCollection<IncidentStageFolder> StageFolders
		{
			get
			{
				return GetCollection<IncidentStageFolder>("StageFolders");
			}
		}


		/// <summary>
		/// Gets the incident stage actions - explorer relationship
		/// </summary>
		/// <value>The actions.</value>
		[ReportBrowsable(false)]
		public XPCollection<IncidentStageAction> Actions
		{
			get
			{
				return IncidentStageActions;
			}
		}

		/// <summary>
		/// Gets the incident stage actions - explorer relationship
		/// </summary>
		/// <value>The actions.</value>
		[ReportBrowsable(false)]
		public XPCollection<IncidentStageAction> StageActions
		{
			get
			{
				return IncidentStageActions;
			}
		}

		/// <summary>
		/// Gets the incident stage actions - explorer relationship
		/// </summary>
		/// <value>The incident stage child actions.</value>
		[ReportBrowsable(false)]
		public XPCollection<IncidentStageAction> IncidentStageChildActions
		{
			get
			{
				return IncidentStageActions;
			}
		}

		#endregion 


	}
}
