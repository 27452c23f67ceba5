using System;
using Csla.Data;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis
{
	/// <summary>
	/// All operational data sets.
	/// </summary>
	[Serializable()]
	public class OccurrenceOperationalDataSetList : BacchusRootListBase<OccurrenceOperationalDataSetList, OccurrenceOperationalDataSet>
	{
		private OccurrenceOperationalDataSetList() { }

		public static OccurrenceOperationalDataSetList NewOccurrenceOperationalDataSetList()
		{
			return new OccurrenceOperationalDataSetList();
		}

		public static OccurrenceOperationalDataSetList GetOccurrenceOperationalDataSetList()
		{
			// A null condition fetches every data set.
			return GetOccurrenceOperationalDataSetList(null);
		}

		public static OccurrenceOperationalDataSetList GetOccurrenceOperationalDataSetList(Condition searchCondition)
		{
			return (OccurrenceOperationalDataSetList)Session.Instance().GetList(
				new DefaultCriteria(searchCondition, typeof(OccurrenceOperationalDataSetList)));
		}

		protected override FieldCollection GetSelectFields()
		{
			// The select fields are shared with the data set, so the index-based read in
			// PopulateObject matches this column order.
			return OccurrenceOperationalDataSet.GetSelectProperties();
		}

		protected override OccurrenceOperationalDataSet PopulateObject(SafeDataReader reader)
		{
			// Rows are read by index, which depends on the column order from GetSelectFields.
			return OccurrenceOperationalDataSet.GetOccurrenceOperationalDataSet(reader);
		}

		protected override OccurrenceOperationalDataSetList GetNewList()
		{
			return NewOccurrenceOperationalDataSetList();
		}

		protected override string GetFetchContext()
		{
			return "OccurrenceOperationalDataSet";
		}
	}
}
