/*
 * Generic base for an assignment that links a matrix banding ID to an occurrence incident template
 * ID under a parent module settings row. The constructor gives each new instance a fresh ID and
 * marks it as a child. Fetch reads by name or by position; both paths set the parent ID and mark
 * the object old. GetParametersCollection sends the parent ID only on insert. CopyValuesFrom
 * copies the two linked IDs from another instance.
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
	/// This is the generated base class for <see cref="OccurrenceIncidentWizardTemplateAssignment"/> business object.
	/// </summary>
	[Serializable()]
	public abstract class OccurrenceIncidentWizardTemplateAssignmentBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentWizardTemplateAssignmentBase<T>
	{
		#region Business Methods

		#region Class Properties

		private int mOccurrenceIncidentTemplateID;
		private int mMatrixBandingID;
		
		public int MatrixBandingID
		{
			get
			{
				return mMatrixBandingID;
			}
			set
			{
				// Assigning the current value returns early, so no change notification is raised.
				if (mMatrixBandingID == value)
				{
					return;
				}
				
				mMatrixBandingID = value;
				PropertyHasChanged("MatrixBandingID");
			}
		}

		public int OccurrenceIncidentTemplateID
		{
			get
			{
				return mOccurrenceIncidentTemplateID;
			}
			set
			{
				// Assigning the current value returns early, so no change notification is raised.
				if (mOccurrenceIncidentTemplateID == value)
				{
					return;
				}
				
				mOccurrenceIncidentTemplateID = value;
				PropertyHasChanged("OccurrenceIncidentTemplateID");
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// The new ID is set before MarkAsChild, so an unsaved assignment can still be found by ID
		/// in its parent's collection.
		/// </summary>
		protected OccurrenceIncidentWizardTemplateAssignmentBase()
		{
			SetID(NewID);
			MarkAsChild();
		}

		#endregion

		#region Fetch

		/// <summary>
		/// textBased chooses between reading by column name and reading by position. Both paths
		/// call MarkOld before base.Fetch.
		/// </summary>
		protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				FetchViaColumnNames(reader);
			}
			else
			{
				FetchViaIndex(reader);
			}

			base.Fetch(reader, textBased);
		}

		protected override void AfterFetch()
		{
			// mCanView is set before base.AfterFetch runs, so the base sees the assignment as
			// viewable.
			mCanView = true;

			base.AfterFetch();
		}

		private void FetchViaColumnNames(Csla.Data.SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			// The parent ID comes from ModuleSettingsID.
			SetParentID(reader.GetInt32("ModuleSettingsID"));
			
			mMatrixBandingID = reader.GetInt32("MatrixBandingID");
			mOccurrenceIncidentTemplateID = reader.GetInt32("OccurrenceIncidentTemplateID");
			
			MarkOld();
		}
		
		/// <summary>
		/// Positions 0 to 3 must be ID, ModuleSettingsID, MatrixBandingID and
		/// OccurrenceIncidentTemplateID, in that order.
		/// </summary>
		private void FetchViaIndex(Csla.Data.SafeDataReader reader)
		{
			// ID
			SetID(reader.GetInt32(0));
			// ModuleSettingsID
			SetParentID(reader.GetInt32(1));
			
			// MatrixBandingID
			mMatrixBandingID = reader.GetInt32(2);
			// OccurrenceIncidentTemplateID
			mOccurrenceIncidentTemplateID = reader.GetInt32(3);
			
			MarkOld();
		}
		#endregion

		#region Update

		/// <summary>
		/// Delete uses the base parameters. Insert sends ModuleSettingsID, MatrixBandingID and
		/// OccurrenceIncidentTemplateID. Modify sends ID, MatrixBandingID and
		/// OccurrenceIncidentTemplateID, so the parent cannot change on modify.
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

			if (updateType == BusinessBaseUpdateType.Insert)
			{
				dataParameters.Add(ConnectionFactory.GetParameter("ModuleSettingsID", this.ParentID));
			}

			dataParameters.Add(ConnectionFactory.GetParameter("MatrixBandingID", mMatrixBandingID));
			dataParameters.Add(ConnectionFactory.GetParameter("OccurrenceIncidentTemplateID", mOccurrenceIncidentTemplateID));

			return dataParameters;
		}

		protected override void ReFetch() { }

		/// <summary>
		/// A null source is ignored. Only the two linked IDs are copied, and they are set directly,
		/// so no change notification is raised.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if (refreshed == null)
			{
				return;
			}

			this.mMatrixBandingID = refreshed.MatrixBandingID;
			this.mOccurrenceIncidentTemplateID = refreshed.OccurrenceIncidentTemplateID;
		}
		#endregion

		#endregion
	}
}
