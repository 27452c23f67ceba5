/*
 * Labels a location-specific risk assessment owner of an occurrence incident template.
 * GenerateIdSql gets the owner table, a path through TemplateOwnerID to TemplateID, and recordID.
 * Its result becomes the base template id, so the inherited root lookup reads the template Name.
 * The leaf lookup filters on the owner's ID and reads the template name, the risk assessment title
 * and the location name, in that order. The root label begins with whatever leaf label exists when
 * the root row is read.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers{


	public class LocationBasedOccurrenceIncidentTemplateRiskAssessmentOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
	{
		private int mRecordID;

		#region Constructor

		public LocationBasedOccurrenceIncidentTemplateRiskAssessmentOwnerFriendlyNameFetcher(int recordID) :
			base (FriendlyNameFetcher2.GenerateIdSql("LocationOccurrenceIncidentTemplateRiskAssessmentOwner", 
			                                         "LocationOccurrenceIncidentTemplateRiskAssessmentOwner.TemplateOwnerID.TemplateID", 
			                                         "LocationOccurrenceIncidentTemplateRiskAssessmentOwner.ID", 
			                                         recordID))			
		{
			mRecordID = recordID;
		}
		#endregion
		
		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				mRootIdentifier = string.Format("{0} - {1}", mLeafIdentifier, reader.GetString(0));
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				// Three string columns in field order, for example Slip - Hazard check - Dock. The
				// label is set only while it is empty.
				mLeafIdentifier = string.Format("{0} - {1} - {2}", reader.GetString(0), reader.GetString(1), reader.GetString(2));
				return;
			}
		}
		
		protected override string LeafContext
		{
			get
			{
				return "LocationOccurrenceIncidentTemplateRiskAssessmentOwner";
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("LocationOccurrenceIncidentTemplateRiskAssessmentOwner.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mRecordID);
		}

		protected override string[] CreateLeafFields()
		{
            return new System.Collections.Generic.List<string>() { "LocationOccurrenceIncidentTemplateRiskAssessmentOwner.TemplateOwnerID.TemplateID.Name", "LocationOccurrenceIncidentTemplateRiskAssessmentOwner.RiskAssessmentID.Title", "LocationOccurrenceIncidentTemplateRiskAssessmentOwner.TemplateOwnerID.LocationID.Name" }.ToArray();
		}
	}
}
