/*
 * Declares a securable business object for a number sequence, with a display value, editable
 * prefix and suffix, the items that reference it, their count, and whether it may be edited or
 * deleted.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;


namespace OblaVo.Bacchus.BusinessObjects.Core.NumberSequences
{
    public interface INumberSequence : IBacchusGenericBusinessBase, ISecurable
    {
        string DisplayValue { get; }

        string Prefix { get; set; }

        string Suffix { get; set; }

        bool HasSuffix { get; }

        void LoadReferencedItems();

        IAssignedReferenceItemsCollection ReferencedItems { get; }

        int ReferencedItemCount { get; }
        bool CanDelete { get; }

        bool CanEdit { get; }


    }
}
