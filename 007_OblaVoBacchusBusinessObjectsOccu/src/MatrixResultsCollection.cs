/*
 * Keeps the matrix results belonging to one parent, loaded either through the session by the
 * parent's ID or row by row from an open reader. New items come from AddNewMatrixResult or from
 * binding-driven adds in OnAddingNew. OnAddingNew stamps each new item with a negative TempID
 * taken from a running counter. Lookups by name or TempID scan the list and return the first match
 * or null. Removals raise a "MatrixResultRemoved" notification carrying the removed item.
 */
using System;
using System.ComponentModel;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
	public class MatrixResultsCollection : BacchusBusinessListBase<MatrixResultsCollection, MatrixResult>
    {
        #region "BUSINESS METHODS"

        /// <summary>
        /// Counts binding-driven adds for this collection instance. Nothing here resets it, so each
        /// TempID it produces is used once.
        /// </summary>
        private int counter;

        /// <summary>
        /// Private, so instances come only from the static factory methods.
        /// </summary>
        private MatrixResultsCollection()
        {
		}



        #region "FIND METHODS"

        public MatrixResult ItemByName(string name)
        {
            foreach (MatrixResult matrixResult in this)
            {
                // String equality is exact and case-sensitive. Only the first item with the name
                // is returned, and null when none matches.
                if (matrixResult.Name == name)
                {
                    return matrixResult;
                }
            }

            return null;
        }

        public MatrixResult ItemByTempID(int id)
        {
            foreach (MatrixResult matrixResult in this)
            {
                // Returns the first item with this TempID, or null if there is none.
                if (matrixResult.TempID == id)
                {
                    return matrixResult;
                }
            }

            return null;
        }


        #endregion


        public MatrixResult AddNewMatrixResult()
        {
            // Unlike OnAddingNew, this path assigns no TempID.
            MatrixResult matrixResult = MatrixResult.NewMatrixResult();
            Add(matrixResult);
            return matrixResult;
        }

        #endregion // BUSINESS METHODS

        #region FACTORY METHODS

        internal static MatrixResultsCollection NewMatrixResultsCollection()
        {
            return new MatrixResultsCollection();
        }

        internal static MatrixResultsCollection GetMatrixResultsCollection(IBacchusGenericBusinessBase parent)
        {
            // The session loads the list using the parent's ID as criteria.
            return (MatrixResultsCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(MatrixResultsCollection)));
        }

        internal static MatrixResultsCollection GetMatrixResultsCollection(Csla.Data.SafeDataReader reader)
        {
            MatrixResultsCollection obj = new MatrixResultsCollection();
            // Each row becomes a child through PopulateChildObject.
            obj.Fetch(reader);
            return obj;
        }

        #endregion // FACTORY METHODS

        #region "DATA ACCESS"

        protected override void OnAddingNew(System.ComponentModel.AddingNewEventArgs e)
        {
            base.OnAddingNew(e);

            // The first add gets TempID -1, the second -2, and so on.
            counter++;
            MatrixResult MatrixResult = MatrixResult.NewMatrixResult();
            MatrixResult.TempID = -counter;
            e.NewObject = MatrixResult;
        }

        protected override MatrixResult PopulateChildObject(Csla.Data.SafeDataReader reader)
        {
            return MatrixResult.GetMatrixResult(reader);
        }

        /// <summary>
        /// Name of the stored procedure to use for the fetch
        /// operation.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectMatrixResultsByRiskAssessmentMatrixID"; }
        }

        /// <summary>
        /// Removes the item at the given index and notifies observers of the removal.
        /// </summary>
        /// <param name="index">The index of the item that was removed.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal so it can still be passed to the notification
            // afterwards.
            MatrixResult matrixResult = this[index];
            base.RemoveItem(index);
            Notify("MatrixResultRemoved", matrixResult);
        }
        #endregion // DATA ACCESS

    }
}
