using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Provides a collection for sorting, filtering, and searching ApprovalCycle objects.
    /// </summary>
    public class SubmittedApprovalCycleFilteredList : CSLA.FilterableCollectionBase, ITypedList
    {
        /// <summary>
        /// Returns a SubmittedApprovalCycleFilteredList over the supplied approval cycles.
        /// </summary>
        public SubmittedApprovalCycleFilteredList(ApprovalCyclesCollection approvalCycles)
            : base(approvalCycles)
        {
            SetupFilters();
        }

        /// <summary>
        /// Activates the filters below.
        /// </summary>
        private void SetupFilters()
        {
            // Only approval cycles whose StatusID falls in the range 2 to 4 appear in this list.
            Filters.Add(new CSLA.LongInRangeComparer("StatusID", (long)ApprovalCycleStatus.Submitted, (long)ApprovalCycleStatus.Completed));
        }

        #region ITypedList

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Columns come from the ApprovalCycle type rather than from an item, so bound views
            // keep their columns even when the filter leaves the list empty.
            return TypeDescriptor.GetProperties(typeof(ApprovalCycle));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }
        #endregion
    }
}
