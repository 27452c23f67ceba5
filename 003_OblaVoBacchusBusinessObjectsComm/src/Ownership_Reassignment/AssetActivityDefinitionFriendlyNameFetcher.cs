/*
 * Names an activity definition as its asset's text followed by its activity type. The value
 * GenerateIdSql gives for the EquipmentItem and ActivityDefinition columns becomes the asset id of
 * the base fetcher, which builds the root text. Reading the leaf then appends the activity type
 * name to that root text.
 */
using System.Collections.Generic;
using System.Data;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class AssetActivityDefinitionFriendlyNameFetcher : AssetFriendlyNameFetcher
    {
        protected int mActivityDefinitionId;

        public AssetActivityDefinitionFriendlyNameFetcher(int activityDefinitionId)
            : base(GenerateIdSql("EquipmentItem", "EquipmentItem.ActivityDefinition.EquipmentItemID", "EquipmentItem.ActivityDefinition.ID", activityDefinitionId))
        {
            mActivityDefinitionId = activityDefinitionId;
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Leaf)
            {
                // Needs RootIdentifier already filled, so the root must be read first. For
                // example, root "A100 - Pump" and type "Inspection" give "A100 - Pump -
                // Inspection".
                mLeafIdentifier = string.Format("{0} - {1}", RootIdentifier, reader.GetString(0));
            }
            else
            {
                base.ReadResults(reader, identifierType);
            }
        }

        protected override Condition CreateLeafFilter()
        {
            return new SimpleCondition("EquipmentItem.ActivityDefinition.ID", Operator.EqualTo, mActivityDefinitionId);
        }

        protected override string[] CreateLeafFields()
        {
            var list = new List<string>
                           {
                               "EquipmentItem.ActivityDefinition.ActivityTypeID.Name",
                           };
            return list.ToArray();
        }
    }
}
