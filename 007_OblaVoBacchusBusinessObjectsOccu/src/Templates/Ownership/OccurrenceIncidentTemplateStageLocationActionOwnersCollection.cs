/*
 * Editable child list of stage action owners. The reader factory creates an empty list and passes
 * the reader to the inherited Fetch, and PopulateChildObject turns each row into an
 * OccurrenceIncidentTemplateStageLocationActionOwner through that class's reader factory.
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
	public class OccurrenceIncidentTemplateStageLocationActionOwnersCollection : BacchusBusinessListBase<OccurrenceIncidentTemplateStageLocationActionOwnersCollection, OccurrenceIncidentTemplateStageLocationActionOwner>
    {
		#region Static Factory Methods

		internal static OccurrenceIncidentTemplateStageLocationActionOwnersCollection NewOccurrenceIncidentTemplateStageLocationActionOwnersCollection()
        {
			return new OccurrenceIncidentTemplateStageLocationActionOwnersCollection();
		}

		public static OccurrenceIncidentTemplateStageLocationActionOwnersCollection GetOccurrenceIncidentTemplateStageLocationActionOwnersCollection(SafeDataReader reader)
        {
			OccurrenceIncidentTemplateStageLocationActionOwnersCollection obj = NewOccurrenceIncidentTemplateStageLocationActionOwnersCollection();
			obj.Fetch(reader);
			return obj;
		}
		#endregion
        protected override OccurrenceIncidentTemplateStageLocationActionOwner PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentTemplateStageLocationActionOwner.GetOccurrenceIncidentTemplateStageLocationActionOwner(reader);
        }
    }
}
