/*
 * Labels an incident template stage as its template name followed by its stage type name. The base
 * id comes from GenerateIdSql over IncidentTemplateStage with the TemplateID path and the stage
 * id, so the inherited root lookup reads the template name. The stored stage id drives the leaf
 * filter on IncidentTemplateStage.ID.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class IncidentTemplateStageOwnerFriendlyNameFetcher : IncidentTemplateFriendlyNameFetcher
	{
		protected int mStageId;

		#region Constructors

		public IncidentTemplateStageOwnerFriendlyNameFetcher(int stageId)
			: base(FriendlyNameFetcher2.GenerateIdSql("IncidentTemplateStage",
						"IncidentTemplateStage.TemplateID",
						"IncidentTemplateStage.ID",
						stageId))
		{
			mStageId = stageId;
		}
		#endregion						

		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if (identifierType == IdentifierType.Leaf)
			{
				string stepName = reader.GetString(0);
				// Overwritten on each leaf call. It embeds RootIdentifier as it is at that moment,
				// for example Spill - Review.
				mLeafIdentifier = string.Format("{0} - {1}", RootIdentifier, stepName);
			}
			else
			{
				base.ReadResults(reader, identifierType);
			}
		}

		#region Private OwnershipReassignment
		
		protected override string LeafContext
		{
			get
			{
				return "IncidentTemplateStage";
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
            return new OblaVo.Filters.Conditions.SimpleCondition("IncidentTemplateStage.ID",
				OblaVo.Filters.Conditions.Operator.Equals,
				mStageId);
		}

		protected override string[] CreateLeafFields()
		{
			return new System.Collections.Generic.List<string>() { "IncidentTemplateStage.StageTypeID.Name" }.ToArray();
		}

		#endregion	
	}
}
