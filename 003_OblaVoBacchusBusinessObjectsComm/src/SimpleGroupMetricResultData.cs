using System;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// One group of a grouped metric result: the group's ID and name and its member count.
    /// </summary>
    [Serializable]
    public class SimpleGroupMetricResultData : ISimpleGroupMetricResultData
    {
        public SimpleGroupMetricResultData(int ID, string name, int count)
        {
            this.ID = ID;
            Name = name;
            Count = count;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public int Count { get; set; }
    }
}
