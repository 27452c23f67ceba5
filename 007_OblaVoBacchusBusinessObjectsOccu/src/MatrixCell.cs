/*
 * Concrete risk assessment matrix cell built on the shared cell base, marked as a child of its
 * matrix by every constructor call. It can be created empty, loaded from a reader by column names,
 * or fetched by ID through the session, and GetServerObject maps it to the cell with the same ID
 * in a server-side matrix.
 */
using System;

using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;

using OblaVo.Bacchus;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;



namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class MatrixCell : MatrixCellBase<MatrixCell>
    {
        #region " constructors methods and business methods "


        public MatrixCell()
        {
            MarkAsChild();
        }

        public static MatrixCell NewMatrixCell()
        {
            MatrixCell _matrixCell = new MatrixCell();
            _matrixCell.MarkAsChild();
            return _matrixCell;
        }


        public static MatrixCell GetMatrixCell(Csla.Data.SafeDataReader reader)
        {
            MatrixCell _matrixCell = new MatrixCell();
            // Passing true makes the fields be read by column name rather than by ordinal.
            _matrixCell.Fetch(reader, true);
            return _matrixCell;
        }

        public static MatrixCell GetMatrixCell(int id)
        {
            return (MatrixCell)Bacchus.Core.Components.Session.Instance().GetObject(
                new BacchusBusinessBase<MatrixCell>.DefaultCriteria(id, typeof(MatrixCell)));
        }


        /// <summary>
        /// Grants view rights unconditionally and marks the object as a child again.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;
        
            MarkAsChild();
        }


        #endregion

		/// <summary>
		/// Finds the counterpart by this cell's ID in the parent matrix's cell collection; what an
		/// unmatched ID returns is left to ItemByID.
		/// </summary>
		protected override MatrixCell GetServerObject(
			OblaVo.Bacchus.BusinessObjects.Core.IBacchusGenericBusinessBase parentServerObject)
		{
			RiskAssessmentMatrix matrix = (parentServerObject as RiskAssessmentMatrix);

			MatrixCell cell = 
					matrix.MatrixCellsCollection.ItemByID(this.ID);

			return cell;
		}

	}
}
