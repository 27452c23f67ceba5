/*
 * Names an activity item through its definition: GenerateIdSql over ActivityItem columns gives the
 * id that the parent fetcher treats as the definition id.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class AssetActivityItemFriendlyNameFetcher : AssetActivityDefinitionFriendlyNameFetcher
    {
        public AssetActivityItemFriendlyNameFetcher(int activityDefinitionId)
            : base(GenerateIdSql("ActivityItem", "ActivityItem.ActivityDefinitionID", "ActivityItem.ID", activityDefinitionId))
        {
        }
    }
}
