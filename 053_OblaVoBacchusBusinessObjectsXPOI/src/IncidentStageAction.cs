using System;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	/// <summary>
	/// Action associated with incident stage
	/// </summary>
	public partial class IncidentStageAction : IncidentBaseObject
	{

		/// <summary>
		/// Gets or sets the number.
		/// </summary>
		/// <value>The number.</value>
		public int Number { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentStageAction"/> class.
		/// </summary>
		/// <param name="session">Session from which to create this object</param>
		public IncidentStageAction(Session session) : base (session)
		{
		}


		/// <summary>
		/// Actions the number.
		/// </summary>
		/// <value>The action number.</value>
		[PersistentAlias("Number")]
		public int ActionNumber
		{
			get
			{
				return (int)(EvaluateAlias("ActionNumber"));
			}
		}

		/// <summary>
		/// Parent incident stage
		/// </summary>
		/// <value>The incident stage.</value>
		[ReportBrowsable(false)]
		[Association("IncidentStageActionReferencesIncidentStage")]
		[Persistent("IncidentStageID")]
		public IncidentStage IncidentStage
		{
			get
			{
				return fIncidentStage;
			}
			set
			{
				SetPropertyValue("IncidentStage", ref fIncidentStage, value);
			}
		}

		private IncidentStage fIncidentStage;

		/// <summary>
		/// Person associated with this action
		/// </summary>
		/// <value>The owner person.</value>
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

		private Person fOwnerPerson;

		/// <summary>
		/// Created by person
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

		private Person fCreatedByPerson;

		/// <summary>
		/// Details describing this action
		/// </summary>
		/// <value>The details.</value>
		[Size(-1)]
		public string Details
		{
			get
			{
				return fDetails;
			}
			set
			{
				SetPropertyValue("Details", ref fDetails, value);
			}
		}

		private string fDetails;

		/// <summary>
		/// Target date for action - as a string for display
		/// </summary>
		/// <value>The target date.</value>
		[PersistentAlias("ToStr(fTargetDate)")]
		public string TargetDate
		{
			get
			{
				return (string)(EvaluateAlias("TargetDate"));
			}
		}

		/// <summary>
		/// Private and persisted under the TargetDate column, while the public TargetDate property
		/// is a read-only string, so the date has no public setter here.
		/// </summary>
		[Persistent("TargetDate")]
		private DateTime? fTargetDate;

		/// <summary>
		/// Gets the target date as a DateTime object
		/// </summary>
		/// <value>The target date time.</value>
        [PersistentAlias("fTargetDate")]
		public DateTime? TargetDateTime
		{
			get { return fTargetDate; }

		}


        /// <summary>
        /// Gets the target date as a DateTime object
        /// </summary>
        /// <value>The target date time.</value>
        [PersistentAlias("fTargetDate")]
        public DateTime? ActionTargetDateTime
        {
            get { return fTargetDate; }

        }


		/// <summary>
		/// Gets the completed date - as a string for display
		/// </summary>
		/// <value>The completed date.</value>
		[PersistentAlias("ToStr(fCompletedDate)")]
		public string CompletedDate
		{
			get
			{
				return (string)(EvaluateAlias("CompletedDate"));
			}
		}

		/// <summary>
		/// Completion rests entirely on this field: a null value means the action is open.
		/// </summary>
		[Persistent("CompletedDate")]
		private DateTime? fCompletedDate;

        /// <summary>
        /// Gets the completed date as a DateTime object
        /// </summary>
        /// <value>The completed date time.</value>
        [PersistentAlias("fCompletedDate")]
        public DateTime? CompletedDateTime
		{
            get { return fCompletedDate; }
		}

        /// <summary>
        /// Response
        /// </summary>
        /// <value>The response details.</value>
		[Size(-1)]
		public string ResponseDetails
		{
			get
			{
				return fResponseDetails;
			}
			set
			{
                SetPropertyValue("ResponseDetails", ref fResponseDetails, value);
			}
		}

		private string fResponseDetails;

	    [PersistentAlias("ResponseDetails")]
	    public string Response
	    {
	        get
	        {
                return (string)(EvaluateAlias("Response"));
	        }
	    }

		/// <summary>
		/// Incident number (changed from incident stage to incident number)
		/// </summary>
		/// <value>The incident number.</value>
		[PersistentAlias("IncidentStage.Incident.Number")]
		public string IncidentNumber
		{
			get
			{
				return (string)(EvaluateAlias("IncidentNumber"));
			}
		}

		/// <summary>
		/// Stage type name (changed from stage  to stage type name)
		/// </summary>
		/// <value>The name of the stage type.</value>
		[PersistentAlias("Iif(Not IsNull(IncidentStage), IncidentStage.StageTypeName, '')")]
		public string StageTypeName
		{
			get
			{
				return (string)(EvaluateAlias("StageTypeName"));
			}
		}

		/// <summary>
		/// Completed by person
		/// </summary>
		/// <value>The completed by person.</value>
		[Persistent("CompletedByPersonID")]
		public Person CompletedByPerson
		{
			get
			{
				return fCompletedByPerson;
			}
			set
			{
				SetPropertyValue("CompletedByPerson", ref fCompletedByPerson, value);
			}
		}

		private Person fCompletedByPerson;

		/// <summary>
		/// Gets the incident target date time (passthrough to Incident.TargetDateTime)
		/// </summary>
		/// <value>The incident target date time.</value>
		[PersistentAlias("IncidentStage.Incident.TargetDateTime")]
		public DateTime? IncidentTargetDateTime
		{
			get
			{
				return (DateTime?)(EvaluateAlias("IncidentTargetDateTime"));
			}
		}

		/// <summary>
		/// Gets the incident severity name (passthrough to Incident.SeverityName)
		/// </summary>
		/// <value>The incident severity.</value>
		[PersistentAlias("IncidentStage.Incident.SeverityName")]
		public string IncidentSeverity
		{
			get
			{
				return (string)(EvaluateAlias("IncidentSeverity"));
			}
		}

		/// <summary>
		/// Gets the stage details (changed from 'StageType' to 'StageDetails')
		/// </summary>
		/// <value>The stage details.</value>
		[PersistentAlias("IncidentStage.Summary")]
		public string StageDetails
		{
			get
			{
				return (string)(EvaluateAlias("StageDetails"));
			}
		}

		/// <summary>
		/// Gets the name of the stage owner person (changed from stage to stage owner)
		/// </summary>
		/// <value>The name of the stage owner person.</value>
		[PersistentAlias("IncidentStage.OwnerPersonName")]
		public string StageOwnerPersonName
		{
			get
			{
				return (string)(EvaluateAlias("StageOwnerPersonName"));
			}
		}




		/// <summary>
		/// Incident source type (passthrough to Incident.IncidentSourceTypeName)
		/// </summary>
		/// <value>The name of the incident source type.</value>
		[PersistentAlias("IncidentStage.Incident.IncidentSourceTypeName")]
		public string IncidentSourceTypeName
		{
			get
			{
				return (string)(EvaluateAlias("IncidentSourceTypeName"));
			}
		}

		/// <summary>
		/// Status of incident (passthrough to Incident.StatusName)
		/// </summary>
		/// <value>The status of the incident.</value>
		[PersistentAlias("IncidentStage.Incident.StatusName")]
		public string IncidentStatusName
		{
			get
			{
				return (string)(EvaluateAlias("IncidentStatusName"));
			}
		}

		/// <summary>
		/// Action details (changed from 'Details' to 'ActionDetails')
		/// </summary>
		/// <value>The action details.</value>
		[PersistentAlias("Details")]
		public string ActionDetails
		{
			get
			{
				return (string)(EvaluateAlias("ActionDetails"));
			}
		}


		/// <summary>
		/// Gets the name of the owner person (converted from 'OwnerPerson').
		/// </summary>
		/// <value>The name of the owner person.</value>
		[PersistentAlias("Iif(Not IsNull(OwnerPerson), OwnerPerson.FullName, '')")]
		public string ActionOwnerPersonName
		{
			get
			{
				return (string)(EvaluateAlias("ActionOwnerPersonName"));
			}
		}


		/// <summary>
		/// Gets the name of the owner person (converted from 'OwnerPerson').
		/// </summary>
		/// <value>The name of the owner person.</value>
		[PersistentAlias("ActionOwnerPersonName")]
		public string OwnerPersonName
		{
			get
			{
				return (string)(EvaluateAlias("OwnerPersonName"));
			}
		}

		/// <summary>
		/// True if action can be completed
		/// </summary>
		/// <value><c>true</c> if [can complete]; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(IsNull(CompletedDateTime) && IncidentStage.WorkflowStatus = 'Started', True, False)")]
		public bool CanComplete
		{
			get
			{
				return (bool)(EvaluateAlias("CanComplete"));
			}
		}

		/// <summary>
		/// True if action can be reopened 
		/// </summary>
		/// <value><c>true</c> if [can re open]; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(Not IsNull(CompletedDateTime) &&  Not(IncidentStage.Closed), True, False)")]
		public bool CanReOpen
		{
			get
			{
				return (bool)(EvaluateAlias("CanReOpen"));
			}
		}

		/// <summary>
		/// True if action can be deleted
		/// </summary>
		/// <value><c>true</c> if [can delete]; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(Not(IncidentStage.Closed) && Not(IncidentStage.Incident.Closed), True, False)")]
		public bool CanDelete
		{
			get
			{
				return (bool)(EvaluateAlias("CanDelete"));
			}
		}

		/// <summary>
		/// True if action can be edited.
		/// </summary>
		/// <value><c>true</c> if this instance can edit; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(Not(IncidentStage.Closed), True, False)")]
		public bool CanEdit
		{
			get
			{
				return (bool)(EvaluateAlias("CanEdit"));
			}
		}


		/// <summary>
		/// True is action is completed (has a completed date)
		/// </summary>
		/// <value><c>true</c> if this completed; otherwise, <c>false</c>.</value>
		[PersistentAlias("Iif(Not IsNull(CompletedDateTime), True, False)")]
		public bool Completed
		{
			get
			{
				return (bool)(EvaluateAlias("Completed"));
			}
		}

        /// <summary>
        /// Gets the completed date as a DateTime object
        /// </summary>
        /// <value>The completed date time.</value>
        [PersistentAlias("fCompletedDate")]
        public DateTime? ActionCompletedDateTime
        {
            // Same field as CompletedDateTime, read through the alias instead of directly.
            get { return (DateTime?)EvaluateAlias("ActionCompletedDateTime"); }

        }

		/// <summary>
		/// Folder association
		/// </summary>
		/// <value>The action folders.</value>
		[Association("IncidentStageAction-ActionFolders")]
		[ReportBrowsable(false)]
		public XPCollection<IncidentStageActionFolder> ActionFolders
		{
			get
			{
				return GetCollection<IncidentStageActionFolder>("ActionFolders");
			}
		}
    
	}

}
