/*
 * A concrete X axis value of a risk assessment matrix, marked as a child object in its
 * constructor, after a fetch and in ApplySecurity. After a fetch, TempID is set to the stored ID
 * so collection lookups by TempID can find saved items. GetServerObject finds the matching saved
 * item in the parent RiskAssessmentMatrix's X value collection.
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
    public class MatrixXValue : MatrixXValueBase<MatrixXValue>
    {
        #region "FIELD DECLARATIONS"

        /// <summary>
        /// new int() is 0, so TempID is 0 until it is assigned or a fetch sets it.
        /// </summary>
        private int mTempID = new int();

        #endregion

        #region "BUSINESS METHODS"

        public MatrixXValue() 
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
            // After a fetch TempID equals the stored ID, so an item with ID 12 is found by
            // ItemByTempID(12).
            mTempID = ID;
            MarkAsChild();
        }

        #endregion

        #region "FACTORY METHODS"

        public static MatrixXValue NewMatrixXValue()
        {
            MatrixXValue matrixXValue = new MatrixXValue();
            // The constructor has already marked the item as a child; this repeats that mark.
            matrixXValue.MarkAsChild();
            return matrixXValue;
        }

        public static MatrixXValue GetMatrixXValue(Csla.Data.SafeDataReader reader)
        {
            MatrixXValue MatrixXValue = new MatrixXValue();
            // The false flag has no effect, because the base Fetch always reads by column name.
            MatrixXValue.Fetch(reader, false);
            return MatrixXValue;
        }

        public static MatrixXValue GetMatrixXValue(int id)
        {
            return (MatrixXValue)Session.Instance().GetObject(new DefaultCriteria(id, typeof(MatrixXValue)));
        }
        #endregion

        #region "DATA ACCESS"

        protected override void ApplySecurity()
        {
            // Viewing is always allowed, and the child mark is applied again here.
            mCanView = true;
            MarkAsChild();
        }

        #endregion

        #region "PRIVATE METHODS"

        public override string ToString()
        {
            // Returns the name, so displaying the item shows its name.
            return mName;
        }
        #endregion

        protected override MatrixXValue GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // A parent with a negative ID gives null. Otherwise the parent is cast to
            // RiskAssessmentMatrix and searched for this item's ID.
            if (parentServerObject.ID >= 0)
                return ((RiskAssessmentMatrix)parentServerObject).MatrixXValuesCollection.ItemByID(ID);

            return null;
        }
    }
}
