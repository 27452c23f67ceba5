/*
 * Holds the cells of one risk assessment matrix as a list of child cell objects. The list is
 * created empty, loaded through the session using the owning object's ID, or filled directly from
 * a reader, and each row becomes a MatrixCell read by column name. ItemByPosition finds a cell by
 * its X and Y axis value IDs.
 */
using System;
using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class MatrixCellsCollection : BacchusBusinessListBase<MatrixCellsCollection, MatrixCell>
    {
        #region " constructors methods and business methods "

        private MatrixCellsCollection() { }

        /// <summary>
        /// Creates a child cell, appends it and returns it so the caller can set its axis and value
        /// fields.
        /// </summary>
        public MatrixCell AddNewMatrixCell()
        {
            MatrixCell matrixCell = MatrixCell.NewMatrixCell();
            this.Add(matrixCell);
            return matrixCell;
        }




        internal static MatrixCellsCollection NewMatrixCellsCollection()
        {
            return new MatrixCellsCollection();
        }

        internal static MatrixCellsCollection GetMatrixCellsCollection(IBacchusGenericBusinessBase parent)
        {

            // Only the parent's ID goes into the criteria.
            return (MatrixCellsCollection)Bacchus.Core.Components.Session.Instance().GetList(
                new BacchusBusinessListBase<MatrixCellsCollection, MatrixCell>.DefaultCriteria
                    (parent.ID, typeof(MatrixCellsCollection)));
        }


        internal static MatrixCellsCollection GetMatrixCellsCollection(SafeDataReader reader)
        {
            MatrixCellsCollection matrixCells = new MatrixCellsCollection();
            matrixCells.Fetch(reader);
            return matrixCells;
        }





        /// <summary>
        /// Each row is turned into a cell through MatrixCell.GetMatrixCell, which reads by column
        /// name.
        /// </summary>
        protected override MatrixCell PopulateChildObject(SafeDataReader reader)
        {
            return MatrixCell.GetMatrixCell(reader);
        }


        protected override string FetchSprocName
        {
            get { return "SelectRiskAssessmentMatrixCellsByPK"; }
        }

        #endregion

		/// <summary>
		/// Linear scan that returns the first cell whose two IDs both match, or null; for example
		/// xID 3 and yID 5 match a cell with MatrixXValueID 3 and MatrixYValueID 5, but not one
		/// with 5 and 3.
		/// </summary>
		public MatrixCell ItemByPosition(int xID, int yID)
		{
			foreach (MatrixCell cell in this)
			{
				if (cell.MatrixXValueID == xID && cell.MatrixYValueID == yID )
				{
					return cell;
				}
			}

			return null;
		}
    }
}
