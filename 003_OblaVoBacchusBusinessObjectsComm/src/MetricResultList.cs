using System;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// A list of MetricResult Elements
	/// </summary>
	[Serializable()]
	public class MetricResultList : CollectionBase
	{
		#region Constructors
		/// <summary>
		/// creates a new instance of an empty MetricResultList
		/// </summary>
		public MetricResultList()
		{
		}
		#endregion

		#region Publicmethods

		/// <summary>
		/// Adds a new MetricResult with the given ID, name and count to the end of the list
		/// </summary>
		public MetricResult Add(int id, string name, int count)
		{
			MetricResult metricResult= new MetricResult(id, name, count);
			List.Add(metricResult);
			return metricResult;
		}

		/// <summary>
		/// Adds a MetricResult to the Metric ResultList
		/// </summary>
		public void Add(MetricResult metricResult)
		{
			List.Add(metricResult);
		}

		#endregion

		/// <summary>
		/// Gets the MetricResult at the given index
		/// </summary>
		public MetricResult this[int index]
		{
			get{ return List[index] as MetricResult;}
		}
	}
}
