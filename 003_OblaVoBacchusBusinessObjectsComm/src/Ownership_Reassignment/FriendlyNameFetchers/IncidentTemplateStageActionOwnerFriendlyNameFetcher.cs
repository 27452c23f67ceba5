/*
 * Labels an incident template action as its template, stage type and action description. The base
 * gets what GenerateIdSql builds from the action id and the path through TemplateStageID to
 * TemplateID, so the inherited root lookup works on that template id. The stored action id drives
 * the leaf filter on IncidentTemplateAction.ID. Context stays IncidentTemplate from the base,
 * while LeafContext returns IncidentTemplateAction.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class IncidentTemplateStageActionOwnerFriendlyNameFetcher : IncidentTemplateFriendlyNameFetcher
	{
		private int mActionID;

		/// <summary>
		/// The id query maps this action through its template stage to its template, which
		/// supplies the root label.
		/// </summary>
		public IncidentTemplateStageActionOwnerFriendlyNameFetcher(int actionID) :
			base(FriendlyNameFetcher2.GenerateIdSql("IncidentTemplateAction",
					"IncidentTemplateAction.TemplateStageID.TemplateID",
					"IncidentTemplateAction.ID",
					actionID))
		{
			mActionID = actionID;
		}

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if (identifierType == IdentifierType.Leaf)
			{
				string stepName = reader.GetString(0);
				string concern = reader.IsDBNull(1) ? "<action has no description>" : reader.GetString(1);
				// Unlike the base, this overwrites the label on every leaf call and embeds
				// RootIdentifier as it stands at that moment. Example: root Spill, stage Review
				// and a null description give Spill - Review - <action has no description>.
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
				return "IncidentTemplateAction";
			}
		}

		#endregion

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("IncidentTemplateAction.ID",
				OblaVo.Filters.Conditions.Operator.Equals,
				mActionID);
		}

		protected override string[] CreateLeafFields()
		{
			return new System.Collections.Generic.List<string>() { "IncidentTemplateAction.TemplateStageID.StageTypeID.Name", "IncidentTemplateAction.Description" }.ToArray();
		}
	}
}
