/*
 * Editable child list of template risk-assessment owners filled from a data reader. The reader
 * factory creates an empty list and passes the reader to the inherited Fetch. PopulateChildObject
 * is the override that turns one reader row into an OccurrenceIncidentTemplateRiskAssessmentOwner.
 */
using System;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership {
	/// <summary>
	/// Editable child collection.
	/// </summary>
	[Serializable]
	public class OccurrenceIncidentTemplateRiskAssessmentOwnersCollection
		: BacchusBusinessListBase<OccurrenceIncidentTemplateRiskAssessmentOwnersCollection, OccurrenceIncidentTemplateRiskAssessmentOwner>
    {
		#region Static Factory Methods

		internal static OccurrenceIncidentTemplateRiskAssessmentOwnersCollection NewOccurrenceIncidentTemplateRiskAssessmentOwnersCollection()
        {
			return new OccurrenceIncidentTemplateRiskAssessmentOwnersCollection();
		}

		public static OccurrenceIncidentTemplateRiskAssessmentOwnersCollection GetOccurrenceIncidentTemplateRiskAssessmentOwnersCollection(SafeDataReader reader)
        {
			OccurrenceIncidentTemplateRiskAssessmentOwnersCollection obj = NewOccurrenceIncidentTemplateRiskAssessmentOwnersCollection();
			obj.Fetch(reader);
			return obj;
		}
		#endregion
        /// <summary>
        /// Delegates each row to the owner's reader factory, so column handling lives in that
        /// class.
        /// </summary>
        protected override OccurrenceIncidentTemplateRiskAssessmentOwner PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentTemplateRiskAssessmentOwner.GetOccurrenceIncidentTemplateRiskAssessmentOwner(reader);
        }
        
    }
}
