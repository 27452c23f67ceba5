/*
 * A matrix result as a child object, adding a TempID that equals the ID after a fetch and, when
 * assigned, rewrites the ID as well. Instances load from a reader by column name or by ID through
 * the session, and GetServerObject maps one to the result with the same ID in a server-side
 * matrix.
 */
using System;

using Csla;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;


using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class MatrixResult : MatrixResultBase<MatrixResult>
    {
        public MatrixResult()
        {
            MarkAsChild();
        }

		private int mTempID;
		#region " Overrides "

		protected override void AfterFetch()
		{
			base.AfterFetch();
			// After loading, TempID starts equal to the fetched ID.
			this.mTempID = this.ID;
		}

		/// <summary>
		/// Setting TempID also calls SetID with the same value, so the two stay equal; for example
		/// TempID = -3 sets the ID to -3 too.
		/// </summary>
		public int TempID
		{
			set
			{
				this.mTempID = value;
				this.SetID(value);
			}
			get
			{
				return mTempID;
			}
		}

		#endregion

		public static MatrixResult NewMatrixResult()
        {
			MatrixResult obj = new MatrixResult();
			obj.MarkAsChild();
            return new MatrixResult();
        }

        public static MatrixResult GetMatrixResult(Csla.Data.SafeDataReader reader)
        {
            MatrixResult newObject = new MatrixResult();
            // Passing true makes the fields be read by column name.
            newObject.Fetch(reader, true);

            return newObject;
        }

        public static MatrixResult GetMatrixResult(int id)
        {
            return (MatrixResult)Bacchus.Core.Components.Session.Instance().GetObject(
                new BacchusBusinessBase<MatrixResult>.DefaultCriteria(id, typeof(MatrixResult)));
        }

		/// <summary>
		/// Grants view rights unconditionally and marks the object as a child again.
		/// </summary>
		protected override void ApplySecurity()
		{
			mCanView = true;

			MarkAsChild();
		}

		protected override MatrixResult GetServerObject(
			OblaVo.Bacchus.BusinessObjects.Core.IBacchusGenericBusinessBase parentServerObject)
		{
			// A parent with a negative ID gives null, and no lookup is made.
			if (parentServerObject.ID < 0)
				return null;

			RiskAssessmentMatrix matrix = 
				parentServerObject as RiskAssessmentMatrix;

			MatrixResult result = 
				matrix.MatrixResultsCollection.ItemByID(this.ID);

			return result;
		}
    }
    
}
