/*
 * Labels an occurrence incident template risk assessment as its template name and assessment
 * title. GenerateIdSql gets OccurrenceIncidentTemplateRiskAssessment, its TemplateID path, its ID
 * path and the id. The result becomes the base template id for the root lookup. The stored id
 * filters the leaf on OccurrenceIncidentTemplateRiskAssessment.ID and reads its Title.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;


namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class OccurrenceIncidentTemplateRiskAssessmentOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
	{
		private readonly int mID;

		public OccurrenceIncidentTemplateRiskAssessmentOwnerFriendlyNameFetcher(int id) :
			base(FriendlyNameFetcher2.GenerateIdSql("OccurrenceIncidentTemplateRiskAssessment",
					"OccurrenceIncidentTemplateRiskAssessment.TemplateID",
					"OccurrenceIncidentTemplateRiskAssessment.ID",
					id))
		{
			mID = id;
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if (identifierType == IdentifierType.Leaf)
			{
				// Embeds RootIdentifier as it stands, for example Spill - Fire risk. The label is
				// overwritten on each leaf call.
				mLeafIdentifier = string.Format("{0} - {1}", RootIdentifier, reader.GetString(0));
				return;
			}
			base.ReadResults(reader, identifierType);
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("OccurrenceIncidentTemplateRiskAssessment.ID", OblaVo.Filters.Conditions.Operator.Equals, mID);
		}

		protected override string[] CreateLeafFields()
		{
			return new System.Collections.Generic.List<string>() { "OccurrenceIncidentTemplateRiskAssessment.Title" }.ToArray();
		}
	}
}
