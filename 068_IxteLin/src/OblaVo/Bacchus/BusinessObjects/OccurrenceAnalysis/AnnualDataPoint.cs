using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis
{
	/// <summary>
	/// One year of a data set: one figure per month or period. The figures are stored as one
	/// comma-separated column; Total is their sum.
	/// </summary>
	[Serializable()]
	public class AnnualDataPoint : BacchusBusinessBase<AnnualDataPoint>
	{
		private int mYear;
		private int[] mDataItems = new int[0];

		private AnnualDataPoint()
		{
			MarkAsChild();
		}

		public int Year
		{
			get { return mYear; }
		}

		/// <summary>
		/// The figures themselves; writing into the array changes the point without marking it
		/// dirty, so SetDataItem is the way to edit.
		/// </summary>
		public int[] DataItems
		{
			get { return mDataItems; }
		}

		public int Total
		{
			get { return mDataItems.Sum(); }
		}

		public void SetDataItem(int index, int value)
		{
			if (mDataItems[index] != value)
			{
				mDataItems[index] = value;
				PropertyHasChanged("DataItems");
			}
		}

		internal static AnnualDataPoint NewAnnualDataPoint(int year, int itemCount)
		{
			AnnualDataPoint point = new AnnualDataPoint();
			point.mYear = year;
			point.mDataItems = new int[itemCount];
			return point;
		}

		internal static AnnualDataPoint GetAnnualDataPoint(SafeDataReader reader)
		{
			AnnualDataPoint point = new AnnualDataPoint();
			point.Fetch(reader, true);
			return point;
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("OccurrenceOperationalDataSetID"));
			mYear = reader.GetInt32("Year");
			string items = reader.GetString("DataItems");
			mDataItems = items.Length == 0 ? new int[0] : items.Split(',').Select(int.Parse).ToArray();
			base.Fetch(reader, textBased);
		}

		protected override void ReFetch()
		{
			Fetch(ID);
		}

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			Collection<IDataParameter> parameters = new Collection<IDataParameter>();
			if (updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1));
			parameters.Add(ConnectionFactory.GetParameter("OccurrenceOperationalDataSetID", ParentID, -1));
			parameters.Add(ConnectionFactory.GetParameter("Year", mYear, -1));
			parameters.Add(ConnectionFactory.GetParameter("DataItems", string.Join(",", mDataItems), string.Empty));
			return parameters;
		}
	}
}
