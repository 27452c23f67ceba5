#region Using Directives

using System;
using System.Collections;
using System.Data;
using System.Linq;
using CSLA;
using CSLA.Data;
using Observer;
using OblaVo.Utilities;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using GotDotNet.ApplicationBlocks.Data;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	#region IncidentTemplate

	/// <summary>
	/// IncidentTemplate is an editable class representing an incident template. The template contains
	/// most of the fields required for an incident and has a collection of stages that make up the workflow.
	/// </summary>
	[Serializable()]
	public class IncidentTemplate : BacchusAuditableBase, IReferenceItem
	{
		#region Constants

		private const Int32 NameLength = 200;
		private const Int32 DescriptionLength = 2000;

		#endregion

		#region Business Methods

		/// <summary>
		/// Constructor
		/// </summary>
		private IncidentTemplate(int ID)
			: this()
		{
			// The ID comes from Session2.NewID for new templates; this constructor is reached only
			// from NewIncidentTemplate().
			this.SetID(ID);
		}

		private string mName = string.Empty;
		private string mDescription = string.Empty;
		private int mCreatedByPersonID = -1;
		private int mOwnerPersonID = -1;
		private string mOwnerPersonName = string.Empty;
		private int mStatusID = -1;
		private string mStatusName = string.Empty;
		[NonSerialized()]
		[NotUndoable()]
		private IncidentStageTypeLookupList mStageTypes = null;
		[AutoObserve(), AutoDispose()]
		private IncidentTemplateStageCollection mStages = null;
		[AutoObserve(), AutoDispose()]
		private IncidentTemplateAssignedSourcesCollection mIncidentTemplateAssignedSourcesCollection =
			IncidentTemplateAssignedSourcesCollection.NewIncidentTemplateAssignedSourcesCollection();
		private int mTargetDuration = 0;
		private bool mIsDefaultTemplate = false;
		private bool mOwnerIsArchived = false;
		private IncidentWizardTemplateModule mTemplateModule;

		/// <summary>
		/// Default Constructor
		/// </summary>
		private IncidentTemplate()
		{
			// Both constructors run this, so Stages is never null before a fetch replaces it.
			mStages = new IncidentTemplateStageCollection();
			RegisterToObjects();
		}

		/// <summary>
		/// Faux Copy constructor that copies almost everything apart from the name and description
		/// (blank) from the existing old template supplied to it.
		/// </summary>
		private IncidentTemplate(IncidentTemplate template)
			: this()
		{
			// Call the copy method
			CopyFromExistingTemplate(template);
		}

		/// <summary>
		/// A straight-up copy method that copies directly from an old existing template
		/// to the new one without too much thought for other stuff.
		/// </summary>
		private void CopyFromExistingTemplate(IncidentTemplate existingTemplate)
		{
			// Set the property values for the variables in this template from the
			// old one.  A performance gain, I think, rather than using the public properties.
			mTargetDuration = existingTemplate.TargetDuration;
			mOwnerPersonID = existingTemplate.mOwnerPersonID;
			mOwnerPersonName = existingTemplate.mOwnerPersonName;
			mStatusID = existingTemplate.StatusID;
			mStatusName = existingTemplate.StatusName;
			mTemplateModule = existingTemplate.TemplateModule;

			foreach (IncidentTemplateAssignedSource source in existingTemplate.IncidentTemplateAssignedSourcesCollection)
			{
				// Assigned sources go to the new template too; on save, each one is checked again
				// in the database for an existing assignment.
				mIncidentTemplateAssignedSourcesCollection.AddNewIncidentTemplateAssignedSource(source);
			}

			// Quick little loop to add the stage information for iteration of the old template.
			foreach (IncidentTemplateStage stage in existingTemplate.Stages)
			{
				mStages.AddNewIncidentTemplateStageBasedOn(stage);
			}
		}

		/// <summary>
		/// Get/Set the name for the template
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				if (value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name", mName);
				}
			}
		}

		/// <summary>
		/// Get/Set the description including any lengthy details about the template
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public string Description
		{
			get
			{
				return mDescription;
			}
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					MarkDirtyNotify("Description", mDescription);
				}
			}
		}

		/// <summary>
		/// Get the ID of the person that created this template (importend for CSLA internals)
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
		}

		/// <summary>
		/// Get/Set the default owner for an incident using this template
		/// </summary>
		public int OwnerPersonID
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
					MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
				}
			}
		}

		/// <summary>
		/// Get/Set the name of the person marked as the default owner
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		[SystemKeyFieldAttribute("OwnerPersonID")]
		public string OwnerPersonName
		{
			get
			{
				return mOwnerPersonName;
			}
			set
			{
				mOwnerPersonName = value;
			}
		}

		/// <summary>
		/// A collection of all the stages that make up the templates workflow structure
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public IncidentTemplateStageCollection Stages
		{
			get
			{
				return mStages;
			}
		}

		/// <summary>
		/// Get/Set the default starting status for the incidents using this template
		/// </summary>
		public int StatusID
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
					MarkDirtyNotify("StatusID", mStatusID);
				}
			}
		}

		/// <summary>
		/// Get/Set the default starting status name
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		[SystemKeyFieldAttribute("StatusID")]
		public string StatusName
		{
			get
			{
				return mStatusName;
			}
			set
			{
				mStatusName = value;
			}
		}

		/// <summary>
		/// Get/Set the total target duration in days to close all the incidents
		/// that use this template
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public int TargetDuration
		{
			get
			{
				return mTargetDuration;
			}
			set
			{
				if (value != mTargetDuration)
				{
					mTargetDuration = value;
					MarkDirtyNotify("TargetDuration", mTargetDuration);
				}
			}
		}

		/// <summary>
		/// Get/Set the wizard mode that this template applies to.
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public IncidentWizardTemplateModule TemplateModule
		{
			get { return mTemplateModule; }
			set
			{
				if (value != mTemplateModule)
				{
					mTemplateModule = value;
					MarkDirtyNotify("TemplateModule", mTemplateModule);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Administration)]
		public bool IsDefaultTemplate
		{
			get
			{
				return mIsDefaultTemplate;
			}
			set
			{
				if (value != mIsDefaultTemplate)
				{
					mIsDefaultTemplate = value;
					MarkDirtyNotify("IsDefaultTemplate", mIsDefaultTemplate);
				}
			}
		}

		/// <summary>
		/// Get the collection containing the sources this template has been assigned to.
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public IncidentTemplateAssignedSourcesCollection IncidentTemplateAssignedSourcesCollection
		{
			get
			{
				if (mIncidentTemplateAssignedSourcesCollection == null)
				{
					// This only runs if the field has been set to null, because the initializer
					// and Fetch always set it. The loaded collection is then brought to the
					// current EditLevel so undo stays consistent.
					mIncidentTemplateAssignedSourcesCollection = IncidentTemplateAssignedSourcesCollection.GetIncidentTemplateAssignedSourcesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mIncidentTemplateAssignedSourcesCollection, EditLevel);
				}

				return mIncidentTemplateAssignedSourcesCollection;
			}
		}

		public bool HasArchivedUsers
		{
			get
			{
				// Combines the owner archive flag read from OwnerIsDeleted with stage and action
				// owners; it feeds the warning in CheckMyWarnings.
				return this.mOwnerIsArchived || mStages.HasArchivedStageOrActionOwners();
			}
		}

		/// <summary>
		/// Copies the values from this template into an incident ensuring that where there outstanding 
		/// values on the incident, those are not overwritten.
		/// </summary>
		/// <param name="incident">The incident object to write values to</param>
		/// <param name="append">Indicates whether to merge this collection with an existing one</param>
		public void ApplyValuesTo(Incident incident, bool append)
		{
			if (incident == null)
			{
				return;
			}

			// Apply the top level stuff
			if ((!incident.ApplyTemplateOnSave && incident.OwnerPersonID == -1) ||
				(incident.ApplyTemplateOnSave && (incident.TemplateOverwriteField & AlwaysOverwriteTemplateField.Owner) == AlwaysOverwriteTemplateField.Owner))
			{
				// Copy the default owner across
				incident.OwnerPersonID = mOwnerPersonID;
				incident.OwnerPersonName = mOwnerPersonName;
			}

			// Status is only ever filled when unset; no overwrite flag applies to it.
			if (incident.StatusID == -1)
			{
				incident.StatusID = mStatusID;
				incident.StatusName = mStatusName;
			}

			// An empty RaisedDate falls back to today; a non-empty one goes through
			// DateTime.Parse, so text it cannot read throws here after owner and status may
			// already have been changed.
			DateTime raisedDate = incident.RaisedDate.Length == 0 ? DateTime.Today :
				DateTime.Parse(incident.RaisedDate);

			// Use the raised date and target duration defined on the template to set the target date on the 
			// incident.
			if (mTargetDuration > -1)
			{
				// Same rule as the owner: fill an empty target date, or overwrite it only when the
				// TargetDate flag asks for it under ApplyTemplateOnSave.
				if ((!incident.ApplyTemplateOnSave && incident.TargetDate.Length == 0) ||
					(incident.ApplyTemplateOnSave && (incident.TemplateOverwriteField & AlwaysOverwriteTemplateField.TargetDate) == AlwaysOverwriteTemplateField.TargetDate))
				{
					incident.TargetDate = raisedDate.AddDays(mTargetDuration).ToShortDateString();
				}
			}

			// Now apply the incident stages contained in this template to the incident stages collection
			// in the incident that has been put forward
			int lastWorkflowValue = 0;

			// Replacing clears existing stages. Appending keeps them and takes the WorkflowOrder
			// of the last stage in list order, which is not necessarily the highest one.
			if (append == false)
			{
				incident.IncidentStagesCollection.Clear();
			}
			else
			{
				if (incident.IncidentStagesCollection.Count > 0)
				{
					lastWorkflowValue = incident.IncidentStagesCollection.Cast<IncidentStage>().Last().WorkflowOrder;
				}
			}

			// Stages are sorted by workflow only for the loop below and the sort is removed
			// afterwards, so the template collection keeps its own order. An exception inside the
			// loop leaves the sort in place.
			Stages.ApplyWorkflowSort();

			foreach (IncidentTemplateStage tempStage in Stages)
			{
				IncidentStage stage = incident.IncidentStagesCollection.AddNewIncidentStage(
					tempStage.StageTypeID, tempStage.StageTypeName);
				stage.OwnerPersonID = tempStage.OwnerPersonID;
				stage.Summary = tempStage.Details;

				// Stage and action target dates count from the incident raised date, not from each
				// other; -1 leaves them unset.
				if (tempStage.TargetDuration > -1)
				{
					stage.TargetDate = raisedDate.AddDays(tempStage.TargetDuration).ToShortDateString();
				}

				// When appending, template orders are shifted past the existing stages, for
				// example a last order of 3 and template orders 1 and 2 give 4 and 5.
				stage.WorkflowOrder = append ? lastWorkflowValue + tempStage.WorkflowOrder : tempStage.WorkflowOrder;
				stage.SortOrder = tempStage.SortOrder;
				stage.ShowActionsWhenEmpty = tempStage.ShowActionsWhenEmpty;
				
				foreach (IncidentTemplateStageAction tempAction in tempStage.Actions)
				{
					IncidentStageAction action = stage.IncidentStageActionsCollection.AddNewIncidentStageAction();

					action.OwnerPersonID = tempAction.OwnerPersonID;
					action.Details = tempAction.Details;

					if (tempAction.TargetDuration > -1)
					{
						action.TargetDate = raisedDate.AddDays(tempAction.TargetDuration).ToShortDateString();
					}
				}
			}

			Stages.RemoveWorkflowSort();
		}

		#endregion

		#region Factory Methods

		public static IncidentTemplate NewIncidentTemplate()
		{
			return new IncidentTemplate(Session2.NewID);
		}

		public static IncidentTemplate NewIncidentTemplate(IncidentTemplate template)
		{
			return new IncidentTemplate(template);
		}

		public static IncidentTemplate GetIncidentTemplate(int id)
		{
			return (IncidentTemplate)Session2.Instance().GetObject(
				new BacchusBusinessBase2.DefaultCriteria(id, typeof(IncidentTemplate)));
		}

		internal static IncidentTemplate GetIncidentTemplate(SafeDataReader reader, IncidentStageTypeLookupList stageTypes)
		{
			IncidentTemplate incidentTemplate = new IncidentTemplate();
			incidentTemplate.mStageTypes = stageTypes;
			incidentTemplate.Fetch(reader, false);
			return incidentTemplate;
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Get the object's fields.
		/// </summary>
		/// <param name="fetchID">
		/// The fetch ID.
		/// </param>
		protected override void Fetch(int fetchID)
		{
			mOID = fetchID;

			using (IDbConnection myConnection = this.CreateConnection())
			{
				myConnection.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					// A negative fetchID loads the default template instead of one by key. If no
					// row is found, the ID becomes -1.
					using (SafeDataReader infoReader = fetchID < 0 ?
						new SafeDataReader(helper.ExecuteReader(myConnection, "SelectDefaultIncidentTemplate")) :
						new SafeDataReader(helper.ExecuteReader(myConnection, "SelectIncidentTemplateByPK", fetchID)))
					{
						try 
						{
							if(infoReader.Read())
							{
								Fetch(infoReader, true);
							}
							else 
							{
								SetID(-1);
							}
							return;
						}
						finally
						{
							infoReader.Close();
						}
					}
				}
				finally
				{
					myConnection.Close();
				}
			}
		}

		/// <summary>
		/// Load IncidentTemplate data from a SafeDataReader to this instance
		/// </summary>
		/// <param name="reader">Safe Data Reader containing IncidentTemplate data to be loaded to this instance</param>
		/// <param name="textBased">Indicates whether the reader is based on text fields or not</param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				mDescription = reader.GetString("Description");
				mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				mOwnerPersonID = reader.GetInt32("OwnerPersonID");
				mOwnerPersonName = reader.GetString("OwnerPersonName");
				mStatusID = reader.GetInt32("StatusID");
				mStatusName = reader.GetString("StatusName");
				mTargetDuration = reader.GetInt32("TargetDuration");
				mTemplateModule = (IncidentWizardTemplateModule)reader.GetInt32("TemplateModule");
				mIsDefaultTemplate = reader.GetBoolean("IsDefaultTemplate");
				// Copies the 8-byte row version used for concurrency checks on update.
				reader.GetBytes("Version", 0, VersionString, 0, 8);
				mOwnerIsArchived = reader.GetBoolean("OwnerIsDeleted");
			}
			else
			{
				SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				mDescription = reader.GetString(2);
				mCreatedByPersonID = reader.GetInt32(3);
				mOwnerPersonID = reader.GetInt32(4);
				mOwnerPersonName = reader.GetString(5);
				mStatusID = reader.GetInt32(6);
				mStatusName = reader.GetString(7);
				mTargetDuration = reader.GetInt32(8);
				mTemplateModule = (IncidentWizardTemplateModule)reader.GetInt32(9);
				mIsDefaultTemplate = reader.GetBoolean(10);
				// Ordinal reads skip column 11, so the positional result set must keep that column
				// order.
				reader.GetBytes(12, 0, VersionString, 0, 8);
				mOwnerIsArchived = reader.GetBoolean(13);
			}

			// Children are loaded before RegisterToObjects so that observation attaches to the
			// fetched collections rather than the empty ones made by the constructor.
			mIncidentTemplateAssignedSourcesCollection = IncidentTemplateAssignedSourcesCollection.GetIncidentTemplateAssignedSourcesCollection(this);
			mStages = IncidentTemplateStageCollection.GetIncidentTemplateStageCollection(this);

			RegisterToObjects();

			AfterFetch();

			CheckAllWarnings();
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			if (IsDeleted)
			{
				AdoHelper helper = AdoHelper.CreateHelper(Provider);
				// Source assignments are removed before the base delete runs, in the same
				// transaction.
				helper.ExecuteNonQuery(args.Transaction, "UnassignTemplateFromSourceByTemplateID", this.ID);
			}

			base.DoBeforeUpdate(args);
		}

		private int GetCurrentDefault(AdoHelper helper, IDbTransaction trans)
		{
			object val = helper.ExecuteScalar(trans, "SelectDefaultTemplatePK");

			if (val != null)
			{
				// The direct cast needs the procedure to return an int; a DBNull value would throw
				// here.
				return (int)val;
			}

			return -1;
		}

		private void CheckDefault(AdoHelper helper, IDbTransaction trans)
		{
			int defaultID = GetCurrentDefault(helper, trans);

			// When another template is the default, its flag is cleared and it is added to
			// UpdatedList so cached copies get refreshed. This keeps a single default template.
			if (defaultID != -1 && defaultID != ID)
			{
				helper.ExecuteNonQuery(trans, "RemoveDefaultFromIncidentTemplate", defaultID);

				UpdatedObject updatedItem = new UpdatedObject();
				updatedItem.ID = defaultID;
				updatedItem.Type = typeof(IncidentTemplate);
				UpdatedList.Add(updatedItem);
			}
		}

		/// <summary>
		/// Insert an instance of this class.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The old default is cleared in the same transaction before this row is written.
			if (mIsDefaultTemplate)
			{
				CheckDefault(helper, args.Transaction);
			}

			base.DoInsertUpdate(helper, args);

			args.AddEvent("IncidentTemplate", "Added");
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			if (mIsDefaultTemplate)
			{
				CheckDefault(helper, args.Transaction);
			}

			base.DoModifyUpdate(helper, args);
		}

		/// <summary>
		/// Update all child collections within this instance.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Update all the sources that it is assigned to
			if (mIncidentTemplateAssignedSourcesCollection != null)
			{
				mIncidentTemplateAssignedSourcesCollection.Update(this, args);
			}

			// Update all of the stages in the template structure
			if (mStages != null)
			{
				mStages.Update(this, args);
			}
		}

		#endregion

		#region Server Side Methods

		/// <summary>
		/// StatusID, StatusName and the child collections are not copied here.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			IncidentTemplate existingTemplate = dbObj as IncidentTemplate;

			if (existingTemplate != null)
			{
				mOwnerPersonID = existingTemplate.OwnerPersonID;
				mOwnerPersonName = existingTemplate.OwnerPersonName;
				mTargetDuration = existingTemplate.TargetDuration;
				mName = existingTemplate.Name;
				mDescription = existingTemplate.Description;
				mIsDefaultTemplate = existingTemplate.mIsDefaultTemplate;
				mTemplateModule = existingTemplate.TemplateModule;
			}
		}

		protected override void CheckDelayedRules()
		{
			// The name must be unique across templates, excluding this one by ID. This needs a
			// database query, so it is a delayed rule.
			RecordsCount records = RecordsCount.GetRecordsCount(
				ConditionUtils.GetUniqueNameCondition("IncidentTemplate", mName, ID), typeof(IncidentTemplate).Name);

			BrokenRules.Assert("NameNotUnique", "The Name specified is not unique", "Name",
				(records.Count > 0));

			base.CheckDelayedRules();
		}

		protected override void CheckSimpleRules()
		{
			// Length rules use the trimmed text, matching the trimmed values sent to the database.
			BrokenRules.Assert("NoNameSpecified", "You must specify a Name for the <" + this.GetType().Name + ">",
				"Name", mName.Trim().Length == 0);

			BrokenRules.Assert("NameLengthExceeded", string.Format(
				"The Name has exceeded the maximum length of {0}", NameLength), "Name",
				(mName.Trim().Length > NameLength));

			BrokenRules.Assert("DescriptionLengthExceeded", string.Format(
				"The description has exceeded the maximum length of {0}", DescriptionLength),
				"Description", (mDescription.Trim().Length > DescriptionLength));

			base.CheckSimpleRules();
		}

		protected override void AssignServerDefaults()
		{
			// The creator is set only once, from the current BacchusIdentity; if another principal
			// type is present it stays -1.
			if (mCreatedByPersonID == -1)
			{
				BacchusIdentity identity = System.Threading.Thread.CurrentPrincipal.Identity as BacchusIdentity;

				if (identity != null)
				{
					mCreatedByPersonID = identity.UserID;
				}
			}

			base.AssignServerDefaults();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			ArrayList list = new ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// Only updates send @ID, and only inserts send @CreatedByPersonID, so the creator
				// cannot be changed afterwards.
				list.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
			}

			list.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty));
			list.Add(ConnectionFactory.GetParameter("@Description", mDescription.Trim(), string.Empty));
			list.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1));
			list.Add(ConnectionFactory.GetParameter("@StatusID", mStatusID, -1));
			list.Add(ConnectionFactory.GetParameter("@TargetDuration", mTargetDuration, -1));
			list.Add(ConnectionFactory.GetParameter("@TemplateModule", (int)mTemplateModule, -1));

			if (updateType == BusinessBaseUpdateType.Insert)
			{
				list.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1));
			}

			list.Add(ConnectionFactory.GetParameter("@IsDefaultTemplate", mIsDefaultTemplate, null));
			
			return (IDataParameter[])list.ToArray(typeof(IDataParameter));
		}

		protected override void ReFetch()
		{
			Fetch(ID);
		}
		#endregion

		#region IBacchusBusinessObject Members

		public override string FriendlyName
		{
			get { return Name; }
		}

		protected override void OnNotification(EventBase evt)
		{
			// A notification that is not a SimpleEvent gives null and throws here.
			SimpleEvent simpleEvent = evt as SimpleEvent;
			if (simpleEvent.Name == "IsDirty")
			{
				MarkDirty();
			}
		}

		#endregion

		#region IReferenceItem Members

		public bool HasChildren
		{
			get { return false; }
		}

		public bool IsHierarchical
		{
			get { return false; }
		}

		public string FullName
		{
			get { return Name; }
		}

		public void ApplyValues(IReferenceItem fromItem)
		{
			if (fromItem == null)
			{
				throw new ArgumentNullException("fromItem");
			}

			// Only the name is taken, written straight to the field, so the object is not marked
			// dirty through the Name setter.
			this.mName = fromItem.Name;
			NotifyEvent("EndUpdate", this);
		}

		#endregion

		#region SecuredBase

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.IncidentTemplate; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Incidents; }
		}

		#endregion

		protected override void CheckMyWarnings()
		{
			Warnings.Assert("IncidentTemplateHasArchivedOwner", IncidentStrings.GetResourceString("IncidentTemplateHasArchivedOwner"),
				"HasArchivedUsers", this.HasArchivedUsers);
		}
	}

	#endregion
}
