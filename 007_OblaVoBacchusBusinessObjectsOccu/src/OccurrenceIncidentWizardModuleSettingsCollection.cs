/*
 * Child list of module settings that belongs to one published module. It is loaded either through
 * the session with criteria built from the parent's ID, or straight from a reader. Each row
 * becomes a settings object through GetEnabledModule(reader), which reads columns by name. New
 * entries come from AddNewCore, which uses the settings factory, so each one already has a fresh
 * ID and is marked as a child.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	public class OccurrenceIncidentWizardModuleSettingsCollection : BacchusBusinessListBase<OccurrenceIncidentWizardModuleSettingsCollection, OccurrenceIncidentWizardModuleSettings>
	{
		private OccurrenceIncidentWizardModuleSettingsCollection()
		{
		}

		/// <summary>
		/// The new setting is added to the list before it is returned, so callers receive an item
		/// the list already holds.
		/// </summary>
		protected override object AddNewCore()
		{
			OccurrenceIncidentWizardModuleSettings moduleSettings = OccurrenceIncidentWizardModuleSettings.NewModuleSettings();

			this.Add(moduleSettings);

			return moduleSettings;
		}
		
		protected override OccurrenceIncidentWizardModuleSettings PopulateChildObject(Csla.Data.SafeDataReader reader)
		{
			return OccurrenceIncidentWizardModuleSettings.GetEnabledModule(reader);
		}

		internal static OccurrenceIncidentWizardModuleSettingsCollection NewSettingsCollection()
		{
			return new OccurrenceIncidentWizardModuleSettingsCollection();
		}

		/// <summary>
		/// The criteria carry parent.ID, so the list holds the settings whose parent is that
		/// published module.
		/// </summary>
		internal static OccurrenceIncidentWizardModuleSettingsCollection GetSettingsCollection(IBacchusGenericBusinessBase parent)
		{
			DefaultCriteria criteria = new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentWizardModuleSettingsCollection));
			return (OccurrenceIncidentWizardModuleSettingsCollection)Session.Instance().GetList(criteria);
		}
		
		internal static OccurrenceIncidentWizardModuleSettingsCollection GetSettingsCollection(Csla.Data.SafeDataReader reader)
		{
			OccurrenceIncidentWizardModuleSettingsCollection collection = new OccurrenceIncidentWizardModuleSettingsCollection();
			collection.Fetch(reader);
			return collection;
		}

		/// <summary>
		/// The stored procedure that loads all settings rows for one parent ID.
		/// </summary>
		protected override string FetchSprocName
		{
			get
			{
				return "SelectOccurrenceIncidentWizardModuleSettingsByParentID";
			}
		}
	}
}
