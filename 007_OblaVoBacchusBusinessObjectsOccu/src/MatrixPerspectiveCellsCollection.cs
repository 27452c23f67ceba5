using System;
using System.Collections.Generic;
using System.ComponentModel;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla;
using Csla.Data;

using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Editable List

    /// <summary>
    /// This class is an implementation of a matrix cell collection.
    /// </summary>
    [Serializable]
    public class MatrixPerspectiveCellsCollection : BacchusBusinessListBase<MatrixPerspectiveCellsCollection, MatrixPerspectiveCell>
    {
        #region Members

        // We need a counter for temporary IDs for new child objects
        // This enables us to blindly replace collections in our client application without worrying
        // about whether there are existing child objects that are no longer in the replacement collection.
        int counter = 0;

        #endregion

        #region Constructor
        
        private MatrixPerspectiveCellsCollection()
        {
            // Private constructor forces use of a factory method
        }

        #endregion



        #region Public Methods

        /// <summary>
        /// Adds a cell built by the factory directly, so it keeps the temporary ID 0 and gets none
        /// from the counter.
        /// </summary>
        public MatrixPerspectiveCell AddNewMatrixPerspectiveCell()
        {
            MatrixPerspectiveCell newCell = MatrixPerspectiveCell.NewMatrixPerspectiveCell();
            this.Add(newCell);
            return newCell;
        }


        #endregion

        #region Overridden Methods

        // MUST override the OnAddingNew to ensure we provide temp IDs whenever a new child object is built
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);

            // Increment the temporary ID counter and use it in the new child object
            counter++;
            MatrixPerspectiveCell matrixPerspectiveCell = MatrixPerspectiveCell.NewMatrixPerspectiveCell();
            matrixPerspectiveCell.TempID = -counter;
            e.NewObject = matrixPerspectiveCell;
        }


        #endregion

        #region Factory Methods

        /// <summary>
        /// A factory method to create a new Matrix Perspective Cells collection.
        /// </summary>
        /// <returns>A new MatrixPerspectiveCellsCollection object</returns>
        internal static MatrixPerspectiveCellsCollection NewMatrixPerspectiveCellsCollection()
        {
            return new MatrixPerspectiveCellsCollection();
        }

        /// <summary>
        /// Loads every cell for the given parent matrix ID through the session.
        /// </summary>
        internal static MatrixPerspectiveCellsCollection GetMatrixPerspectiveCellsCollection(IBacchusGenericBusinessBase parent)
        {
            MatrixPerspectiveCellsCollection matrixPerspectiveCellCollection
                = OblaVo.Bacchus.Core.Components.Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(MatrixPerspectiveCellsCollection)))
                    as MatrixPerspectiveCellsCollection;

            return matrixPerspectiveCellCollection;
        }

        internal static MatrixPerspectiveCellsCollection GetMatrixPerspectiveCellsCollection(SafeDataReader reader)
        {
            MatrixPerspectiveCellsCollection matrixPerspectiveCellCollection = new MatrixPerspectiveCellsCollection();
            matrixPerspectiveCellCollection.Fetch(reader);
            return matrixPerspectiveCellCollection;
        }

        protected override MatrixPerspectiveCell PopulateChildObject(SafeDataReader reader)
        {
            return MatrixPerspectiveCell.GetMatrixPerspectiveCell(reader);
        }

        #endregion
        /// <summary>
        /// Returns the first cell whose Y value ID matches, or null when none does; the argument is
        /// a Y value ID, not an index.
        /// </summary>
        public MatrixPerspectiveCell ItemByPosition(int yID)
        {
            foreach (MatrixPerspectiveCell cell in this)
            {
                if (cell.MatrixYValueID == yID)
                {
                    return cell;
                }
            }

            return null;
        }
    }

    #endregion
}
