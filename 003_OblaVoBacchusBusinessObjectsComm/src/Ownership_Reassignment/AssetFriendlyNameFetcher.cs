/*
 * Names an asset as its number and type name, reading EquipmentItem rows filtered on the asset id.
 * Root and leaf share the same filter and fields, so for a plain asset the leaf text equals the
 * root text. Subclasses replace the leaf half and keep the root text as a prefix.
 */
using System.Collections.Generic;
using System.Data;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class AssetFriendlyNameFetcher : FriendlyNameFetcher2
    {
        protected int mAssetId;

        public AssetFriendlyNameFetcher(int assetId)
        {
            mAssetId = assetId;
        }

        protected override string Context
        {
            get { return "EquipmentItem"; }
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Root)
            {
                // Columns arrive in CreateRootFields order, so index 0 is the number and index 1
                // the type name. For example, "A100" and "Pump" give "A100 - Pump".
                var assetNumber = reader.GetString(0);
                var assetTypeName = reader.GetString(1);
                mRootIdentifier = string.Format("{0} - {1}", assetNumber, assetTypeName);
            }
            else if (identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier))
            {
                // The leaf is set only once; a leaf text that is already present is kept.
                var assetNumber = reader.GetString(0);
                var assetTypeName = reader.GetString(1);
                mLeafIdentifier = string.Format("{0} - {1}", assetNumber, assetTypeName);
            }
        }

        protected override Condition CreateRootFilter()
        {
            return new SimpleCondition("EquipmentItem.ID", Operator.EqualTo, mAssetId);
        }

        protected override string[] CreateRootFields()
        {
            var list = new List<string>
                           {
                               "EquipmentItem.Number",
                               "EquipmentItem.EquipmentItemTypeID.Name"
                           };
            return list.ToArray();
        }

        protected override Condition CreateLeafFilter()
        {
            return CreateRootFilter();
        }

        protected override string[] CreateLeafFields()
        {
            return CreateRootFields();
        }
    }
}
