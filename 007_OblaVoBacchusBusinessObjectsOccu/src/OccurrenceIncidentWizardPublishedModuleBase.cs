/*
 * Generic base for a published module that holds an enabled flag and a settings collection loaded
 * on demand. GetPropertiesForType lists the query columns in the order FetchViaIndex expects them.
 * Fetch reads columns either by name or by position and then marks the object old.
 * ResetCollections and LoadMatricesCollection together force a fresh load of the settings, and the
 * loaded collection is saved through DoUpdateChildCollections.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.ActiveObjects;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// This is the generated base class for <see cref="OccurrenceIncidentWizardPublishedModule"/> business object.
	/// </summary>
	[Serializable()]
	public abstract class OccurrenceIncidentWizardPublishedModuleBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentWizardPublishedModuleBase<T>
	{
		#region Business Methods

		#region Class Properties

		private bool mModuleEnabled;
		/// <summary>
		/// This starts as null, so EnabledRiskMatrices returns null until LoadMatricesCollection
		/// has run.
		/// </summary>
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentWizardModuleSettingsCollection mEnabledMatrices = null;
		
		public virtual bool ModuleEnabled
		{
			get
			{
				return mModuleEnabled;
			}
			set
			{
				// Assigning the current value returns early, so no change notification is raised.
				if (mModuleEnabled == value)
				{
					return;
				}
				
				mModuleEnabled = value;
				PropertyHasChanged("ModuleEnabled");
			}
		}


		#region OccurrenceIncidentWizardModuleSettingsCollection

		[Visibility(VisibilityTargets.ReadWriteableMetaDataForBusinessMethodsOnly)]		
		public virtual OccurrenceIncidentWizardModuleSettingsCollection EnabledRiskMatrices
		{
			get
			{
				return mEnabledMatrices;
			}
		}
		
		/// <summary>
		/// The collection loads once, by this module's ID. Later calls do nothing until
		/// ResetCollections clears the field.
		/// </summary>
		public virtual void LoadMatricesCollection()
		{
			if (mEnabledMatrices != null)
			{
				return;
			}
			mEnabledMatrices = OccurrenceIncidentWizardModuleSettingsCollection.GetSettingsCollection(this);
			mEnabledMatrices.CompleteLazyLoad(this);
		}
		
		#endregion
		#endregion

		#region LazyLoad
		/// <summary>
		/// After this call the next LoadMatricesCollection reads from storage again, which
		/// GetServerObject in the settings relies on.
		/// </summary>
		public void ResetCollections()
		{
			ResetChildCollections();
		}

		protected override void ResetChildCollections()
		{
			mEnabledMatrices = null;
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// A null collection has never been loaded, so there is nothing to save.
			if (mEnabledMatrices != null)
			{
				mEnabledMatrices.Update(this, args);
			}
		}
		#endregion

		#region Queries
		public static FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("OccurrenceIncidentWizardPublishedModule");
		}

		/// <summary>
		/// For "OccurrenceIncidentWizardPublishedModule" this yields
		/// "OccurrenceIncidentWizardPublishedModule.ID" followed by
		/// "OccurrenceIncidentWizardPublishedModule.ModuleEnabled". That order matches the column
		/// positions FetchViaIndex reads.
		/// </summary>
		protected static FieldCollection GetPropertiesForType(string typeName)
		{
			return new FieldCollection() {
				new Field(string.Format("{0}.ID", typeName)),
				new Field(string.Format("{0}.ModuleEnabled", typeName))
			};
		}
		#endregion

		#region Fetch

		/// <summary>
		/// textBased chooses between reading by column name and reading by position. MarkOld runs
		/// after base.Fetch so that the loaded module is treated as an existing record.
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

			MarkOld();
		}

		private void FetchViaColumnNames(Csla.Data.SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			mModuleEnabled = reader.GetBoolean("ModuleEnabled");
		}
		
		/// <summary>
		/// Position 0 must be ID and position 1 must be ModuleEnabled, as GetPropertiesForType
		/// lists them.
		/// </summary>
		private void FetchViaIndex(Csla.Data.SafeDataReader reader)
		{
			// ID
			SetID(reader.GetInt32(0));
			// ModuleEnabled
			mModuleEnabled = reader.GetBoolean(1);
		}

		protected override void AfterFetch()
		{
			// mCanView is set before base.AfterFetch runs, so the base sees the module as
			// viewable.
			mCanView = true;

			base.AfterFetch();
		}
		#endregion

		#region Update

		/// <summary>
		/// Delete uses the base parameters. Insert sends only ModuleEnabled, while Modify sends ID
		/// first and then ModuleEnabled.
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

			dataParameters.Add(ConnectionFactory.GetParameter("ModuleEnabled", mModuleEnabled, false));

			return dataParameters;
		}

		/// <summary>
		/// The module is reloaded from storage by its own ID.
		/// </summary>
		protected override void ReFetch()
		{
			Fetch(ID);
		}

		/// <summary>
		/// A null source is ignored. Only the enabled flag is copied, and it is set directly, so no
		/// change notification is raised.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if (refreshed == null)
			{
				return;
			}

			this.mModuleEnabled = refreshed.ModuleEnabled;
		}
		#endregion
		
		#endregion
	}
}
