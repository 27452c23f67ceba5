/*
 * Extension methods on Audit used when raising occurrences and incidents. GetRaiseAsOccIncident
 * reads the audit's RaiseAsOccIncident flag and treats a null audit as false.
 * GetClassificationItems groups the IDs of the audit's scope items under a classification list ID
 * chosen from each item's ScopeItemType. When a checklist question is passed, its area-of-standard
 * items are merged into the area-of-standard list. GetClassificaitionListId maps each scope item
 * type to one private constant.
 */
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public static class AuditOccurrenceIncidentExtensions
    {
        /// <summary>
        /// Fixed classification list IDs, one per scope item type; GetClassificaitionListId is the
        /// only place they are read.
        /// </summary>
        private const int AssetRegisterID = 2147480099;
        private const int HazardRegisterID = 2147480100;
        private const int RiskID = 2147480101;
        private const int AoSID = 2147480001;
        private const int DepartmentID = 2147480002;
        private const int DocID = 2147480003;
        private const int OtherSubjectID = 2147480007;
        private const int ProcessID = 2147480005;
        private const int SupplierID = 2147480004;
        private const int ProductServiceID = 2147480006;

        public static bool GetRaiseAsOccIncident(this Audit audit)
        {
            return audit != null && audit.RaiseAsOccIncident;
        }

        /// <summary>
        /// Returns a map from list ID to distinct item IDs in first-seen order, e.g. Department
        /// items 5, 5 and 9 plus Risk item 7 give DepartmentID → [5, 9] and RiskID → [7]. Items
        /// that are not AuditScopeItem are skipped by OfType, and audit must not be null.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.IList<int>> GetClassificationItems(this Audit audit, AuditChecklistQuestion question = null)
        {
            var dict = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.IList<int>>();

            foreach (var item in audit.AuditScopeItemsCollection.OfType<AuditScopeItem>())
            {
                var classificationListId = GetClassificaitionListId(item.Type);

                var hasClassification = dict.ContainsKey(classificationListId);

                if (hasClassification && !dict[classificationListId].Contains(item.ID))
                    dict[classificationListId].Add(item.ID);
                else if (!hasClassification)
                    dict.Add(classificationListId, new System.Collections.Generic.List<int> {item.ID});
            }

            if (question == null)
                return dict;

            // Question items go under the same key as AreaOfStandard scope items, so an ID already
            // added from the scope is not repeated.
            var aoSListId = GetClassificaitionListId(ScopeItemType.AreaOfStandard);

            foreach (var item in question.AreaOfStandardsCollection.OfType<AuditChecklistQuestionAreaOfStandard>())
            {
                var hasClassification = dict.ContainsKey(aoSListId);

                if (hasClassification && !dict[aoSListId].Contains(item.ID))
                    dict[aoSListId].Add(item.ID);
                else if (!hasClassification)
                    dict.Add(aoSListId, new System.Collections.Generic.List<int> { item.ID });
            }

            return dict;
        }

        private static int GetClassificaitionListId(ScopeItemType typeId)
        {
            switch (typeId)
            {
                case ScopeItemType.AssetRegister:
                    return AssetRegisterID;
                case ScopeItemType.HazardRegister:
                    return HazardRegisterID;
                case ScopeItemType.Risk:
                    return RiskID;
                case ScopeItemType.AreaOfStandard:
                    return AoSID;
                case ScopeItemType.Department:
                    return DepartmentID;
                case ScopeItemType.Document:
                    return DocID;
                case ScopeItemType.OtherSubject:
                    return OtherSubjectID;
                case ScopeItemType.Process:
                    return ProcessID;
                case ScopeItemType.Supplier:
                    return SupplierID;
                case ScopeItemType.ProductService:
                    return ProductServiceID;
            }

            // Reached only for a ScopeItemType value with no case above, so a new enum member
            // needs its own constant and case here.
            throw new System.Exception("GetClassificaitionListId does not implement a recently added scope item type");
        }
    }
}
