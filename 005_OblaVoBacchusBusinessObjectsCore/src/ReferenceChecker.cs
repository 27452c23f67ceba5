using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// This class allows checking to see if a particular Object ID for any given object name if referenced in the database.
    /// It is also able to execute these checks for Hierarchical lists.
    /// It returns a HierarchicalItem representing whether or not it is safe to delete a specific item.  With the
    /// ability to expand the hierarchical list and determine which child items cannot be deleted.
    /// </summary>
    [Serializable]
    public class ReferenceChecker : BacchusReadOnlyBase<ReferenceChecker>
    {
        protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// Checks to see if the specified object ID has any references in the database
        /// and returns a tree of items which can be deleted and which cannot be deleted.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="objectID"></param>
        /// <returns></returns>
        public HierarchicalItem CheckHierarchicalItem(string objectName, int objectID)
        {
            return CheckHierarchicalItem(objectName, null, objectID);
        }

        /// <summary>
        /// Checks to see if the specified object ID has any references in the database
        /// and returns a tree of items which can be deleted and which cannot be deleted.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="excludedReferences"></param>
        /// <param name="objectID"></param>
        /// <returns></returns>
        public HierarchicalItem CheckHierarchicalItem(string objectName, string[] excludedReferences, int objectID)
        {
            // When no item is found, null is returned unchecked.
            HierarchicalItem h = HierarchicalItem.GetHierarchicalItem(objectName,objectID);
            if (null != h)
                CheckChild(ref h,objectName, excludedReferences);
            return h;
        }

        /// <summary>
        /// Checks to see if the specified item is referenced in the database.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="objectID"></param>
        /// <returns></returns>
        public bool FlatItemHasReferences(string objectName, int objectID)
        {
            // A single ID is wrapped in a one-element array so every overload ends in the same
            // lookup.
            return FlatItemHasReferences(objectName, null, new[] { objectID });
        }

        /// <summary>
        /// Checks to see if the specified item has any references in the database, excluding references found from the list provided.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="excludedReferences"></param>
        /// <param name="objectID"></param>
        /// <returns>True, if the item has non-excluded references in the database.  False, otherwise.</returns>
        public bool FlatItemHasReferences(string objectName, string[] excludedReferences, int objectID)
        {
            return FlatItemHasReferences(objectName, excludedReferences, new[] { objectID });
        }

        /// <summary>
        /// Checks to see if the specified items are referenced in the database.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool FlatItemHasReferences(string objectName, params int[] ids)
        {
            return FlatItemHasReferences(objectName, null, ids);
        }

        /// <summary>
        /// Checks to see if the specified items have any references in the database, excluding references found from the list provided.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="excludedReferences"></param>
        /// <param name="ids"></param>
        /// <returns>True, if the items have non-excluded references in the database.  False, otherwise.</returns>
        public bool FlatItemHasReferences(string objectName, string[] excludedReferences, params int[] ids)
        {
            return IsReferencedByItemInDB(objectName, excludedReferences, ids);
        }

        private static bool IsReferencedByItemInDB(string objectName, string[] excludedReferences, params int[] ids)
        {
            // Suppress keeps the reference lookup out of any ambient transaction the caller has
            // open.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Without exclusions a plain yes/no lookup is enough. With exclusions,
                // per-reference counts are needed so that excluded keys can be filtered out.
                if (null == excludedReferences)
                    return MetadataClient.GetInstance().IsItemReferenced(IdentityUtils.GetCurrentUserConnectionID(), objectName, ids);

                else
                {
                    var result = MetadataClient.GetInstance().GetReferencesToObject(IdentityUtils.GetCurrentUserConnectionID(), objectName, ids);
                    return CheckReferencesForExclusions(result, excludedReferences);
                }
            }
        }
        /// <summary>
        /// Checks if the provided dictionary has at least 1 reference with a positive count whose key is not one of the excludedReferences.
        /// </summary>
        /// <param name="referenceCounts"></param>
        /// <param name="excludedReferences"></param>
        /// <returns></returns>
        private static bool CheckReferencesForExclusions(Dictionary<string,int> referenceCounts, string[] excludedReferences)
        {
            // Keys are compared with default string equality, which is exact and case-sensitive.
            // Example: counts {"Risk": 2, "Audit": 0} with "Risk" excluded gives false, because
            // Audit's count is zero.
            var refs = from x in referenceCounts
                       where x.Value > 0 && !excludedReferences.Contains(x.Key)
                       select x;

            // True when at least one reference that is not excluded has a positive count.
            return refs.Count() > 0;
        }

        /// <summary>
        /// Post-order walk: every child is evaluated before its parent, so CanDeleteAllChildren
        /// sees the children's results. Each visited node can cost one database lookup.
        /// </summary>
        private static void CheckChild(ref HierarchicalItem item, string objectName, string[] excludedReferences)
        {
            for (HierarchicalItem h = item.FirstChild; h != null; h = h.NextSibling)
                CheckChild(ref h, objectName, excludedReferences);
            // The && short-circuits: when CanDeleteAllChildren is false, the database lookup for
            // this item is skipped and the item is marked as not deletable.
            item.CanDelete = item.CanDeleteAllChildren && !IsReferencedByItemInDB(objectName, excludedReferences, item.ID);
        }
    }
}
