using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Compound group result data list wrapper - member of interface: ICompoundGroupMetricResult
    /// </summary>
    public interface ICompoundGroupMetricResultDataList : IEnumerable
    {
        /// <summary>
        /// Adds a compound group entry with the given ID and name, and returns it.
        /// </summary>
        ICompoundGroupMetricResultData Add(int ID, string name);
        ICompoundGroupMetricResultData GetGroupMetricResultDataByID(int ID);
    }
}
