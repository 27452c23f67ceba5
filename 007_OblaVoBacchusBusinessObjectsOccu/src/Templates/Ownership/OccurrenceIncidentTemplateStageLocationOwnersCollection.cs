/*
 * Editable child list of template stage owners. The reader factory creates an empty list and
 * passes the reader to the inherited Fetch, and PopulateChildObject turns each row into an
 * OccurrenceIncidentTemplateStageLocationOwner, which is marked old once fetched.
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
	public class OccurrenceIncidentTemplateStageLocationOwnersCollection : BacchusBusinessListBase<OccurrenceIncidentTemplateStageLocationOwnersCollection, OccurrenceIncidentTemplateStageLocationOwner>
    {
		#region Static Factory Methods

		internal static OccurrenceIncidentTemplateStageLocationOwnersCollection NewOccurrenceIncidentTemplateStageLocationOwnersCollection()
        {
			return new OccurrenceIncidentTemplateStageLocationOwnersCollection();
		}

		public static OccurrenceIncidentTemplateStageLocationOwnersCollection GetOccurrenceIncidentTemplateStageLocationOwnersCollection(SafeDataReader reader)
        {
			OccurrenceIncidentTemplateStageLocationOwnersCollection obj = NewOccurrenceIncidentTemplateStageLocationOwnersCollection();
			obj.Fetch(reader);
			return obj;
		}
		#endregion
        protected override OccurrenceIncidentTemplateStageLocationOwner PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentTemplateStageLocationOwner.GetOccurrenceIncidentTemplateStageLocationOwner(reader);
        }
    }
}
