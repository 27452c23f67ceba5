/*
 * Generic base for module settings that holds a matrix ID, an archived flag and a banding
 * assignment collection. The collection starts empty and is reloaded only after ResetCollections
 * has nulled it. The constructor gives each new instance a fresh ID and marks it as a child. Fetch
 * reads columns by name, including the parent published module ID. GetParametersCollection picks
 * its parameters by update type, and the child collection is saved through
 * DoUpdateChildCollections when it is loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// This is the generated base class for <see cref="OccurrenceIncidentWizardModuleSettings"/> business object.
	/// </summary>
	[Serializable()]
	public abstract class OccurrenceIncidentWizardModuleSettingsBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentWizardModuleSettingsBase<T>
	{
		#region Business Methods

		#region Class Properties

		private int mRiskAssessmentMatrixID;
		private bool mIsArchived;
		/// <summary>
		/// This starts as an empty collection, so a new object can take assignments at once. It
		/// also means LoadBandingAssignmentCollection does nothing until ResetCollections sets the
		/// field to null.
		/// </summary>
		protected OccurrenceIncidentWizardTemplateAssignmentCollection mBandingAssignments = OccurrenceIncidentWizardTemplateAssignmentCollection.NewAssignmentCollection();
		
		public int RiskAssessmentMatrixID
		{
			get
			{
				return mRiskAssessmentMatrixID;
			}
			set
			{
				// Assigning the current value returns early, so no change notification is raised.
				if (mRiskAssessmentMatrixID == value)
				{
					return;
				}
				
				mRiskAssessmentMatrixID = value;
				PropertyHasChanged("RiskAssessmentMatrixID");
			}
		}

		public bool IsArchived
		{
			get
			{
				return mIsArchived;
			}
			set
			{
				// Assigning the current value returns early, so no change notification is raised.
				if (mIsArchived == value)
				{
					return;
				}
				
				mIsArchived = value;
				PropertyHasChanged("IsArchived");
			}
		}


		#region OccurrenceIncidentWizardTemplateAssignmentCollection

		[Visibility(VisibilityTargets.ReadWriteableMetaDataForBusinessMethodsOnly)]		
		public virtual OccurrenceIncidentWizardTemplateAssignmentCollection BandingAssignments
		{
			get
			{
				return mBandingAssignments;
			}
		}
		
		/// <summary>
		/// The collection loads only when the field is null. It is fetched by this object's ID
		/// through the session, and CompleteLazyLoad then attaches it to this object.
		/// </summary>
		public virtual void LoadBandingAssignmentCollection()
		{
			if (mBandingAssignments != null)
			{
				return;
			}
			mBandingAssignments = OccurrenceIncidentWizardTemplateAssignmentCollection.GetAssignmentCollection(this);
			mBandingAssignments.CompleteLazyLoad(this);
		}
		
		#endregion
		#endregion

		#region Constructor

		/// <summary>
		/// The new ID is set before MarkAsChild, so even an unsaved child can be matched by ID, as
		/// the GetServerObject searches do.
		/// </summary>
		protected OccurrenceIncidentWizardModuleSettingsBase()
		{
			SetID(NewID);
			MarkAsChild();
		}

		#endregion

		#region LazyLoad
		public void ResetCollections()
		{
			ResetChildCollections();
		}

		protected override void ResetChildCollections()
		{
			mBandingAssignments = null;
		}

		/// <summary>
		/// When the collection is null it has not been loaded since the last reset, and saving it
		/// is skipped.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mBandingAssignments != null)
			{
				mBandingAssignments.Update(this, args);
			}
		}
		#endregion

		#region Fetch

		/// <summary>
		/// Columns are read by name whatever textBased holds; the flag is only passed on to the
		/// base. The parent ID comes from PublishedModuleID.
		/// </summary>
		protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("PublishedModuleID"));
			
			mRiskAssessmentMatrixID = reader.GetInt32("RiskAssessmentMatrixID");
			mIsArchived = reader.GetBoolean("IsArchived");
			
			base.Fetch(reader, textBased);
		}

		/// <summary>
		/// mCanView is set before base.AfterFetch runs, so the base sees the object as viewable.
		/// </summary>
		protected override void AfterFetch()
		{
			mCanView = true;

			base.AfterFetch();
		}
		#endregion

		#region Update

		/// <summary>
		/// Delete uses the base parameters. Insert sends PublishedModuleID and
		/// RiskAssessmentMatrixID. Modify adds ID first and IsArchived last, giving ID,
		/// PublishedModuleID, RiskAssessmentMatrixID and IsArchived.
		/// </summary>
		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			Collection<IDataParameter> dataParameters = new Collection<IDataParameter>();

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				dataParameters.Add(ConnectionFactory.GetParameter("ID", this.ID));
			}

			dataParameters.Add(ConnectionFactory.GetParameter("PublishedModuleID", this.ParentID));
			dataParameters.Add(ConnectionFactory.GetParameter("RiskAssessmentMatrixID", mRiskAssessmentMatrixID));
			if (updateType != BusinessBaseUpdateType.Insert)
			{
				dataParameters.Add(ConnectionFactory.GetParameter("IsArchived", mIsArchived, false));
			}

			return dataParameters;
		}

		protected override void ReFetch() { }

		/// <summary>
		/// A null source is ignored. Only the matrix ID and the archived flag are copied; the ID,
		/// the parent and the collection stay as they are. The fields are set directly, so no
		/// change notification is raised.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if (refreshed == null)
			{
				return;
			}

			this.mRiskAssessmentMatrixID = refreshed.RiskAssessmentMatrixID;
			this.mIsArchived = refreshed.IsArchived;
		}
		#endregion
		/// <summary>
		/// The stored procedure that loads a single settings row by its key.
		/// </summary>
		protected override string FetchSProcName
		{
			get
			{
				return "SelectOccurrenceIncidentWizardModuleSettingsByPK";
			}
		}
		#endregion
	}
}
