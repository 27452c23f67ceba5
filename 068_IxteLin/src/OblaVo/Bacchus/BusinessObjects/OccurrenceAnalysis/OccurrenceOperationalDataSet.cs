using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis
{
	/// <summary>
	/// A named set of operational figures (e.g. hours worked) kept per year, against which
	/// occurrence counts are analysed. Editable root with one child collection of years.
	/// </summary>
	[Serializable()]
	public class OccurrenceOperationalDataSet : BacchusBusinessBase<OccurrenceOperationalDataSet>
	{
		private string mName = string.Empty;
		private string mDescription = string.Empty;
		private OccurrenceOperationalDataSetType mDataSetType;
		/// <summary>
		/// A new data set starts with an empty, loaded collection. A reset sets it to null, and
		/// DataPoints then reloads it.
		/// </summary>
		private AnnualDataPointCollection mDataPoints = AnnualDataPointCollection.NewAnnualDataPointCollection();

		private OccurrenceOperationalDataSet() { }

		#region Properties

		public string Name
		{
			get { return mName; }
			set
			{
				// A change is flagged only when the value differs, so assigning the same name
				// leaves the object unchanged.
				if (value != mName)
				{
					mName = value;
					PropertyHasChanged("Name");
				}
			}
		}

		public string Description
		{
			get { return mDescription; }
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					PropertyHasChanged("Description");
				}
			}
		}

		/// <summary>
		/// Set when the data set is created; it decides how many items each year holds.
		/// </summary>
		public OccurrenceOperationalDataSetType DataSetType
		{
			get { return mDataSetType; }
		}

		public AnnualDataPointCollection DataPoints
		{
			get
			{
				// Null means the points are not loaded yet. They are fetched by this data set's ID
				// on first access.
				if (mDataPoints == null)
				{
					mDataPoints = AnnualDataPointCollection.GetAnnualDataPointCollection(this);
					mDataPoints.CompleteLazyLoad(this);
				}
				// This is set on every access, so points added through the collection get 12 or 13
				// figures from the current type.
				mDataPoints.ItemCount = ItemCount;
				return mDataPoints;
			}
		}

		/// <summary>
		/// 12 months or 13 periods a year.
		/// </summary>
		internal int ItemCount
		{
			// Every type other than Periods counts as 12, including an undefined value cast from
			// the database.
			get { return mDataSetType == OccurrenceOperationalDataSetType.Periods ? 13 : 12; }
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// The type is fixed here, because DataSetType has no setter.
		/// </summary>
		public static OccurrenceOperationalDataSet NewOccurrenceOperationalDataSet(OccurrenceOperationalDataSetType dataSetType)
		{
			OccurrenceOperationalDataSet dataSet = new OccurrenceOperationalDataSet();
			dataSet.mDataSetType = dataSetType;
			return dataSet;
		}

		public static OccurrenceOperationalDataSet GetOccurrenceOperationalDataSet(int id)
		{
			return (OccurrenceOperationalDataSet)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceOperationalDataSet)));
		}

		internal static OccurrenceOperationalDataSet GetOccurrenceOperationalDataSet(SafeDataReader reader)
		{
			OccurrenceOperationalDataSet dataSet = new OccurrenceOperationalDataSet();
			// false selects the index-based read, which relies on the column order of
			// GetSelectProperties.
			dataSet.Fetch(reader, false);
			return dataSet;
		}

		#endregion

		#region Data Access

		/// <summary>
		/// The order here must match the index-based fetch.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = new FieldCollection();
			fields.Add(new Field("OccurrenceOperationalDataSet.ID"));
			fields.Add(new Field("OccurrenceOperationalDataSet.Name"));
			fields.Add(new Field("OccurrenceOperationalDataSet.Description"));
			fields.Add(new Field("OccurrenceOperationalDataSet.DataSetType"));
			return fields;
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// The text-based read goes by column name. The other read takes ordinals 0 to 3 in the
			// order of GetSelectProperties.
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				mDescription = reader.GetString("Description");
				mDataSetType = (OccurrenceOperationalDataSetType)reader.GetInt32("DataSetType");
			}
			else
			{
				SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				mDescription = reader.GetString(2);
				mDataSetType = (OccurrenceOperationalDataSetType)reader.GetInt32(3);
			}
			base.Fetch(reader, textBased);
		}

		/// <summary>
		/// The years follow the data set's row as the next result set.
		/// </summary>
		protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
		{
			// NextResult moves past the data set's row so that the collection reads the points'
			// result set.
			reader.NextResult();
			mDataPoints = AnnualDataPointCollection.GetAnnualDataPointCollection(reader);
		}

		protected override void ResetChildCollections()
		{
			// Setting the points to null forces a lazy reload through DataPoints on the next
			// access.
			mDataPoints = null;
		}

		protected override void ReFetch()
		{
			Fetch(ID);
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Points that were never loaded stay null and have nothing to save.
			if (mDataPoints != null)
				mDataPoints.Update(this, args);
		}

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			Collection<IDataParameter> parameters = new Collection<IDataParameter>();
			// Only an update sends the ID, because an insert has none yet.
			if (updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1));
			parameters.Add(ConnectionFactory.GetParameter("Name", mName, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("Description", mDescription, string.Empty));
			// The type is stored as its integer value, which Fetch casts back.
			parameters.Add(ConnectionFactory.GetParameter("DataSetType", (int)mDataSetType, -1));
			return parameters;
		}

		#endregion
	}
}
