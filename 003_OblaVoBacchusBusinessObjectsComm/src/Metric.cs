using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// The result of examining a measurement on some data with a baseline, exepected value and a threshold
	/// </summary>
    [Serializable()]
	public class Metric
	{
		private IMetricResult mMetricResult;
		private string mDescription;
		private int mWorkloadMetricID;

		/// <summary>
		/// The result of the metric objective, workload metric and data model specific comparison
		/// </summary>
		public IMetricResult MetricResult
		{
			get{ return mMetricResult;}
			set{mMetricResult = value;}
		}

		/// <summary>
		/// The associated metric from the Metric Objective Element
		/// </summary>
		public int WorkloadMetricID
		{
			get{ return mWorkloadMetricID;}
			set{mWorkloadMetricID = value;}
		}

		/// <summary>
		/// A textual description of the metric being measured
		/// </summary>
		public string Description
		{
			get{ return mDescription;}
			set{mDescription = value;}
		}

		public override string ToString()
		{
			// Prints as "[ID]: result"; a null result leaves the text after the colon empty.
			return string.Format("[{0}]: {1}", this.WorkloadMetricID, this.MetricResult );
		}
	}
}
