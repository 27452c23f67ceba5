using System;
using System.Collections.ObjectModel;
using System.Data;

using System.Data.SqlClient;
using Csla.Data;
using Csla.Core;
using Csla.Validation;

using OblaVo.ActiveObjects;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Security;

// Add new using statements here
using System.Transactions;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
	/// <summary>
	/// This is a generated base class of <see cref="OccurrenceIncidentTemplate"/> business object.
	/// Please use business object <see cref="OccurrenceIncidentTemplateCollection"/> collection if needed.
	/// </summary>
	/// <remarks>
	/// Do not use this class. If you want to change the contents of this business object, edit the class <see cref="OccurrenceIncidentTemplate"/> instead of this one.
	/// </remarks>
	[Serializable]
	public abstract class OccurrenceIncidentTemplateBase<T> : BacchusAuditableBase<T> where T : OccurrenceIncidentTemplateBase<T>
	{
		#region Attributes

		protected string mName = string.Empty;
		protected string mDescription = string.Empty;
		protected bool mIsDefault = false;
		protected int mOwnerPersonID = -1;
		protected string mOwnerPersonName = string.Empty;
		protected int mStatusID = -1;
		protected string mStatusName = string.Empty;
		protected Csla.SmartDate mDateCreated = new Csla.SmartDate(true);
		protected int mCreatedByPersonID = -1;
		protected bool mHasArchivedOwners = false;

		//Child collections
		[RegisterNotify( "___ALL_EVENTS___" )]
		protected OccurrenceIncidentTemplateAssignedTypesCollection mAssignedTypes = OccurrenceIncidentTemplateAssignedTypesCollection.NewOccurrenceIncidentTemplateAssignedTypesCollection();

		#endregion

		#region Properties

		/// <summary>
		/// Gets and sets the Has Archived Owners value.
		/// </summary>
		/// <value>Has Archived Owners value</value>
		public bool HasArchivedOwners
		{
			// Reads the cached flag only. It is filled by UpdateHasArchivedOwners or copied in
			// CopyValuesFrom, and Fetch does not set it.
			get { return mHasArchivedOwners; }
			set
			{
				// The assigned value is never stored. Any value that differs from the cached flag
				// makes the flag be recomputed from the database, and a change notification is
				// raised.
				if (value != mHasArchivedOwners)
				{
					UpdateHasArchivedOwners();
					PropertyHasChanged("HasArchivedOwners");
				}
			}
		}

		/// <summary>
		/// Gets and sets the Name value.
		/// </summary>
		/// <value>Name value</value>
		[VisibilityAttribute(VisibilityTargets.DisplayGridList)]
		virtual public string Name
		{
			get { return mName; }
			set
			{
				if (value != mName)
				{
					mName = value;
					PropertyHasChanged("Name");
				}
			}
		}

		/// <summary>
		/// Gets and sets the Description value.
		/// </summary>
		/// <value>Description value</value>
		[VisibilityAttribute(VisibilityTargets.DisplayGridList)]
		virtual public string Description
		{
			get { return mDescription; }
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					PropertyHasChanged("Description");
				}
			}
		}

		/// <summary>
		/// Gets and sets the Is Default value.
		/// </summary>
		/// <value>Is Default value</value>
		[VisibilityAttribute(VisibilityTargets.DisplayGridList)]
		virtual public bool IsDefault
		{
			get { return mIsDefault; }
			set
			{
				if (value != mIsDefault)
				{
					mIsDefault = value;
					PropertyHasChanged("IsDefault");
				}
			}
		}

		/// <summary>
		/// Gets and sets the Owner Person value.
		/// </summary>
		/// <value>Owner Person value</value>
		[ReferenceTypeName( "Person" )]
		virtual public int OwnerPersonID
		{
			get
			{
				return mOwnerPersonID;
			}
			set
			{
				if (value != mOwnerPersonID)
				{
					mOwnerPersonID = value;
					PropertyHasChanged("OwnerPersonID");
				}
			}
		}

		/// <summary>
		/// Gets the Owner Person value.
		/// </summary>
		/// <value>The Owner Person.</value>
		[SystemKeyField( "OwnerPersonID" )]
		[VisibilityAttribute(VisibilityTargets.DisplayGridList)]
		virtual public string OwnerPersonName
		{
			get
			{
				return mOwnerPersonName;
			}
		}

		/// <summary>
		/// Gets and sets the Status value.
		/// </summary>
		/// <value>Status value</value>
		[ReferenceTypeName( "OccurrenceIncidentStatus" )]
		virtual public int StatusID
		{
			get
			{
				return mStatusID;
			}
			set
			{
				if (value != mStatusID)
				{
					mStatusID = value;
					PropertyHasChanged("StatusID");
				}
			}
		}

		/// <summary>
		/// Gets the Status value.
		/// </summary>
		/// <value>The Status.</value>
		[SystemKeyField( "StatusID" )]
		[VisibilityAttribute(VisibilityTargets.DisplayGridList)]
		virtual public string StatusName
		{
			get
			{
				return mStatusName;
			}
		}

		/// <summary>
		/// Null means no target duration. It is passed through as null to the save procedures and
		/// read back the same way.
		/// </summary>
		protected int? mTargetDateDuration = null;
		virtual public int? TargetDateDuration
		{
			get { return mTargetDateDuration; }
			set
			{
				if (value != mTargetDateDuration)
				{
					mTargetDateDuration = value;
					PropertyHasChanged("TargetDateDuration");
				}
			}
		}
		 


		/// <summary>
		/// Gets and sets the Date Created value.
		/// </summary>
		/// <value>Date Created value</value>
		virtual public string DateCreated
		{
			get
			{
				// Applies the shared date format before reading Text, so the string follows the
				// current format setting rather than the one in place when the value was loaded.
				SmartDateFormat.ApplyFormat( ref mDateCreated );
				return mDateCreated.Text;
			}
			set
			{
				// The comparison is on formatted text, so input that parses to the same date but
				// is typed differently still counts as a change.
				if (value != mDateCreated.Text)
				{
					mDateCreated.Text = value;
					PropertyHasChanged("DateCreated");
				}
			}
		}

		/// <summary>
		/// Gets the Date Created value.
		/// </summary>
		/// <value>The Date Created.</value>
		[VisibilityAttribute(VisibilityTargets.DisplayGridList)]
		virtual public DateTime DateCreatedTime
		{
			get
			{
				// Gives the underlying date. When the date is empty, SmartDate returns its min or
				// max sentinel, depending on how it was constructed.
				return mDateCreated.Date;
			}
		}

		/// <summary>
		/// Gets and sets the Created By Person value.
		/// </summary>
		/// <value>Created By Person value</value>
		[ReferenceTypeName( "Person" )]
		virtual public int CreatedByPersonID
		{
			get
			{
				return mCreatedByPersonID;
			}
			set
			{
				if (value != mCreatedByPersonID)
				{
					mCreatedByPersonID = value;
					PropertyHasChanged("CreatedByPersonID");
				}
			}
		}

		/// <summary>
		/// Gets the Assigned Types value.
		/// </summary>
		/// <value>The Assigned Types.</value>
		[VisibilityAttribute( VisibilityTargets.DisplayGridList )]
		virtual public OccurrenceIncidentTemplateAssignedTypesCollection AssignedTypes
		{
			get
			{
				return mAssignedTypes;
			}
		}

		/// <summary>
		/// Loads the children only when the collection was cleared by ResetChildCollections. A
		/// collection that is already present, even an empty one, is kept as it is.
		/// </summary>
		virtual public void LoadAssignedTypes()
		{
			if (mAssignedTypes == null)
			{
				mAssignedTypes = OccurrenceIncidentTemplateAssignedTypesCollection.GetOccurrenceIncidentTemplateAssignedTypesCollection( this );
				// Finishes the deferred load by handing the collection its parent, so later
				// updates can reach the owning template.
				mAssignedTypes.CompleteLazyLoad( this );
			}
		}

		#endregion

		#region Collections

		#endregion

		#region Methods

		/// <summary>
		/// The order of these fields must match the column indexes used in FetchViaIndex. For
		/// example, ID is 0, the owner's full name is 5 and Version is 11.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("OccurrenceIncidentTemplate");
		}

		protected static FieldCollection GetPropertiesForType( string typeName)
		{
			FieldCollection fields = new FieldCollection();

			// Each entry is "{type}.{field}", and dotted paths such as "OwnerPersonID.FullName"
			// follow the reference to its display value. With the type
			// "OccurrenceIncidentTemplate", this produces "OccurrenceIncidentTemplate.ID".
			fields.Add( new Field(String.Format(@"{0}.ID", typeName )));
			fields.Add( new Field(String.Format(@"{0}.Name", typeName )));
			fields.Add( new Field(String.Format(@"{0}.Description", typeName )));
			fields.Add( new Field(String.Format(@"{0}.IsDefault", typeName )));
			fields.Add( new Field(String.Format(@"{0}.OwnerPersonID", typeName )));
			fields.Add( new Field(String.Format(@"{0}.OwnerPersonID.FullName", typeName )));
			fields.Add( new Field(String.Format(@"{0}.StatusID", typeName )));
			fields.Add( new Field(String.Format(@"{0}.StatusID.Name", typeName )));
			fields.Add( new Field(String.Format(@"{0}.TargetDateDuration", typeName )));
			fields.Add( new Field(String.Format(@"{0}.DateCreated", typeName )));
			fields.Add( new Field(String.Format(@"{0}.CreatedByPersonID", typeName )));
			fields.Add( new Field(String.Format(@"{0}.Version", typeName )));

			return fields;
		}

		/// <summary>
		/// Loads a <see cref="OccurrenceIncidentTemplate"/> object from database.
		/// </summary>
		/// <param name="reader">Open SafeDataReader positioned on the row to load.</param>
		protected override void Fetch( SafeDataReader reader, bool textBased )
		{
			// Value properties
			if ( textBased )
				FetchViaColumnNames( reader );
			else
				FetchViaIndex( reader );

			// The base fetch runs after the local fields are set, so anything it does sees this
			// row's ID and values already in place.
			base.Fetch( reader, textBased );
		}

		protected virtual void FetchViaColumnNames( SafeDataReader reader )
		{
			SetID( reader.GetInt32("ID") );
			mName = reader.GetString("Name");
			mDescription = reader.GetString("Description");
			mIsDefault = reader.GetBoolean("IsDefault");
			mOwnerPersonID = reader.GetInt32("OwnerPersonID");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mStatusID = reader.GetInt32("StatusID");
			mStatusName = reader.GetString("StatusName");
			// The duration column may hold no value. It is read as an object and cast to a
			// nullable int, so a missing value stays null instead of becoming zero.
			mTargetDateDuration = (int?)reader.GetValue("TargetDateDuration");
			// Reuses the current field's empty-is-min setting, so an empty database date keeps the
			// same sentinel direction as a newly constructed object.
			mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");

			// Copies the 8-byte row version used for concurrency checks on later updates.
			reader.GetBytes("Version", 0, VersionString, 0, 8 );
		}

		protected virtual void FetchViaIndex( SafeDataReader reader )
		{
			SetID( reader.GetInt32(0) );
			mName = reader.GetString(1);
			mDescription = reader.GetString(2);
			mIsDefault = reader.GetBoolean(3);
			mOwnerPersonID = reader.GetInt32(4);
			mOwnerPersonName = reader.GetString(5);
			mStatusID = reader.GetInt32(6);
			mStatusName = reader.GetString(7);
			// Index 8 must stay the TargetDateDuration column listed in GetPropertiesForType.
			// Reordering that list breaks every read made by position.
			mTargetDateDuration = (int?)reader.GetValue(8);
			mDateCreated = reader.GetSmartDate(9, mDateCreated.EmptyIsMin);
			mCreatedByPersonID = reader.GetInt32(10);

			// Column 11 is Version. Exactly 8 bytes are copied into VersionString.
			reader.GetBytes( 11, 0, VersionString, 0, 8 );
		}

		/// <summary>
		/// Retrieves the values for the child collection objects from the reader.
		/// </summary>
		/// <param name="reader">Open SafeDataReader holding the child result sets.</param>
		protected override void FetchChildCollectionsFromReader( SafeDataReader reader )
		{
			// The template row is the first result set and the assigned types follow in the next
			// one, so the reader must be moved forward before the collection is built.
			reader.NextResult();
			mAssignedTypes = OccurrenceIncidentTemplateAssignedTypesCollection.GetOccurrenceIncidentTemplateAssignedTypesCollection( reader );

		}

		/// <summary>
		/// Clears the child collection objects.
		/// </summary>
		protected override void ResetChildCollections()
		{
			// Null marks the children as not loaded. LoadAssignedTypes and
			// DoUpdateChildCollections both check for it.
			mAssignedTypes = null;
		}

		/// <summary>
		/// Re fetches this object, i.e. loads a fresh copy of the values into this object.
		/// if new data was saved to database by other instance of this class this values are copied 
		/// into current object, except this can be used only on an object that has not been modified.
		/// </summary>
		protected override void ReFetch()
		{
			Fetch( ID );
		}

		protected void UpdateHasArchivedOwners()
		{
			// This runs five database queries in turn and stops at the first one that finds a
			// match. Calling it on every access would repeat those round trips.
			mHasArchivedOwners = CheckHasArchivedOwners();
		}

		private bool CheckHasArchivedOwners()
		{
			bool hasArchivedOwners = false;

			// The checks are ordered as template owner, stage owners, action owners, risk
			// assessment owners and then stage team members. Evaluation stops at the first true
			// result.
			hasArchivedOwners = CheckTemplateHasArchivedOwners();

			if (hasArchivedOwners == false)
				hasArchivedOwners = CheckTemplateStageHasArchivedOwners();

			if (hasArchivedOwners == false)
				hasArchivedOwners = CheckTemplateActionHasArchivedOwners();

			if (hasArchivedOwners == false)
				hasArchivedOwners = CheckTemplateRiskAssessmentHasArchivedOwners();

			if (hasArchivedOwners == false)
				hasArchivedOwners = CheckTemplateStageHasArchivedTeamMembers();

			return hasArchivedOwners;
		}

		private bool CheckTemplateHasArchivedOwners()
		{
			bool hasArchivedOwners = false;

			// RequiresNew runs each count outside any surrounding transaction. A read-only check
			// therefore does not enlist in, or get rolled back with, a save in progress.
			using (new TransactionScope(TransactionScopeOption.RequiresNew))
			{
				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(@"CountOccurrenceIncidentTemplateArchivedOwners", ConnectionFactory.GetParameter(@"TemplateID", ID, -1, @"Sql"), ConnectionID)))
				{
					// No row, or a count of zero, means nothing is archived. Any positive count
					// sets the flag.
					if (reader.Read() && reader.GetInt32("IsArchivedCount") > 0)
						hasArchivedOwners = true;
				}
			}

			return hasArchivedOwners;
		}

		private bool CheckTemplateStageHasArchivedOwners()
		{
			bool hasArchivedOwners = false;

			using (new TransactionScope(TransactionScopeOption.RequiresNew))
			{
				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(@"CountOccurrenceIncidentTemplateStageArchivedOwners", ConnectionFactory.GetParameter(@"TemplateID", ID, -1, @"Sql"), ConnectionID)))
				{
					if (reader.Read() && reader.GetInt32("IsArchivedCount") > 0)
						hasArchivedOwners = true;
				}
			}

			return hasArchivedOwners;
		}

		private bool CheckTemplateActionHasArchivedOwners()
		{
			bool hasArchivedOwners = false;

			using (new TransactionScope(TransactionScopeOption.RequiresNew))
			{
				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(@"CountOccurrenceIncidentTemplateActionArchivedOwners", ConnectionFactory.GetParameter(@"TemplateID", ID, -1, @"Sql"), ConnectionID)))
				{
					if (reader.Read() && reader.GetInt32("IsArchivedCount") > 0)
						hasArchivedOwners = true;
				}
			}

			return hasArchivedOwners;
		}

		private bool CheckTemplateRiskAssessmentHasArchivedOwners()
		{
			bool hasArchivedOwners = false;

			using (new TransactionScope(TransactionScopeOption.RequiresNew))
			{
				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(@"CountOccurrenceIncidentTemplateRiskAssessmentArchivedOwners", ConnectionFactory.GetParameter(@"TemplateID", ID, -1, @"Sql"), ConnectionID)))
				{
					if (reader.Read() && reader.GetInt32("IsArchivedCount") > 0)
						hasArchivedOwners = true;
				}
			}

			return hasArchivedOwners;
		}

		private bool CheckTemplateStageHasArchivedTeamMembers()
		{
			bool hasArchivedTeamMembers = false;

			using (new TransactionScope(TransactionScopeOption.RequiresNew))
			{
				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(@"CountOccurrenceIncidentTemplateStageArchivedTeamMembers", ConnectionFactory.GetParameter(@"TemplateID", ID, -1, @"Sql"), ConnectionID)))
				{
					if (reader.Read() && reader.GetInt32("IsArchivedCount") > 0)
						hasArchivedTeamMembers = true;
				}
			}

			return hasArchivedTeamMembers;
		}

		/// <summary>
		/// Updates the child collections that belong to this object.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// When the children were never loaded (the field is null), nothing is sent for them.
			// Existing rows are left untouched rather than deleted.
			if (mAssignedTypes != null)
				mAssignedTypes.Update( this, args );

		}

		/// <summary>
		/// Returns collection of parameters that are used to call add, update and delete stored procedures.
		/// </summary>
		/// <param name="updateType">Discribes if stored procedure for inserting, updating delleting is being prepared.
		/// This function is called only when stored procedure is executed.</param>
		protected override Collection<IDataParameter> GetParametersCollection( BusinessBaseUpdateType updateType )
		{
			// For None, the base parameters are used and none of the template's own values are
			// added.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection( updateType );

			Collection<IDataParameter> parameterList = new Collection<IDataParameter>();

			// ID is sent only on update, because an insert gets its key from the database.
			if (updateType == BusinessBaseUpdateType.Modify)
				parameterList.Add( ConnectionFactory.GetParameter( @"ID", ID, -1, @"Sql" ) );
			parameterList.Add( ConnectionFactory.GetParameter( @"Name", mName, string.Empty, @"Sql" ) );
			parameterList.Add( ConnectionFactory.GetParameter( @"Description", mDescription, string.Empty, @"Sql" ) );
			// The sentinel arguments (-1, an empty string or null) are handed to ConnectionFactory
			// together with each value.
			parameterList.Add( ConnectionFactory.GetParameter( @"IsDefault", mIsDefault, null, @"Sql" ) );
			parameterList.Add( ConnectionFactory.GetParameter( @"OwnerPersonID", mOwnerPersonID, -1, @"Sql" ) );
			parameterList.Add( ConnectionFactory.GetParameter( @"StatusID", mStatusID, -1, @"Sql" ) );

			parameterList.Add( ConnectionFactory.GetParameter( @"TargetDateDuration", mTargetDateDuration, null, @"Sql" ) );

			// The creation date and creator are sent only on insert, so an update cannot change
			// who created the template or when.
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				parameterList.Add( ConnectionFactory.GetParameter( @"DateCreated", mDateCreated.DBValue, null, @"Sql" ) );
				parameterList.Add( ConnectionFactory.GetParameter( @"CreatedByPersonID", mCreatedByPersonID, -1, @"Sql" ) );
			}
			return parameterList;
		}

		/// <summary>
		/// Copies the data from another instance of this class. 
		/// method is called by <see cref="ReFetch"/>.
		/// </summary>
		/// <param name="refreshed">Instance of this class that holds you new data.</param>
		protected override void CopyValuesFrom( T refreshed )
		{
			// A null refreshed copy leaves every field unchanged.
			if (refreshed != null)
			{
				mName = refreshed.Name;
				mDescription = refreshed.Description;
				mIsDefault = refreshed.IsDefault;
				mOwnerPersonID = refreshed.OwnerPersonID;
				mOwnerPersonName = refreshed.OwnerPersonName;
				mStatusID = refreshed.StatusID;
				mStatusName = refreshed.StatusName; 
				mTargetDateDuration = refreshed.TargetDateDuration;
				// The date is copied through its formatted text, so only what the current format
				// shows survives the copy.
				mDateCreated.Text = refreshed.DateCreated;
				mCreatedByPersonID = refreshed.CreatedByPersonID;
				mHasArchivedOwners = refreshed.HasArchivedOwners;
			}
		}

		/// <summary>
		/// Here you can specify the business rules.
		/// </summary>
		protected override void AddClientSideRules()
		{
			// Name is limited to 200 characters and Description to 2000. Name is also required, so
			// an empty string fails validation.
			ValidationRules.AddRule( CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs( @"Name", @"", 200 ) );
			ValidationRules.AddRule( CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs( @"Description", @"", 2000 ) );
			ValidationRules.AddRule( CommonRules.StringRequired, new RuleArgs( @"Name", @"" ) );
		}

		#endregion

	}
}
