namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	using System;
	using Csla;
	using Csla.Data;
	using Core;
	using Common;
	using Utilities;
	using QueryBuilder;
	using Observer;
	using ServiceClient;
	using Attributes;
	using CommonTypes;
	using DataAccess;
	using System.Collections.ObjectModel;
	using System.Data;
	using Filters.Conditions;
	using OblaVo.Bacchus.Core.Components;
	using System.ComponentModel;
	using OblaVo.Bacchus.Security.Common;
	using ActiveObjects;

	/// <summary>
	/// Incident Action Info (read only object).<br />
	/// This is a generated <see cref="ROIncidentActionInfo"/> object.
	/// </summary>
	[Serializable]
	[Subscribe("OccurrenceIncident")]
	public class ROIncidentActionInfo : BacchusReadOnlyBase<ROIncidentActionInfo>
	{
		#region Fields

		/// <summary>
		/// Set only by CalculateCanComplete. CanCompleteAction also requires the closed date to be
		/// empty.
		/// </summary>
		private bool mCanCompleteAction;
		/// <summary>
		/// These dates start out empty, so an unset date reads as blank rather than as a real date.
		/// </summary>
		private SmartDate mTargetDate = new SmartDate(true);
		private SmartDate mClosedDate = new SmartDate(true);
		private SmartDate mIncidentTargetDate = new SmartDate(true);

		#endregion //  Fields


		#region Properties

		/// <summary>
		/// Gets the  number.
		/// </summary>
		/// <value>The number.</value>
		public string Number
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the owner person ID.
		/// </summary>
		/// <value>The owner person ID.</value>
		public int OwnerPersonID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the name of the owner person.
		/// </summary>
		/// <value>The name of the owner person.</value>
		public string OwnerPersonName
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the target date.
		/// </summary>
		/// <value>The target date.</value>
		public DateTime TargetDate
		{
			get
			{
				return mTargetDate.Date;
			}
		}
		/// <summary>
		/// Gets the response details.
		/// </summary>
		/// <value>The response details.</value>
		public string ResponseDetails
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the closed date.
		/// </summary>
		/// <value>The closed date.</value>
		public DateTime ClosedDate
		{
			get
			{
				return mClosedDate.Date;
			}
		}
		/// <summary>
		/// Gets the closed by person ID.
		/// </summary>
		/// <value>The closed by person ID.</value>
		public int ClosedByPersonID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the name of the closed by person.
		/// </summary>
		/// <value>The name of the closed by person.</value>
		public string ClosedByPersonName
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the stage ID.
		 /// </summary>
		 /// <value>The stage ID.</value>
		 public virtual int StageID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the stage type ID.
		/// </summary>
		/// <value>The stage type ID.</value>
		public int StageTypeID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the stage type description.
		/// </summary>
		/// <value>The stage type description.</value>
		public string StageTypeDescription
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the name of the stage type.
		/// </summary>
		/// <value>The name of the stage type.</value>
		public string StageTypeName
		{
			get
			{
				return PathUtilities.GetPathLeaf(StageTypeDescription);

			}
		}

		/// <summary>
		/// Gets the stage owner person ID.
		/// </summary>
		/// <value>The stage owner person ID.</value>
		public int StageOwnerPersonID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the name of the stage owner person.
		/// </summary>
		/// <value>The name of the stage owner person.</value>
		public string StageOwnerPersonName
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the stage description.
		/// </summary>
		/// <value>The stage description.</value>
		public string StageDescription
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
		/// Gets the incident title.
		/// </summary>
		/// <value>The incident title.</value>
		public string IncidentTitle
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident number.
		/// </summary>
		/// <value>The incident number.</value>
		public string IncidentNumber
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident target date.
		/// </summary>
		/// <value>The incident target date.</value>
		public DateTime IncidentTargetDate
		{
			get
			{
				return mIncidentTargetDate.Date;
			}
		}

		/// <summary>
		/// Gets the incident report type ID.
		/// </summary>
		/// <value>The incident report type ID.</value>
		public int IncidentReportTypeID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident report type description.
		/// </summary>
		/// <value>The incident report type description.</value>
		public string IncidentReportTypeDescription
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident status ID.
		/// </summary>
		/// <value>The incident status ID.</value>
		public int IncidentStatusID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident status description.
		/// </summary>
		/// <value>The incident status description.</value>
		public string IncidentStatusDescription
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident priority ID.
		/// </summary>
		/// <value>The incident priority ID.</value>
		public int IncidentPriorityID
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident priority description.
		/// </summary>
		/// <value>The incident priority description.</value>
		public string IncidentPriorityDescription
		{
			get;
			private set;
		}

		#endregion //  Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ROIncidentActionInfo"/> class.
		/// </summary>
		protected ROIncidentActionInfo()
		{
			/* Force use of Factory methods */
			RegisterAndSubscribe();

		}
		#endregion  //  Constructors

		#region Factory Methods

		/// <summary>
		/// Builds a FieldCollection that represents the column being returned by the Stored Procedure.
		/// </summary>
		/// <returns>A <see cref="FieldCollection"/> that represents the column being returned by the Stored Procedure. </returns>
		public static FieldCollection GetSelectProperties()
		{
			// The field order here must match the ordinal reads in Fetch, from column 0 (ID) to
			// column 25 (priority name). Adding, removing or reordering a field shifts every later
			// column.
			string table = typeof(OccurrenceIncidentAction).Name;
			FieldCollection fields = new FieldCollection();
			fields.Add(new Field(string.Format("{0}.ID", table)));
			fields.Add(new Field(string.Format("{0}.Number", table)));
			fields.Add(new Field(string.Format("{0}.OwnerPersonID", table)));
			fields.Add(new Field(string.Format("{0}.OwnerPersonID.FullName", table)));
			fields.Add(new Field(string.Format("{0}.Description", table)));
			fields.Add(new Field(string.Format("{0}.TargetDate", table)));
			fields.Add(new Field(string.Format("{0}.ResponseDetails", table)));
			fields.Add(new Field(string.Format("{0}.ClosedDate", table)));
			fields.Add(new Field(string.Format("{0}.ClosedByPersonID", table)));
			fields.Add(new Field(string.Format("{0}.ClosedByPersonID.FullName", table)));
			fields.Add(new Field(string.Format("{0}.StageID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.StageTypeID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.StageTypeID.CalculatedPath", table)));
			fields.Add(new Field(string.Format("{0}.StageID.OwnerPersonID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.OwnerPersonID.FullName", table)));
			fields.Add(new Field(string.Format("{0}.StageID.Description", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.Title", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.Number", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.ReportTypeID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.ReportTypeID.Name", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.TargetDate", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.StatusID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.StatusID.Name", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.PriorityID", table)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.PriorityID.Name", table)));
			return fields;
		}

		/// <summary>
		/// Internal factory Method
		/// </summary>
		/// <param name="dr">Data Reader to map from.</param>
		/// <returns>A populated Object.</returns>
		internal static ROIncidentActionInfo GetROIncidentActionInfo(SafeDataReader dr)
		{
			ROIncidentActionInfo obj = new ROIncidentActionInfo();

			obj.Fetch(dr, false);
			return obj;
		}

		#endregion // Factory Methods

		/// <summary>
		/// Called when [fetch object].
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="textBased">if set to <c>true</c> [text based].</param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			//Set the ID from the first column of the select
			SetID(reader.GetInt32(0));
			//Pull each of the columns from the result set.
			Number = reader.GetString(1);
			// Ordinals follow GetSelectProperties exactly. For example, column 12 is the stage
			// type CalculatedPath, and StageTypeName later takes the leaf of that path.
			OwnerPersonID = reader.GetInt32(2);
			OwnerPersonName = reader.GetString(3);
			Description = reader.GetString(4);
			// The true argument makes a null date column come back as an empty SmartDate, which is
			// what CanCompleteAction tests on the closed date.
			mTargetDate = reader.GetSmartDate(5, true);
			ResponseDetails = reader.GetString(6);
			mClosedDate = reader.GetSmartDate(7, true);
			ClosedByPersonID = reader.GetInt32(8);
			ClosedByPersonName = reader.GetString(9);
			StageID = reader.GetInt32(10);
			StageTypeID = reader.GetInt32(11);
			StageTypeDescription = reader.GetString(12);
			StageOwnerPersonID = reader.GetInt32(13);
			StageOwnerPersonName = reader.GetString(14);
			StageDescription = reader.GetString(15);
			IncidentID = reader.GetInt32(16);
			IncidentTitle = reader.GetString(17);
			IncidentNumber = reader.GetString(18);
			IncidentReportTypeID = reader.GetInt32(19);
			IncidentReportTypeDescription = reader.GetString(20);
			mIncidentTargetDate = reader.GetSmartDate(21, true);
			IncidentStatusID = reader.GetInt32(22);
			IncidentStatusDescription = reader.GetString(23);
			IncidentPriorityID = reader.GetInt32(24);
			IncidentPriorityDescription = reader.GetString(25);

			// CalculateCommands runs after every column is read, because the stored procedure it
			// calls needs IncidentID, StageID and ID. This costs one database round trip per
			// fetched row.
			CalculateCommands();
			//now call the base class to read the base class properties.
			base.Fetch(reader, textBased);

		}

		/// <summary>
		/// Handle the notification from a channel to
		/// inform the ReadoOnly Object that the underling busines object
		/// was changed.
		/// </summary>
		/// <param name="sender">The sender of the notification.</param>
		/// <param name="channelName">Name of the channel.</param>
		/// <param name="e">The <see cref="Observer.ObserverEventArgs"/> instance containing the event data.</param>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			string eventName = e.Name;
			// The match is on any event whose name ends in "Updated", and only on the
			// OccurrenceIncident channel. Other events fall straight through to the base handler.
			if (eventName.EndsWith("Updated")
				&& channelName == "OccurrenceIncident")
			{
				OccurrenceIncident incident = e.Value as OccurrenceIncident;
				// Only incidents that own this action are copied, so an update to another incident
				// leaves this row unchanged.
				if (incident != null && incident.ID == IncidentID)
				{
					CopyValuesFromIncident(incident);
					// EndUpdate tells subscribers that the copied values have changed. The
					// can-complete flag is not recalculated here.
					Notify("EndUpdate", this);
				}
			}
			base.OnChannelNotification(sender, channelName, e);
		}

		/// <summary>
		/// Refreshes the incident fields, then the stage fields, then the action fields. Each step
		/// runs only if the matching child is still found; otherwise the older values stay.
		/// </summary>
		private void CopyValuesFromIncident(OccurrenceIncident incident)
		{
			// A new SmartDate is built from the incident date, so the line that sets
			// mIncidentTargetDate.Date further down assigns the same value again.
			mIncidentTargetDate = new SmartDate(incident.TargetDateTime);
			IncidentTitle = incident.Title;
			IncidentNumber = incident.Number;
			IncidentReportTypeID = incident.ReportTypeID;
			IncidentReportTypeDescription = incident.ReportTypeName;
			mIncidentTargetDate.Date = incident.TargetDateTime;
			IncidentStatusID = incident.StatusID;
			IncidentStatusDescription = incident.StatusName;
			IncidentPriorityID = incident.PriorityID;
			IncidentPriorityDescription = incident.PriorityName;
			if (incident.Stages != null)
			{
				OccurrenceIncidentStage stage = incident.Stages.ItemByID(StageID);
				if (stage != null)
				{
					CopyValuesFromStage(stage);
				}
			}
		}
		private void CopyValuesFromStage(OccurrenceIncidentStage stage)
		{
			StageTypeID = stage.StageTypeID;
			StageTypeDescription = stage.StageTypeDescription;
			StageOwnerPersonID = stage.OwnerPersonID;
			StageOwnerPersonName = stage.OwnerPersonName;
			StageDescription = stage.Description;
			if (stage.Actions != null)
			{
				// The action is looked up by this object's own ID within the matching stage.
				OccurrenceIncidentAction action = stage.Actions.ItemByID(this.ID);
				if (action != null)
				{
					CopyValuesFromAction(action);
				}

			}

		}
		private void CopyValuesFromAction(OccurrenceIncidentAction action)
		{
			Number = action.Number;
			OwnerPersonID = action.OwnerPersonID;
			OwnerPersonName = action.OwnerPersonName;
			Description = action.Description;
			// Assigning to Date keeps the SmartDate's empty-date handling, instead of replacing
			// the whole value.
			mTargetDate.Date = action.TargetDateTime;
			ResponseDetails = action.ResponseDetails;
			mClosedDate.Date = action.ClosedDateTime;
			ClosedByPersonID = action.ClosedByPersonID;
			ClosedByPersonName = action.ClosedByPersonName;
		}

		/// <summary>
		/// Stimulates any class specific logic after the security information has
		/// been defined.
		/// </summary>
		protected override void ApplySecurity()
		{
			SecurityClient securityService = SecurityClient.GetInstance();
			// Permissions are looked up per instance by this object's ID on the current session
			// and connection.
			ExtendedSecurityInfo = securityService.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID(), SecurableObjectType.OccurrenceIncidentAction, IdentityUtils.GetCurrentUserID(), ID, ConnectionID);

			// CanView depends on the IssueAction command, the same one used by the list's static
			// CanViewList check.
			mCanView = securityService.CanView(IdentityUtils.GetCurrentUserSessionID(), this, SecurableCommandID.IssueAction);
		}

		/// <summary>
		/// Gets a value indicating whether this instance can complete action.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can complete action; otherwise, <c>false</c>.
		/// </value>
		[Browsable(false)]
		public virtual bool CanCompleteAction
		{
			get
			{
				// An action that already has a closed date can never be completed again, whatever
				// the stored procedure returned.
				return mCanCompleteAction && mClosedDate.IsEmpty;
			}
		}

		private void CalculateCommands()
		{
			CalculateCanComplete();
		}

		private void CalculateCanComplete()
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>
			{
			  ConnectionFactory.GetParameter("IncidentID", IncidentID, -1, "Sql"),
			  ConnectionFactory.GetParameter("StageID", StageID, -1, "Sql"),
			  ConnectionFactory.GetParameter("ActionID", ID, -1, "Sql")
			};

			object result = Core.DatabaseHelper.ExecuteScalar("CalculateCanCloseOccurrenceIncidentAction", parameters, ConnectionID);

			// The scalar is cast straight to int, so the procedure must return an integer. A null
			// result or a value of zero or less means the action cannot be completed.
			if (result != null && (int)result > 0)
			{
				mCanCompleteAction = true;
			}
			else
			{
				mCanCompleteAction = false;
			}
		}
	}
}
