/*
 * Represents one enabled risk-matrix setting belonging to a published module. It can be created
 * empty for a collection, fetched by ID through the session, or built from a reader row read by
 * column name. GetServerObject finds the matching server-side instance by forcing the parent
 * module to reload its settings collection and then matching on ID. Saving child collections
 * passes this object to the banding assignment collection, but only when that collection is
 * loaded.
 */
using System;
using System.Linq;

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
	/// OccurrenceIncidentWizardModuleSettings (editable child object).<br/>
	/// This is a generated <see cref="OccurrenceIncidentWizardModuleSettings"/> business object.
	/// </summary>
	[Serializable()]
	public class OccurrenceIncidentWizardModuleSettings : 
      OccurrenceIncidentWizardModuleSettingsBase<OccurrenceIncidentWizardModuleSettings>
	{
		private OccurrenceIncidentWizardModuleSettings() { }

		internal static OccurrenceIncidentWizardModuleSettings NewModuleSettings()
		{
			return new OccurrenceIncidentWizardModuleSettings();
		}

		public static OccurrenceIncidentWizardModuleSettings GetEnabledModule(int id)
		{
			DefaultCriteria criteria = new DefaultCriteria(id, typeof(OccurrenceIncidentWizardModuleSettings));
			return (OccurrenceIncidentWizardModuleSettings)Session.Instance().GetObject(criteria);
		}

		/// <summary>
		/// With no parent the result is null. Otherwise the parent's collections are reset and
		/// reloaded so that the search runs against fresh data. FirstOrDefault returns null when no
		/// loaded setting has this ID.
		/// </summary>
		protected override OccurrenceIncidentWizardModuleSettings GetServerObject(IBacchusGenericBusinessBase parentServerObject)
		{
			if (parentServerObject == null)
			{
				return null;
			}

			OccurrenceIncidentWizardPublishedModule parentObject = (OccurrenceIncidentWizardPublishedModule)(object)parentServerObject;
			parentObject.ResetCollections();
			parentObject.LoadMatricesCollection();

			return parentObject.EnabledRiskMatrices.FirstOrDefault(i => i.ID == this.ID);

		}
		
		/// <summary>
		/// Passing true makes the base Fetch read columns by name.
		/// </summary>
		public static OccurrenceIncidentWizardModuleSettings GetEnabledModule(Csla.Data.SafeDataReader reader)
		{
			OccurrenceIncidentWizardModuleSettings newSettings = new OccurrenceIncidentWizardModuleSettings();
			newSettings.Fetch(reader, true);
			return newSettings;	
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// ResetCollections leaves the field null, and a collection that was never reloaded has
			// nothing to save.
			if (mBandingAssignments == null)
			{
				return;
			}

			mBandingAssignments.Update(this, args);
		}
		
	}
}
