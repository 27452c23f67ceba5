/*
 * Labels an occurrence incident template action as its template, stage type and description.
 * GenerateIdSql builds the base template id from the action id through TemplateStageID to
 * TemplateID, and the inherited root lookup supplies the template name. The leaf lookup filters
 * OccurrenceIncidentTemplateAction.ID and reads the stage type name and description. LeafContext
 * is OccurrenceIncidentTemplateAction, while Context stays OccurrenceIncidentTemplate.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class OccurrenceIncidentTemplateStageActionOwnerFriendlyNameFetcher : OccurrenceIncidentTemplateFriendlyNameFetcher
	{
		private int mActionID;

		/// <summary>
		/// The id query maps the action through its template stage to its template, which
		/// supplies the root label.
		/// </summary>
		public OccurrenceIncidentTemplateStageActionOwnerFriendlyNameFetcher(int actionID) :
			base(FriendlyNameFetcher2.GenerateIdSql("OccurrenceIncidentTemplateAction",
					"OccurrenceIncidentTemplateAction.TemplateStageID.TemplateID",
					"OccurrenceIncidentTemplateAction.ID",
					actionID))
		{
			mActionID = actionID;
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if (identifierType == IdentifierType.Leaf)
			{
				string stepName = reader.GetString(0);
				// A null description becomes a placeholder, so root Spill and stage Review give
				// Spill - Review - <action has no description>. The label is replaced on every
				// leaf call.
				string concern = reader.IsDBNull(1) ? "<action has no description>" : reader.GetString(1);
				mLeafIdentifier = string.Format("{0} - {1} - {2}", RootIdentifier, stepName, concern);
				return;
			}

			base.ReadResults(reader, identifierType);
		}

		#region Private OwnershipReassignment

		protected override string LeafContext
		{
			get
			{
				return "OccurrenceIncidentTemplateAction";
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("OccurrenceIncidentTemplateAction.ID",
				OblaVo.Filters.Conditions.Operator.Equals,
				mActionID);
		}

		protected override string[] CreateLeafFields()
		{
			return new System.Collections.Generic.List<string>() { 
                    "OccurrenceIncidentTemplateAction.TemplateStageID.StageTypeID.Name", 
                    "OccurrenceIncidentTemplateAction.Description" }.ToArray();
		}

		#endregion
	}
}
