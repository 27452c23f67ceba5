using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Simple group result data list wrapper - member of interface: ISimpleGroupMetricResult
    /// </summary>
    public interface ISimpleGroupMetricResultDataList : IEnumerable
    {
        /// <summary>Returns the amount of items in the metric</summary>
        int Count { get; }


        /// <summary>Adds a metric result data object to the current data set</summary>
        ISimpleGroupMetricResultData Add(int ID, string name, int count);

        /// <summary>Returns a metric result data object matching the ID passed in the argument, null if not found</summary>
        ISimpleGroupMetricResultData GetGroupMetricResultDataByID(int ID);

    }
}
