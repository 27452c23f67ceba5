/*
 * Labels a location-specific action owner of an occurrence incident template. The id passed to the
 * base follows the owner through its template stage owner and template owner to TemplateID. The
 * inherited lookup then gives the template Name, unchanged, as the root label. The leaf lookup
 * filters the owner's own ID and reads four columns: template name, stage type name, location name
 * and action description, joined with ' - '.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class LocationBasedOccurrenceIncidentTemplateStageActionOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
	{
		/// <summary>
		/// Holds recordID, the owner record's id, for the leaf filter.
		/// </summary>
		private int mActionID;

		#region Constructor

		/// <summary>
		/// The id query passes the ID column together with the record id.
		/// </summary>
		public LocationBasedOccurrenceIncidentTemplateStageActionOwnerFriendlyNameFetcher(int recordID) :
			base (FriendlyNameFetcher2.GenerateIdSql("LocationOccurrenceIncidentTemplateStageActionOwner", 
			                                         "LocationOccurrenceIncidentTemplateStageActionOwner.TemplateStageOwnerID.TemplateOwnerID.TemplateID", 
			                                         "LocationOccurrenceIncidentTemplateStageActionOwner.ID", 
			                                         recordID))			
		{
			mActionID = recordID;
		}
		#endregion
		
		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				base.ReadResults(reader, identifierType);
				return;
			}

			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier))
			{
				 // Columns 0 to 2 are read as strings, and a null description in column 3 becomes
				 // placeholder text, giving for example Slip - Review - Dock - <action has no
				 // description>. The label is written only while it is empty.
				 mLeafIdentifier = string.Format("{0} - {1} - {2} - {3}",
                    reader.GetString(0),
				    reader.GetString(1),
				    reader.GetString(2),
				    reader.IsDBNull(3) ? "<action has no description>" : reader.GetString(3));
			}
		}
		protected override string LeafContext
		{
			get
			{
				return "LocationOccurrenceIncidentTemplateStageActionOwner";
			}
		}

         protected override string[] CreateLeafFields()
        {
        // The order must match the column indexes in ReadResults: template, stage type, location,
        // description.
        return new System.Collections.Generic.List<string>() { 
                                                   "LocationOccurrenceIncidentTemplateStageActionOwner.TemplateStageOwnerID.TemplateOwnerID.TemplateID.Name",
                                                    "LocationOccurrenceIncidentTemplateStageActionOwner.TemplateStageOwnerID.StageID.StageTypeID.Name",
                                                    "LocationOccurrenceIncidentTemplateStageActionOwner.TemplateStageOwnerID.TemplateOwnerID.LocationID.Name",
                                                    "LocationOccurrenceIncidentTemplateStageActionOwner.ActionID.Description" }.ToArray();
        }


        protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
        {
            return new OblaVo.Filters.Conditions.SimpleCondition("LocationOccurrenceIncidentTemplateStageActionOwner.ID",
                OblaVo.Filters.Conditions.Operator.Equals,
                mActionID);
        }

	}


}
