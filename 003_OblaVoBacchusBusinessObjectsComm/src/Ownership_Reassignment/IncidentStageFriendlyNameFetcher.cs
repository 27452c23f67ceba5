/*
 * Labels an occurrence incident stage as its incident label, the item part of the stage number and
 * the stage type name. The base incident id comes from GenerateIdSql over OccurrenceIncidentStage
 * with its IncidentID path and the stage id. Root rows go to IncidentFriendlyNameFetcher, and the
 * stored stage id filters the leaf lookup. The teamMembers flag, which the one-argument
 * constructor sets to false, adds a (Team Member) suffix.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class IncidentStageFriendlyNameFetcher : IncidentFriendlyNameFetcher
	{
		protected int					mStageId;
		protected bool					mTeamMembers;
		
		#region Constructor
		
		public IncidentStageFriendlyNameFetcher(int stageId) : this(stageId, false)
		{}
		public IncidentStageFriendlyNameFetcher(int stageId, bool teamMembers) : 
			base( FriendlyNameFetcher2.GenerateIdSql("OccurrenceIncidentStage",
					  "OccurrenceIncidentStage.IncidentID",
					  "OccurrenceIncidentStage.ID",
					  stageId) )
		{
			mStageId = stageId;
			mTeamMembers = teamMembers;
		}
		#endregion
		
		protected override void ReadResults(System.Data.IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Leaf)
			{
				string num = reader.GetString(0);
				string description = reader.GetString(1);
				// Keeps the text after the last '-'. For example, OCC-12-3 gives last 6 and item
				// 3. With no '-', last is -1 and the whole number is kept.
				int last = num.LastIndexOf('-');
				string itemNum = num.Substring(last + 1, num.Length - (last + 1));

				if (mTeamMembers)
					mLeafIdentifier = string.Format("{0} - {1} - {2} (Team Member)", RootIdentifier, itemNum, description);
				else
					mLeafIdentifier = string.Format("{0} - {1} - {2}", RootIdentifier, itemNum, description);
			}
			else
			{
				base.ReadResults(reader, identifierType);
			}
		}

		
		protected override string LeafContext
		{
			get
			{
				return "OccurrenceIncidentStage";
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
            {
                return new OblaVo.Filters.Conditions.SimpleCondition("OccurrenceIncidentStage.ID",
                    OblaVo.Filters.Conditions.Operator.Equals,
                    mStageId);
	    }

		protected override string[] CreateLeafFields()
		{
			return new System.Collections.Generic.List<string>() { 
				"OccurrenceIncidentStage.Number",
				"OccurrenceIncidentStage.StageTypeID.Name" }.ToArray();
		}
	}
}
