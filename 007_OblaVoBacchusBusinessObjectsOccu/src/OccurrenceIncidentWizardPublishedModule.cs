/*
 * Concrete published module that can be fetched by ID through the session or built from a reader
 * row. IsDirty also counts the enabled-matrix settings collection, but only once that collection
 * is loaded. The reader overload without a flag reads columns by position.
 */
using System;

using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable()]
	public class OccurrenceIncidentWizardPublishedModule : OccurrenceIncidentWizardPublishedModuleBase<OccurrenceIncidentWizardPublishedModule>
	{
		private OccurrenceIncidentWizardPublishedModule() { }

		#region Extra Methods

		#region Factory Methods

		/// <summary>
		/// A collection that was never loaded is null and adds nothing to dirtiness. A loaded one
		/// makes the module dirty as soon as any of its settings changes.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return base.IsDirty || (mEnabledMatrices != null && mEnabledMatrices.IsDirty); 
			}
		}
			
		public static OccurrenceIncidentWizardPublishedModule GetPublishedModule(int id)
		{
			DefaultCriteria criteria = new DefaultCriteria(id, typeof(OccurrenceIncidentWizardPublishedModule));
			return (OccurrenceIncidentWizardPublishedModule)Session.Instance().GetObject(criteria);
		}
		
		/// <summary>
		/// This reads by index, so the row must hold ID at position 0 and ModuleEnabled at position
		/// 1, as GetSelectProperties orders them.
		/// </summary>
		public static OccurrenceIncidentWizardPublishedModule GetPublishedModule(Csla.Data.SafeDataReader reader)
		{
			return GetPublishedModule(reader, false);
		}
		
		public static OccurrenceIncidentWizardPublishedModule GetPublishedModule(Csla.Data.SafeDataReader reader, bool textBased)
		{
			OccurrenceIncidentWizardPublishedModule newPublishedModule = new OccurrenceIncidentWizardPublishedModule();
			newPublishedModule.Fetch(reader, textBased);
			return newPublishedModule;	
		}

		#endregion
		#endregion


	}
}
