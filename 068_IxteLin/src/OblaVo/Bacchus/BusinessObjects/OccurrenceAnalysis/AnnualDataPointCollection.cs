using System;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis
{
	/// <summary>
	/// The years of one data set (editable child collection).
	/// </summary>
	[Serializable()]
	public class AnnualDataPointCollection : BacchusBusinessListBase<AnnualDataPointCollection, AnnualDataPoint>
	{
		private AnnualDataPointCollection() { }

		/// <summary>
		/// Figures per year for new points, set by the owning data set from its type.
		/// </summary>
		internal int ItemCount { get; set; }

		/// <summary>
		/// The new point gets ItemCount figures. ItemCount is 0 until the owner sets it, which the
		/// data set's DataPoints getter does on every access.
		/// </summary>
		public AnnualDataPoint AddNewAnnualDataPoint(int year)
		{
			AnnualDataPoint point = AnnualDataPoint.NewAnnualDataPoint(year, ItemCount);
			Add(point);
			return point;
		}

		internal static AnnualDataPointCollection NewAnnualDataPointCollection()
		{
			return new AnnualDataPointCollection();
		}

		/// <summary>
		/// Loads the points by the parent's ID, for lazy loading.
		/// </summary>
		internal static AnnualDataPointCollection GetAnnualDataPointCollection(IBacchusGenericBusinessBase parent)
		{
			return (AnnualDataPointCollection)Session.Instance().GetList(
				new DefaultCriteria(parent.ID, typeof(AnnualDataPointCollection)));
		}

		/// <summary>
		/// Reads the points from the reader's current result set, so the caller must already be
		/// positioned on it.
		/// </summary>
		internal static AnnualDataPointCollection GetAnnualDataPointCollection(SafeDataReader reader)
		{
			AnnualDataPointCollection points = new AnnualDataPointCollection();
			points.Fetch(reader);
			return points;
		}

		protected override AnnualDataPoint PopulateChildObject(SafeDataReader reader)
		{
			return AnnualDataPoint.GetAnnualDataPoint(reader);
		}

		protected override string FetchSprocName
		{
			get { return "SelectAnnualDataPointsByOccurrenceOperationalDataSetID"; }
		}
	}
}
