/*
 * Labels a location-specific owner record of an occurrence incident template. The inherited root
 * lookup reads the template Name through the id that GenerateIdSql builds from the owner path and
 * recordID. The leaf lookup filters LocationOccurrenceIncidentTemplateOwner.ID and reads the
 * template name and the location name. ReadResults joins the two: the root label starts with the
 * current leaf label, so the order in which root and leaf are read changes the root text.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
    public class LocationBasedOccurrenceIncidentTemplateOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
	{
		private int mRecordID;

		#region Constructor

		/// <summary>
		/// The id query passes the ID column together with the record id.
		/// </summary>
		public LocationBasedOccurrenceIncidentTemplateOwnerFriendlyNameFetcher(int recordID) :
			base (FriendlyNameFetcher2.GenerateIdSql("OccurrenceIncidentTemplate", 
			                                         "OccurrenceIncidentTemplate.LocationOccurrenceIncidentTemplateOwner.TemplateID", 
			                                         "OccurrenceIncidentTemplate.LocationOccurrenceIncidentTemplateOwner.ID", 
			                                         recordID))			
		{
			mRecordID = recordID;
		}
		#endregion
		
		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				// If the leaf is still null here, string.Format writes it as empty text, so the
				// label starts with ' - '. With leaf Slip - Dock and template Slip, the root
				// becomes Slip - Dock - Slip.
				mRootIdentifier = string.Format("{0} - {1}", mLeafIdentifier, reader.GetString(0));
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				mLeafIdentifier = string.Format("{0} - {1}", reader.GetString(0), reader.GetString(1));
				return;
			}
		}
		
		protected override string LeafContext
		{
			get
			{
				return "LocationOccurrenceIncidentTemplateOwner";
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("LocationOccurrenceIncidentTemplateOwner.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mRecordID);
		}

		protected override string[] CreateLeafFields()
		{
            return new System.Collections.Generic.List<string>() { "LocationOccurrenceIncidentTemplateOwner.TemplateID.Name", "LocationOccurrenceIncidentTemplateOwner.LocationID.Name" }.ToArray();
		}
	}
}
