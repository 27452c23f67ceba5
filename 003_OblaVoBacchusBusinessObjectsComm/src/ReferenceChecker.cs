using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Asks the metadata server whether records are referenced by others, so that referenced
    /// ones are not deleted.
    /// </summary>
    [Serializable]
    public class ReferenceChecker : BacchusReadOnlyBase
    {
        public HierarchicalItem CheckHierarchicalItem(string objectName, int objectID)
        {
            return CheckHierarchicalItem(objectName, null, objectID);
        }

        /// <summary>
        /// The item's tree with CanDelete set on every node; null when the item is not found.
        /// </summary>
        public HierarchicalItem CheckHierarchicalItem(string objectName, string[] excludedReferences, int objectID)
        {
            HierarchicalItem h = HierarchicalItem.GetHierarchicalItem(objectName, objectID);
            if (null != h)
                CheckChild(ref h, objectName, excludedReferences);
            return h;
        }

        public bool FlatItemHasReferences(string objectName, int objectID)
        {
            return FlatItemHasReferences(objectName, null, new[] { objectID });
        }

        public bool FlatItemHasReferences(string objectName, string[] excludedReferences, int objectID)
        {
            return FlatItemHasReferences(objectName, excludedReferences, new[] { objectID });
        }

        public bool FlatItemHasReferences(string objectName, params int[] ids)
        {
            return FlatItemHasReferences(objectName, null, ids);
        }

        public bool FlatItemHasReferences(string objectName, string[] excludedReferences, params int[] ids)
        {
            return IsReferencedByItemInDB(objectName, excludedReferences, ids);
        }

        private static bool IsReferencedByItemInDB(string objectName, string[] excludedReferences, params int[] ids)
        {
            // The lookup stays out of any transaction the caller has open.
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                if (null == excludedReferences)
                    return MetadataClient.GetInstance().IsItemReferenced(IdentityUtils.GetCurrentUserConnectionID(), objectName, ids);

                Dictionary<string, int> result = MetadataClient.GetInstance().GetReferencesToObject(IdentityUtils.GetCurrentUserConnectionID(), objectName, ids);
                return CheckReferencesForExclusions(result, excludedReferences);
            }
        }

        /// <summary>
        /// True when a reference that is not excluded has a positive count.
        /// </summary>
        private static bool CheckReferencesForExclusions(Dictionary<string, int> referenceCounts, string[] excludedReferences)
        {
            return referenceCounts.Any(x => x.Value > 0 && !excludedReferences.Contains(x.Key));
        }

        /// <summary>
        /// An item can be deleted when all its children can and nothing references it.
        /// </summary>
        private static void CheckChild(ref HierarchicalItem item, string objectName, string[] excludedReferences)
        {
            for (HierarchicalItem h = item.FirstChild; h != null; h = h.NextSibling)
                CheckChild(ref h, objectName, excludedReferences);
            item.CanDelete = item.CanDeleteAllChildren && !IsReferencedByItemInDB(objectName, excludedReferences, item.ID);
        }
    }
}
