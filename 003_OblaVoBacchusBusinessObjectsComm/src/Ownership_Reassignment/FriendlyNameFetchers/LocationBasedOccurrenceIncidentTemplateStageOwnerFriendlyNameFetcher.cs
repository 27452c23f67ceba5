/*
 * Labels a location-specific stage owner of an occurrence incident template. The base template id
 * comes from GenerateIdSql with the path from the stage owner through its template owner to
 * TemplateID, and the inherited root lookup gives the template Name. The leaf lookup filters the
 * stage owner's ID and reads the template name, stage type name and location name. Unlike the
 * owner and risk assessment variants, the root label here is just column 0 and does not depend on
 * the leaf.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class LocationBasedOccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
	{
		/// <summary>
		/// The -1 initializer is replaced by the constructor's recordID.
		/// </summary>
		private int mRecordID = -1;

		#region Constructor

		public LocationBasedOccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher(int recordID) :
			base (FriendlyNameFetcher2.GenerateIdSql("LocationOccurrenceIncidentTemplateStageOwner", 
			                                         "LocationOccurrenceIncidentTemplateStageOwner.TemplateOwnerID.TemplateID", 
			                                         "LocationOccurrenceIncidentTemplateStageOwner.ID", 
			                                         recordID))			
		{
			mRecordID = recordID;
		}
		#endregion
		
		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
                mRootIdentifier = string.Format("{0}", reader.GetString(0));
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier))
			{
                 // Three string columns joined in field order, for example Slip - Review - Dock.
                 // The label is set only while it is empty.
                 mLeafIdentifier = string.Format("{0} - {1} - {2}",
                    reader.GetString(0),
                    reader.GetString(1),
                    reader.GetString(2));
			}
		}
		
		protected override string LeafContext
		{
			get
			{
				return "LocationOccurrenceIncidentTemplateStageOwner";
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("LocationOccurrenceIncidentTemplateStageOwner.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mRecordID);
		}

		protected override string[] CreateLeafFields()
		{
            return new System.Collections.Generic.List<string>() { 
                                                    "LocationOccurrenceIncidentTemplateStageOwner.TemplateOwnerID.TemplateID.Name", 
                                                    "LocationOccurrenceIncidentTemplateStageOwner.StageID.StageTypeID.Name",
                                                    "LocationOccurrenceIncidentTemplateStageOwner.TemplateOwnerID.LocationID.Name" }.ToArray();
		}
	}
}
