/*
 * A concrete Y axis value of a risk assessment matrix, marked as a child in its constructor, after
 * a fetch and in ApplySecurity. A fetch copies the stored ID into TempID for lookups by TempID.
 * GetServerObject looks the item up by ID in the parent RiskAssessmentMatrix's Y value collection.
 */
using System;
using OblaVo.Bacchus.DataAccess;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    public class MatrixYValue : MatrixYValueBase<MatrixYValue>
    {
        /// <summary>
        /// 0 until assigned or set by a fetch.
        /// </summary>
        private int mTempID;

        #region "BUSINESS RULES & PROPERTIES"
        public MatrixYValue() 
        {
            MarkAsChild();
        }

        public int TempID
        {
            get { return mTempID; }
            set { mTempID = value; }
        }

        protected override void AfterFetch()
        {
            base.AfterFetch();
            // Fetched items get TempID equal to their database ID, so an item with ID 7 answers
            // ItemByTempID(7).
            mTempID = ID;
            MarkAsChild();
        }
        #endregion

        #region "FACTORY METHODS"

        public static MatrixYValue NewMatrixYValue()
        {
            MatrixYValue matrixYValue = new MatrixYValue();
            // Repeats the child mark the constructor has already set.
            matrixYValue.MarkAsChild();
            return matrixYValue;
        }

        public static MatrixYValue GetMatrixYValue(Csla.Data.SafeDataReader reader)
        {
            MatrixYValue MatrixYValue = new MatrixYValue();
            // The false flag is ignored by the base Fetch, which reads by column name.
            MatrixYValue.Fetch(reader, false);
            return MatrixYValue;
        }

        public static MatrixYValue GetMatrixYValue(int id)
        {
            return (MatrixYValue)Session.Instance().GetObject(new DefaultCriteria(id, typeof(MatrixYValue)));
        }
        #endregion

        #region "DATA ACCESS"
        protected override void ApplySecurity()
        {
            MarkAsChild();
            // Viewing is always permitted for Y values.
            mCanView = true;
        }
        #endregion

        #region "PRIVATE METHODS"
        public override string ToString()
        {
            // The name is what a display of the item shows.
            return mName;
        }
        #endregion

        protected override MatrixYValue GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Null for a parent with a negative ID. Otherwise the parent is treated as a
            // RiskAssessmentMatrix and searched by this item's ID.
            if(parentServerObject.ID >= 0)
                return ((RiskAssessmentMatrix)parentServerObject).MatrixYValuesCollection.ItemByID(ID);

            return null;
        }
    }
}
