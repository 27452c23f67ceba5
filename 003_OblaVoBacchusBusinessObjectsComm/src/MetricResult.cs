using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Represents the result of a metric query on a given data element
	/// </summary>
	[Serializable()]
	public class MetricResult
	{
		#region PrivateAttributes
		private MetricResultList mMetricResultList;
		private int mCount;
		#endregion

		#region PublicProperties

		/// <summary>
		/// Contains a list of sub elements the result is associated with. This may occur 
		/// during metric calculations that span multiple elements
		/// </summary>
		public MetricResultList MetricResultList
		{
			get{ return mMetricResultList; }
			set{ mMetricResultList = value; }
		}
		/// <summary>
		/// The ID of the result element
		/// </summary>
		private int mID = -1;

		/// <summary>
		/// The name of the result element
		/// </summary>
		private string mName = String.Empty;		
		#endregion
	

		#region Constructors

		/// <summary>
		/// Creates a new instance of an empty MetricResult
		/// </summary>
		public MetricResult()
		{
			// The sub-result list always starts empty, never null, unless it is replaced later.
			MetricResultList = new MetricResultList();
		}
		
		/// <summary>
		/// Creates a new instance of a MetricResult with the given key, name and count.
		/// </summary>
		public MetricResult(int id, string name, int count) : this()
		{
			ID = id;
			Name = name;
			Count = count;
		}

		#endregion
		#region PublicProperties

		/// <summary>
		/// Gets/Sets the ID of the element the metric is applied to
		/// </summary>
		public int ID
		{
			get{ return mID;}
			set{ mID = value;}
		}

		/// <summary>
		/// Gets/Sets the name of the element the metric applies to
		/// </summary>
		public string Name
		{
			get{ return mName;}
			set{ mName = value; }
		}

		/// <summary>
		/// Gets/Sets the result value of the metric
		/// </summary>
		public int Count
		{
			get{ return mCount;}
			set{ mCount = value; }
		}
		#endregion
	}
}
