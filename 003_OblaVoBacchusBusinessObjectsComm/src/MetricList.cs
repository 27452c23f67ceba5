using System;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Typed collection of Metric; duplicates and nulls are not checked.
	/// </summary>
	[Serializable()]
	public class MetricList : CollectionBase
	{
		/// <summary>
		/// Constructs a MetricList
		/// </summary>
		public MetricList()
		{
		}

		/// <summary>
		/// Adds a new Metric object with the given WorkkoadMetricID to the MetricList. 
		/// </summary>
		public Metric Add(int workloadMetricID)
		{
			Metric metric = new Metric();
			metric.WorkloadMetricID = workloadMetricID;
			List.Add(metric);
			return metric;
		}

		public void Add(Metric newMetric)
		{
			List.Add(newMetric);
		}

		/// <summary>
		/// Returns the indexed instance of Metric in the MetricList
		/// </summary>
		public Metric this[int index]
		{
			get{ return List[index] as Metric;}
		}
	}
}
