namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	using System;
	using System.Collections.ObjectModel;
	using System.Data;
	using QueryBuilder;
	using Csla;
	using Csla.Data;
	using Core;
	using OblaVo.Observer;
	using DataAccess;
	using Common;
	using CoreCommon;
	using Utilities;
	using ServiceClient;
	using OblaVo.Bacchus.Security.Common;

	/// <summary>
	/// Incident stage action info (read only object).
	/// </summary>
	[Serializable]
	public class ROIncidentStageActionInfo : BacchusReadOnlyBase<ROIncidentStageActionInfo>
	{
		private bool mCanClose;
		private SmartDate mActionTargetDate = new SmartDate(true);
		private SmartDate mActionCompletedDate = new SmartDate(true);
		private SmartDate mIncidentTargetDate = new SmartDate(true);
		/// <summary>
		/// Starts at -1 until Fetch reads the priority column.
		/// </summary>
		private int mIncidentPriorityID = -1;

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ROIncidentStageActionInfo"/> class.
		/// </summary>
		protected ROIncidentStageActionInfo()
		{ }

		#endregion //  Constructors
		#region Fetch

		/// <summary>
		/// Called when [fetch object].
		/// </summary>
		/// <param name="reader">The data reader.</param>
		/// <param name="textBased">if set to <c>true</c> [Is text based].</param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// Ordinal reads depend on the field order in GetSelectProperties, columns 0 to 16.
			// Name-based reads depend on the aliases the text reader supplies.
			if (!textBased)
			{
				//Set the ID from the first column of the select
				SetID(reader.GetInt32(0));
				//Pull each of the columns from the result set.
				ActionNumber = reader.GetString(1);
				ActionOwnerPersonName = reader.GetString(2);
				ActionDetails = reader.GetString(3);
				mActionTargetDate = reader.GetSmartDate(4, true);
				ActionResponse = reader.GetString(5);
				mActionCompletedDate = reader.GetSmartDate(6, true);
				StageID = reader.GetInt32(7);
				StageOwnerPersonName = reader.GetString(8);
				StageDetails = reader.GetString(9);
				StageTypeName = reader.GetString(10);
				IncidentID = reader.GetInt32(11);
				IncidentNumber = reader.GetString(12);
				IncidentTitle = reader.GetString(13);
				mIncidentTargetDate = reader.GetSmartDate(14, true);
				IncidentStatus = reader.GetString(15);
				mIncidentPriorityID = reader.GetInt32(16);
			}
			else
			{
				//Set the ID from the first column of the select
				SetID(reader.GetInt32("ID"));
				//Pull each of the columns from the result set.
				ActionNumber = reader.GetString("Number");
				ActionOwnerPersonName = reader.GetString("OwnerPersonName");
				ActionDetails = reader.GetString("Description");
				mActionTargetDate = reader.GetSmartDate("TargetDate", true);
				ActionResponse = reader.GetString("ResponseDetails");
				mActionCompletedDate = reader.GetSmartDate("ClosedDate", true);
				StageID = reader.GetInt32("StageID");
				// In name-based mode the stage owner and stage details reuse the action's column
				// names, so they read the same values as the action fields.
				StageOwnerPersonName = reader.GetString("OwnerPersonName");
				StageDetails = reader.GetString("Description");
				StageTypeName = reader.GetString("StageTypeName");
				IncidentID = reader.GetInt32("IncidentID");
				IncidentNumber = reader.GetString("IncidentNumber");
				IncidentTitle = reader.GetString("IncidentTitle");
				mIncidentTargetDate = reader.GetSmartDate("IncidentTargetDate", true);
				IncidentStatus = reader.GetString("IncidentStatusName");
				mIncidentPriorityID = reader.GetInt32("IncidentPriorityID");
			}
			// These three checks run after IncidentID, StageID and ID are set, since each passes
			// them to a stored procedure. That makes up to three round trips per row.
			CalculateCanDelete();
			CalculateCanEdit();
			CalculateCanClose();

			//now call the base class to read the base class properties.
			base.Fetch(reader, textBased);


		}


		#endregion

		#region Server Methods
		/// <summary>
		/// Calculates the can delete.
		/// </summary>
		/// <remarks>
		/// Calculates CanDelete.
		/// </remarks>
		private void CalculateCanDelete()
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>
			{
			  ConnectionFactory.GetParameter("StageID", StageID, -1, "Sql"),
			  ConnectionFactory.GetParameter("ID", ID, -1, "Sql"),
			};

			object result = DatabaseHelper.ExecuteScalar("CalculateCanDeleteOccurrenceIncidentAction", parameters, ConnectionID);

			// A null result or a value of zero or less denies the action. The cast requires the
			// procedure to return an integer.
			if (result != null && (int)result > 0)
			{
				CanDelete = true;
			}
			else
			{
				CanDelete = false;
			}
		}

		/// <summary>
		/// Calculates the can edit.
		/// </summary>
		private void CalculateCanEdit()
		{
			IDataParameter parameter = ConnectionFactory.GetParameter("StageID", StageID, -1, "Sql");
			// Edit rights depend only on the stage, so every action in one stage gets the same
			// result.
			object result = DatabaseHelper.ExecuteScalar("CalculateCanEditOccurrenceIncidentAction", parameter, ConnectionID);

			if (result != null && (int)result > 0)
			{
				CanEdit = true;
			}
			else
			{
				CanEdit = false;
			}
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Builds a FieldCollection that represents the column being returned by the Stored Procedure.
		/// </summary>
		/// <returns>A <see cref="FieldCollection" /> that represents the column being returned by the Stored Procedure. </returns>
		public static FieldCollection GetSelectProperties()
		{
			// The order must match the ordinal reads in Fetch. The stage type path at column 10 is
			// stored whole, without taking its leaf.
			string entityName = typeof(OccurrenceIncidentAction).Name;
			FieldCollection fields = new FieldCollection();
			fields.Add(new Field(string.Format("{0}.ID", entityName)));
			fields.Add(new Field(string.Format("{0}.Number", entityName)));
			fields.Add(new Field(string.Format("{0}.OwnerPersonID.FullName", entityName)));
			fields.Add(new Field(string.Format("{0}.Description", entityName)));
			fields.Add(new Field(string.Format("{0}.TargetDate", entityName)));
			fields.Add(new Field(string.Format("{0}.ResponseDetails", entityName)));
			fields.Add(new Field(string.Format("{0}.ClosedDate", entityName)));

			fields.Add(new Field(string.Format("{0}.StageID", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.OwnerPersonID.FullName", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.Description", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.StageTypeID.CalculatedPath", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.Number", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.Title", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.TargetDate", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.StatusID.Name", entityName)));
			fields.Add(new Field(string.Format("{0}.StageID.IncidentID.PriorityID", entityName)));
			return fields;
		}


		/// <summary>
		/// Returns a <see cref="ROIncidentStageActionInfo"/> object from data reader.  If the reader is text based then the 
		/// fields are read by column name.
		/// </summary>
		/// <param name="dr">The data reader to retrieve the fields from.</param>
		/// <param name="textBased">Flag to determine if the reader is text based.</param>
		/// <returns>ROIncidentStageActionInfo object</returns>
		public static ROIncidentStageActionInfo GetROIncidentStageActionInfo(SafeDataReader dr, bool textBased)
		{
			ROIncidentStageActionInfo obj = new ROIncidentStageActionInfo();
			obj.Fetch(dr, textBased);
			return obj;
		}
		#endregion

		/// <summary>
		/// Updates from action.
		/// </summary>
		/// <param name="action">The action.</param>
		internal void UpdateFromAction(OccurrenceIncidentAction action)
		{
			// Dates are rebuilt from the edited action, and incident fields are refreshed through
			// its parent stage. The stage and incident must be reachable from the action.
			mActionTargetDate = new SmartDate(action.TargetDateTime);
			mActionCompletedDate = new SmartDate(action.ClosedDateTime);
			OccurrenceIncident incident = action.GetParentStage().GetParentIncident();
			mIncidentTargetDate = new SmartDate(incident.TargetDateTime);
			IncidentID = incident.ID;
			IncidentNumber = incident.Number;
			IncidentStatus = incident.StatusName;
			IncidentTitle = incident.Title;
			// The close flag here comes from the stage's CanCloseStage, not from the per-action
			// stored procedure used at fetch time.
			mCanClose = action.GetParentStage().CanCloseStage;
			Notify("EndUpdate", this);
		}

		/// <summary>
		/// Stimulates any class specific logic after the security information has
		/// been defined.
		/// </summary>
		protected override void ApplySecurity()
		{
			SecurityClient securityService = SecurityClient.GetInstance();
			ExtendedSecurityInfo = securityService.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID(), SecurableObjectType.OccurrenceIncidentAction, IdentityUtils.GetCurrentUserID(), ID, ConnectionID);
			// Viewing is always allowed for this type, unlike ROIncidentActionInfo, which asks the
			// security service.
			mCanView = true;
		}

		/// <summary>
		/// Gets a value indicating whether this instance can delete.
		/// </summary>
		/// <value><c>true</c> if this instance can delete; otherwise, <c>false</c>.</value>
		public virtual bool CanDelete
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance can edit.
		/// </summary>
		/// <value><c>true</c> if this instance can edit; otherwise, <c>false</c>.</value>
		public virtual bool CanEdit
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
		/// Gets the stage ID.
		 /// </summary>
		 /// <value>The stage ID.</value>
		 public virtual int StageID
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
		/// Gets the incident title.
		/// </summary>
		/// <value>The incident title.</value>
		public string IncidentTitle
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the incident status.
		/// </summary>
		/// <value>The status of the incident.</value>
		public string IncidentStatus
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the stage owner person name.
		/// </summary>
		/// <value>The name of the stage owner person.</value>
		public string StageOwnerPersonName
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the stage details.
		/// </summary>
		/// <value>The stage details.</value>
		public string StageDetails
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
			get;
			private set;
		}

		/// <summary>
		/// Gets the action number.
		/// </summary>
		/// <value>The action number.</value>
		public string ActionNumber
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the name of the action owner person.
		/// </summary>
		/// <value>The name of the action owner person.</value>
		public string ActionOwnerPersonName
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the action details.
		/// </summary>
		/// <value>The action details.</value>
		public string ActionDetails
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the action response.
		/// </summary>
		/// <value>The action response.</value>
		public string ActionResponse
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the incident target date time.
		/// </summary>
		/// <value>The incident target date time.</value>
		public DateTime IncidentTargetDateTime
		{
			get { return mIncidentTargetDate.Date; }
		}

		/// <summary>
		/// Gets the incident target date.
		/// </summary>
		/// <value>The incident target date.</value>
		public string IncidentTargetDate
		{
			// The shared format is applied to the field by reference before the text is read, so
			// the stored SmartDate keeps that format.
			get { SmartDateFormat.ApplyFormat(ref mIncidentTargetDate); return mIncidentTargetDate.Text; }
		}

		/// <summary>
		/// Gets the action target date time.
		/// </summary>
		/// <value>The action target date time.</value>
		public DateTime ActionTargetDateTime
		{
			get { return mActionTargetDate.Date; }
		}

		/// <summary>
		/// Gets the action target date.
		/// </summary>
		/// <value>The action target date.</value>
		public string ActionTargetDate
		{
			get { SmartDateFormat.ApplyFormat(ref mActionTargetDate); return mActionTargetDate.Text; }
		}

		/// <summary>
		/// Gets the action completed date.
		/// </summary>
		public string ActionCompletedDate
		{
			get { SmartDateFormat.ApplyFormat(ref mActionCompletedDate); return mActionCompletedDate.Text; }
		}

		/// <summary>
		/// Gets the action completed date time.
		/// </summary>
		public DateTime ActionCompletedDateTime
		{
			get { return mActionCompletedDate.Date; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance can close.
		/// </summary>
		/// <value><c>true</c> if this instance can close; otherwise, <c>false</c>.</value>
		public virtual bool CanClose
		{
			// A closed action reports false even when mCanClose is true.
			get { return !Closed && mCanClose; }
			internal set { mCanClose = value; }
		}
		/// <summary>
		/// Gets a value indicating whether this <see cref="ROIncidentStageActionInfo"/> is closed.
		/// </summary>
		/// <value><c>true</c> if closed; otherwise, <c>false</c>.</value>
		public bool Closed
		{
			// Any non-empty completed date counts as closed.
			get { return !mActionCompletedDate.IsEmpty; }
		}

		/// <summary>
		/// Calculates the can close.
		/// </summary>
		private void CalculateCanClose()
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>
			{
			  ConnectionFactory.GetParameter("IncidentID", IncidentID, -1, "Sql"),
			  ConnectionFactory.GetParameter("StageID", StageID, -1, "Sql"),
			  ConnectionFactory.GetParameter("ActionID", ID, -1, "Sql")
			};

			object result = DatabaseHelper.ExecuteScalar("CalculateCanCloseOccurrenceIncidentAction", parameters, ConnectionID);

			if (result != null && (int)result > 0)
			{
				mCanClose = true;
			}
			else
			{
				mCanClose = false;
			}
		}

    }
}
