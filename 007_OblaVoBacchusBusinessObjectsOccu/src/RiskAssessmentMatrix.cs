/*
 * Holds a risk assessment matrix built on Csla: X values, Y values and results are linked by a
 * grid of matrix cells, and perspectives are linked to Y values by perspective cells. The
 * factories build preset grids in memory and key every value and cell by a negative temp ID.
 * OnNotification keeps both cell grids in step as values and perspectives are added or removed. On
 * save, DoUpdateChildCollections first saves new or changed values, results and perspectives and
 * re-keys the cells from temp IDs to stored IDs. It then writes deleted cells and the cell
 * collections, and updates the value collections last. BindableMatrix and GetMatrixResult read the
 * grid back for display and lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Garnoro.BusinessObjects.OccurrencesCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Adds preset builders, temp-ID bookkeeping and save ordering on top of
    /// RiskAssessmentMatrixBase; the collection fields it reads are not declared here and come from
    /// that base.
    /// </summary>
    [Serializable]
    public class RiskAssessmentMatrix : RiskAssessmentMatrixBase<RiskAssessmentMatrix>
    {
        protected override SecurableObjectType ObjectType => SecurableObjectType.RiskAssessmentMatrix;

        protected override ModuleKey Module => ModuleKey.AdminOccurrences;

        public int PreviousRevisionTempID { get; set; }

        #region Methods

        /// <summary>
        /// Returns an empty matrix; because the constructor is private, these static methods are
        /// the only way code outside the class can create one.
        /// </summary>
        public static RiskAssessmentMatrix NewRiskAssessmentMatrix()
        {
            return new RiskAssessmentMatrix();
        }

        /// <summary>
        /// Builds an unsaved 5 by 5 matrix with revision 0, axis values named "1" to "5", and three
        /// results, Low, Medium and High, each flagged as a default banding. Each axis value's
        /// TempID is minus its sort order, and ItemByPosition takes the X temp ID first and the Y
        /// temp ID second. So ItemByPosition(-3, -2) is the cell for X "3" and Y "2", which this
        /// method sets to Medium.
        /// </summary>
        public static RiskAssessmentMatrix GetDefaultV6RiskAssessmentMatrix()
        {
            RiskAssessmentMatrix matrix = new RiskAssessmentMatrix();
            matrix.XAxisTitle = "Likelihood";
            matrix.YAxisTitle = "Severity";
            matrix.Revision = 0;

            MatrixXValue value1 = matrix.MatrixXValuesCollection.AddNew();
            value1.Name = "1";
            value1.SortOrder = 1;
            // Sort order 1 gives TempID -1; every ItemByPosition call below relies on this
            // pairing.
            value1.TempID = -value1.SortOrder;
            MatrixXValue value2 = matrix.MatrixXValuesCollection.AddNew();
            value2.Name = "2";
            value2.SortOrder = 2;
            value2.TempID = -value2.SortOrder;
            MatrixXValue value3 = matrix.MatrixXValuesCollection.AddNew();
            value3.Name = "3";
            value3.SortOrder = 3;
            value3.TempID = -value3.SortOrder;
            MatrixXValue value4 = matrix.MatrixXValuesCollection.AddNew();
            value4.Name = "4";
            value4.SortOrder = 4;
            value4.TempID = -value4.SortOrder;
            MatrixXValue value5 = matrix.MatrixXValuesCollection.AddNew();
            value5.Name = "5";
            value5.SortOrder = 5;
            value5.TempID = -value5.SortOrder;

            MatrixYValue yvalue1 = matrix.MatrixYValuesCollection.AddNew();
            yvalue1.Name = "1";
            yvalue1.SortOrder = 1;
            yvalue1.TempID = -yvalue1.SortOrder;
            // Runs after the temp ID is set, so any cell whose Y key is still 0 takes this row's
            // key.
            ResolveYValueID(matrix, yvalue1.TempID);

            MatrixYValue yvalue2 = matrix.MatrixYValuesCollection.AddNew();
            yvalue2.Name = "2";
            yvalue2.SortOrder = 2;
            yvalue2.TempID = -yvalue2.SortOrder;
            ResolveYValueID(matrix, yvalue2.TempID);

            MatrixYValue yvalue3 = matrix.MatrixYValuesCollection.AddNew();
            yvalue3.Name = "3";
            yvalue3.SortOrder = 3;
            yvalue3.TempID = -yvalue3.SortOrder;
            ResolveYValueID(matrix, yvalue3.TempID);
            MatrixYValue yvalue4 = matrix.MatrixYValuesCollection.AddNew();
            yvalue4.Name = "4";
            yvalue4.SortOrder = 4;
            yvalue4.TempID = -yvalue4.SortOrder;
            ResolveYValueID(matrix, yvalue4.TempID);
            MatrixYValue yvalue5 = matrix.MatrixYValuesCollection.AddNew();
            yvalue5.Name = "5";
            yvalue5.SortOrder = 5;
            yvalue5.TempID = -yvalue5.SortOrder;
            ResolveYValueID(matrix, yvalue5.TempID);

            // Result temp IDs are fixed at -1 to -3 rather than taken from a sort order, and every
            // cell below points at one of them until the save maps them to stored IDs.
            MatrixResult lowresult = matrix.MatrixResultsCollection.AddNew();
            lowresult.Name = "Low";
            lowresult.TempID = -1;
            lowresult.Colour = -7155632;
            lowresult.IsDefaultBanding = true;
            MatrixResult mediumresult = matrix.MatrixResultsCollection.AddNew();
            mediumresult.Name = "Medium";
            mediumresult.TempID = -2;
            mediumresult.Colour = -16384;
            mediumresult.IsDefaultBanding = true;
            MatrixResult highresult = matrix.MatrixResultsCollection.AddNew();
            highresult.Name = "High";
            highresult.TempID = -3;
            highresult.Colour = -1048576;
            highresult.IsDefaultBanding = true;

            // In row Y "1", X "1" to "3" are Low and X "4" and "5" are Medium. Each later row
            // moves the bands one column toward X "1", so the last row, Y "5", has X "1" and "2"
            // as Medium and X "3" to "5" as High.
            MatrixCell cell1 = matrix.MatrixCellsCollection.ItemByPosition(-1, -1);
            cell1.MatrixResultID = lowresult.TempID;
            MatrixCell cell2 = matrix.MatrixCellsCollection.ItemByPosition(-2, -1);
            cell2.MatrixResultID = lowresult.TempID;
            MatrixCell cell3 = matrix.MatrixCellsCollection.ItemByPosition(-3, -1);
            cell3.MatrixResultID = lowresult.TempID;
            MatrixCell cell4 = matrix.MatrixCellsCollection.ItemByPosition(-4, -1);
            cell4.MatrixResultID = mediumresult.TempID;
            MatrixCell cell5 = matrix.MatrixCellsCollection.ItemByPosition(-5, -1);
            cell5.MatrixResultID = mediumresult.TempID;

            MatrixCell cell1_1 = matrix.MatrixCellsCollection.ItemByPosition(-1, -2);
            cell1_1.MatrixResultID = lowresult.TempID;
            MatrixCell cell2_1 = matrix.MatrixCellsCollection.ItemByPosition(-2, -2);
            cell2_1.MatrixResultID = lowresult.TempID;
            MatrixCell cell3_1 = matrix.MatrixCellsCollection.ItemByPosition(-3, -2);
            cell3_1.MatrixResultID = mediumresult.TempID;
            MatrixCell cell4_1 = matrix.MatrixCellsCollection.ItemByPosition(-4, -2);
            cell4_1.MatrixResultID = mediumresult.TempID;
            MatrixCell cell5_1 = matrix.MatrixCellsCollection.ItemByPosition(-5, -2);
            cell5_1.MatrixResultID = mediumresult.TempID;

            MatrixCell cell1_2 = matrix.MatrixCellsCollection.ItemByPosition(-1, -3);
            cell1_2.MatrixResultID = lowresult.TempID;
            MatrixCell cell2_2 = matrix.MatrixCellsCollection.ItemByPosition(-2, -3);
            cell2_2.MatrixResultID = mediumresult.TempID;
            MatrixCell cell3_2 = matrix.MatrixCellsCollection.ItemByPosition(-3, -3);
            cell3_2.MatrixResultID = mediumresult.TempID;
            MatrixCell cell4_2 = matrix.MatrixCellsCollection.ItemByPosition(-4, -3);
            cell4_2.MatrixResultID = mediumresult.TempID;
            MatrixCell cell5_2 = matrix.MatrixCellsCollection.ItemByPosition(-5, -3);
            cell5_2.MatrixResultID = highresult.TempID;

            MatrixCell cell1_3 = matrix.MatrixCellsCollection.ItemByPosition(-1, -4);
            cell1_3.MatrixResultID = mediumresult.TempID;
            MatrixCell cell2_3 = matrix.MatrixCellsCollection.ItemByPosition(-2, -4);
            cell2_3.MatrixResultID = mediumresult.TempID;
            MatrixCell cell3_3 = matrix.MatrixCellsCollection.ItemByPosition(-3, -4);
            cell3_3.MatrixResultID = mediumresult.TempID;
            MatrixCell cell4_3 = matrix.MatrixCellsCollection.ItemByPosition(-4, -4);
            cell4_3.MatrixResultID = highresult.TempID;
            MatrixCell cell5_3 = matrix.MatrixCellsCollection.ItemByPosition(-5, -4);
            cell5_3.MatrixResultID = highresult.TempID;

            MatrixCell cell1_4 = matrix.MatrixCellsCollection.ItemByPosition(-1, -5);
            cell1_4.MatrixResultID = mediumresult.TempID;
            MatrixCell cell2_4 = matrix.MatrixCellsCollection.ItemByPosition(-2, -5);
            cell2_4.MatrixResultID = mediumresult.TempID;
            MatrixCell cell3_4 = matrix.MatrixCellsCollection.ItemByPosition(-3, -5);
            cell3_4.MatrixResultID = highresult.TempID;
            MatrixCell cell4_4 = matrix.MatrixCellsCollection.ItemByPosition(-4, -5);
            cell4_4.MatrixResultID = highresult.TempID;
            MatrixCell cell5_4 = matrix.MatrixCellsCollection.ItemByPosition(-5, -5);
            cell5_4.MatrixResultID = highresult.TempID;

            return matrix;
        }

        /// <summary>
        /// Builds an unsaved 3 by 3 matrix whose X values run Low, Medium, High by sort order while
        /// its Y values run High, Medium, Low, so Y temp ID -1 is "High". Results A, B and C get
        /// temp IDs -1 to -3 with no colour and no default banding flag. Revision is not set here,
        /// unlike in the 5 by 5 preset.
        /// </summary>
        public static RiskAssessmentMatrix GetDefaultRiskAssessmentMatrix()
        {
            RiskAssessmentMatrix matrix = new RiskAssessmentMatrix();
            matrix.XAxisTitle = "Likelihood";
            matrix.YAxisTitle = "Severity";
            MatrixXValue value1 = matrix.MatrixXValuesCollection.AddNew();
            value1.Name = "Low";
            value1.SortOrder = 1;
            value1.TempID = -value1.SortOrder;
            MatrixXValue value2 = matrix.MatrixXValuesCollection.AddNew();
            value2.Name = "Medium";
            value2.SortOrder = 2;
            value2.TempID = -value2.SortOrder;
            MatrixXValue value3 = matrix.MatrixXValuesCollection.AddNew();
            value3.Name = "High";
            value3.SortOrder = 3;
            value3.TempID = -value3.SortOrder;

            MatrixYValue yvalue1 = matrix.MatrixYValuesCollection.AddNew();
            yvalue1.Name = "High";
            yvalue1.SortOrder = 1;
            yvalue1.TempID = -yvalue1.SortOrder;
            ResolveYValueID(matrix, yvalue1.TempID);

            MatrixYValue yvalue2 = matrix.MatrixYValuesCollection.AddNew();
            yvalue2.Name = "Medium";
            yvalue2.SortOrder = 2;
            yvalue2.TempID = -yvalue2.SortOrder;
            ResolveYValueID(matrix, yvalue2.TempID);

            MatrixYValue yvalue3 = matrix.MatrixYValuesCollection.AddNew();
            yvalue3.Name = "Low";
            yvalue3.SortOrder = 3;
            yvalue3.TempID = -yvalue3.SortOrder;
            ResolveYValueID(matrix, yvalue3.TempID);

            MatrixResult result1 = matrix.MatrixResultsCollection.AddNew();
            result1.Name = "A";
            result1.TempID = -1;
            MatrixResult result2 = matrix.MatrixResultsCollection.AddNew();
            result2.Name = "B";
            result2.TempID = -2;
            MatrixResult result3 = matrix.MatrixResultsCollection.AddNew();
            result3.Name = "C";
            result3.TempID = -3;

            //add default the cells
            MatrixCell cell1 = matrix.MatrixCellsCollection.ItemByPosition(-1, -1);
            // Trace: X "Low" (-1) with Y "High" (-1) gives B, and X "High" (-3) with Y "High"
            // gives A. X "Low" with Y "Low" (-3) gives C. The diagonal from X "Low", Y "High"
            // through X "Medium", Y "Medium" to X "High", Y "Low" is all B.
            cell1.MatrixResultID = result2.TempID;
            MatrixCell cell2 = matrix.MatrixCellsCollection.ItemByPosition(-2, -1);
            cell2.MatrixResultID = result1.TempID;
            MatrixCell cell3 = matrix.MatrixCellsCollection.ItemByPosition(-3, -1);
            cell3.MatrixResultID = result1.TempID;

            MatrixCell cell1_1 = matrix.MatrixCellsCollection.ItemByPosition(-1, -2);
            cell1_1.MatrixResultID = result3.TempID;
            MatrixCell cell2_1 = matrix.MatrixCellsCollection.ItemByPosition(-2, -2);
            cell2_1.MatrixResultID = result2.TempID;
            MatrixCell cell3_1 = matrix.MatrixCellsCollection.ItemByPosition(-3, -2);
            cell3_1.MatrixResultID = result1.TempID;

            MatrixCell cell1_2 = matrix.MatrixCellsCollection.ItemByPosition(-1, -3);
            cell1_2.MatrixResultID = result3.TempID;
            MatrixCell cell2_2 = matrix.MatrixCellsCollection.ItemByPosition(-2, -3);
            cell2_2.MatrixResultID = result3.TempID;
            MatrixCell cell3_2 = matrix.MatrixCellsCollection.ItemByPosition(-3, -3);
            cell3_2.MatrixResultID = result2.TempID;

            return matrix;
        }

        /// <summary>
        /// Scans every matrix cell and gives the Y key newID to each one whose Y key is still 0,
        /// leaving cells that already hold a Y key untouched. Calling it again with another ID
        /// changes only cells the earlier call did not reach.
        /// </summary>
        private static void ResolveYValueID(RiskAssessmentMatrix matrix, int newID)
        {
            foreach (MatrixCell cell in matrix.MatrixCellsCollection)
            {
                if (cell.MatrixYValueID == 0) //assign a temporary value because the Matrix Y Value ID is not available
                {
                    cell.MatrixYValueID = newID;
                }
            }
        }

        /// <summary>
        /// Gets a RiskAssessmentMatrix from the database.
        /// </summary>
        /// <param name="id">The risk assessmentid.</param>
        /// <returns>A RiskAssessmentMatrix object.</returns>
        public static RiskAssessmentMatrix GetRiskAssessmentMatrix(int id)
        {
            // Loads through the session's GetObject with a DefaultCriteria built from the ID and
            // this type, then casts the returned object back to RiskAssessmentMatrix.
            return (RiskAssessmentMatrix)Session.Instance().GetObject(new DefaultCriteria(id, typeof(RiskAssessmentMatrix)));
        }

        /// <summary>
        /// Gets an existing RiskAssessmentMatrix from a data reader.
        /// </summary>
        /// <param name="reader">The data reader containing the data.</param>
        public static RiskAssessmentMatrix GetRiskAssessmentMatrix(SafeDataReader reader)
        {
            // Starts from a fresh instance so the constructor's work has run before Fetch fills
            // the matrix from the reader.
            RiskAssessmentMatrix newMatrix = NewRiskAssessmentMatrix();
            newMatrix.Fetch(reader, false);
            return newMatrix;
        }

        /// <summary>
        /// RegisterAndSubscribe runs here, before any factory or fetch adds values to the
        /// collections.
        /// </summary>
        private RiskAssessmentMatrix() : base()
        {
            RegisterAndSubscribe();
        }

        #endregion
        #region Properties

        /// <summary>
        /// The matrix counts as dirty when its own fields or any child collection are dirty, so a
        /// change made only to one cell still marks the whole matrix dirty. A collection field that
        /// is null counts as clean, so collections that were never created do not make the matrix
        /// dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (!base.IsDirty && 
                    !(mMatrixCellsCollection != null && mMatrixCellsCollection.IsDirty) && 
                    !(mMatrixResultsCollection != null && mMatrixResultsCollection.IsDirty) &&
                    !(mMatrixXValuesCollection != null && mMatrixXValuesCollection.IsDirty) && 
                    !(mMatrixYValuesCollection != null && mMatrixYValuesCollection.IsDirty) && 
                    !(mMatrixPerspectivesCollection != null && mMatrixPerspectivesCollection.IsDirty) && 
                    !(mMatrixPerspectiveCellsCollection != null && mMatrixPerspectiveCellsCollection.IsDirty))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Overrides of BacchusBusinessBase<RiskAssessmentMatrix>

        /// <summary>
        /// Viewing is always allowed; only mCanView is set, and every other right keeps whatever
        /// the base gives it.
        /// </summary>
        protected override void ApplySecurity()
        {
            //no security required for Matrix
            mCanView = true;
        }

        /// <summary>
        /// Fetched results get a TempID equal to their stored ID. Cell result keys hold stored IDs
        /// once the save has re-keyed them, so after a fetch they match results the same way temp
        /// keys match on a new matrix. Only results are treated this way here.
        /// </summary>
        protected override void AfterFetch()
        {
            base.AfterFetch();
            foreach (MatrixResult aResult in mMatrixResultsCollection)
            {
                aResult.TempID = aResult.ID;
            }
        }

        /// <summary>
        /// The event is added after the base work, on every call of this override.
        /// </summary>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            base.DoInsertUpdate(args);
            args.AddEvent("RiskAssessmentMatrix", "Added");
        }

        /// <summary>
        /// Order matters here. Cells can only be saved once the values and results they point at
        /// have stored IDs, so those are saved and the cells re-keyed before either cell collection
        /// is updated. Deleted stored cells are written and removed next, and the value, result and
        /// perspective collections are updated last.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            //update the new x and y and result values first
            UpdateNewXYResultValues(args);

            //process the deleted cells first
            ProcessDeletedCells(args);

            if (mMatrixCellsCollection != null)
                mMatrixCellsCollection.Update(this, args);

            if (mMatrixPerspectiveCellsCollection != null) 
                mMatrixPerspectiveCellsCollection.Update(this, args);

            UpdateNonDependantChildCollections(args);
        }

        /// <summary>
        /// Walks both cell collections from the end so that RemoveAt does not shift cells that have
        /// not been visited yet. Only cells that are deleted and already stored are passed to
        /// Update and then dropped. A deleted cell that was never saved stays in the collection for
        /// the collection's own Update.
        /// </summary>
        private void ProcessDeletedCells(UpdateEventArgs args)
        {
            for (int i = mMatrixCellsCollection.Count - 1; i >= 0; i--)
            {
                MatrixCell cell = mMatrixCellsCollection[i];
                if (cell.IsDeleted && !cell.IsNew)
                {
                    cell.Update(this, args);
                    mMatrixCellsCollection.RemoveAt(i);
                }
            }
            for (int i = mMatrixPerspectiveCellsCollection.Count - 1; i >= 0; i--)
            {
                MatrixPerspectiveCell cell = mMatrixPerspectiveCellsCollection[i];
                if (cell.IsDeleted && !cell.IsNew)
                {
                    cell.Update(this, args);
                    mMatrixPerspectiveCellsCollection.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// For each new or changed X value, Y value, result and perspective, the temp ID is read
        /// before Update, and then every cell holding that temp key is given the stored ID.
        /// Example: a new Y value with TempID -4 that is saved with ID 87 turns every matrix cell
        /// and perspective cell keyed -4 on Y into 87. Y values re-key both kinds of cell; X values
        /// and results re-key only matrix cells, and perspectives only perspective cells.
        /// </summary>
        private void UpdateNewXYResultValues(UpdateEventArgs args)
        {
            foreach (MatrixXValue xValue in mMatrixXValuesCollection)
            {
                if (xValue.IsNew || xValue.IsDirty)
                {
                    // Captured first because cells are matched on the temp key, while the key
                    // written into them is the ID the save leaves on the value.
                    int tempXID = xValue.TempID;
                    xValue.Update(this, args);
                    xValue.SetOld();

                    foreach (MatrixCell cell in mMatrixCellsCollection.Where(cell => cell.MatrixXValueID == tempXID))
                    {
                        cell.MatrixXValueID = xValue.ID;
                    }
                }
            }
            foreach (MatrixYValue yValue in mMatrixYValuesCollection)
            {
                if (yValue.IsNew || yValue.IsDirty)
                {
                    int tempYID = yValue.TempID;
                    yValue.Update(this, args);
                    yValue.SetOld();

                    foreach (MatrixCell cell in mMatrixCellsCollection.Where(cell => cell.MatrixYValueID == tempYID))
                    {
                        cell.MatrixYValueID = yValue.ID;
                    }
                    foreach (MatrixPerspectiveCell cell in mMatrixPerspectiveCellsCollection.Where(cell => cell.MatrixYValueID == tempYID))
                    {
                        cell.MatrixYValueID = yValue.ID;
                    }
                }
            }
            foreach (MatrixResult result in mMatrixResultsCollection)
            {
                if (result.IsNew || result.IsDirty)
                {
                    int tempResultID = result.TempID;
                    result.Update(this, args);
                    result.SetOld();

                    foreach (MatrixCell cell in mMatrixCellsCollection.Where(cell => cell.MatrixResultID == tempResultID))
                    {
                        cell.MatrixResultID = result.ID;
                    }
                }
            }
            foreach (MatrixPerspective perspective in mMatrixPerspectivesCollection)
            {
                if (perspective.IsNew || perspective.IsDirty)
                {
                    int tempPerspectiveID = perspective.TempID;
                    perspective.Update(this, args);
                    perspective.SetOld();
                    foreach (MatrixPerspectiveCell cell in mMatrixPerspectiveCellsCollection.Where(cell => cell.MatrixPerspectiveID == tempPerspectiveID))
                    {
                        cell.MatrixPerspectiveID = perspective.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Runs last in DoUpdateChildCollections; values saved earlier have already had SetOld
        /// applied by then.
        /// </summary>
        private void UpdateNonDependantChildCollections(UpdateEventArgs args)
        {
            if (mMatrixXValuesCollection != null) 
                mMatrixXValuesCollection.Update(this, args);

            if (mMatrixYValuesCollection != null) 
                mMatrixYValuesCollection.Update(this, args);

            if (mMatrixResultsCollection != null) 
                mMatrixResultsCollection.Update(this, args);

            if (mMatrixPerspectivesCollection != null) 
                mMatrixPerspectivesCollection.Update(this, args);
        }

        /// <summary>
        /// Returns null when there are no Y values. Otherwise it builds one row per Y value not
        /// marked deleted, in collection order, and names each row after its Y value. Each row
        /// collects the cell found by X and Y temp ID for every X value not marked deleted; a
        /// missing cell is skipped, so a row can hold fewer cells than there are X values. The rows
        /// are copied into DataSourceList in the same order, without sorting.
        /// </summary>
        public IList BindableMatrix
        {
            get
            {
                if (mMatrixYValuesCollection == null) return null;

                BindableMatrixRowCollection rows = new BindableMatrixRowCollection();
                List<BindableMatrixRow> unsortedRows = new List<BindableMatrixRow>();

                foreach (MatrixYValue yValue in mMatrixYValuesCollection.Where(value => !value.IsDeleted))
                {
                    MatrixCellsCollection cells = MatrixCellsCollection.NewMatrixCellsCollection();
                    foreach (MatrixXValue xValue in mMatrixXValuesCollection.Where(value => !value.IsDeleted))
                    {
                        MatrixCell cell = mMatrixCellsCollection.ItemByPosition(xValue.TempID, yValue.TempID);
                        if (cell != null)
                        {
                            cells.Add(cell);
                        }
                    }
                    BindableMatrixRow row = new BindableMatrixRow(mMatrixXValuesCollection, yValue, cells);
                    row.Name = yValue.Name;
                    unsortedRows.Add(row);
                }

                foreach (BindableMatrixRow row in unsortedRows)
                {
                    rows.DataSourceList.Add(row);
                }
                return rows;
            }
        }

        /// <summary>
        /// Matches on stored IDs, not temp IDs, and returns the result of the first cell found for
        /// the pair, or null when no cell matches.
        /// </summary>
        public MatrixResult GetMatrixResult(MatrixXValue xValue, MatrixYValue yValue)
        {
            foreach (MatrixCell cell in mMatrixCellsCollection)
            {
                if (cell.MatrixXValueID == xValue.ID && cell.MatrixYValueID == yValue.ID)
                    return mMatrixResultsCollection.ItemByID(cell.MatrixResultID);
            }
            return null;
        }
        #endregion

        #region Overrides of BacchusContextBase

        /// <summary>
        /// Each event name is tested on its own with no else, and the base handler runs after
        /// whichever block matched.
        /// </summary>
        protected override void OnNotification(IObservable sender, ObserverEventArgs e)
        {
            // The new X value gets a TempID of minus the X collection count at this moment, for
            // example -4 when the count is 4. Then one matrix cell is added for each existing Y
            // value, keyed by temp IDs and carrying the matrix ID.
            if (e.Name == "XValuesCollectionAdd")
            {
                ((MatrixXValue)e.Value).TempID = -mMatrixXValuesCollection.Count;

                foreach (MatrixYValue yVal in mMatrixYValuesCollection)
                {
                    MatrixCell newCell = mMatrixCellsCollection.AddNewMatrixCell();
                    newCell.ParentID = this.ID;
                    newCell.MatrixYValueID = yVal.TempID;
                    newCell.MatrixXValueID = ((MatrixXValue)e.Value).TempID;
                }
            }
            // Same as for X values, plus one perspective cell for each perspective, so every
            // perspective gets an entry for the new Y value.
            if (e.Name == "YValuesCollectionAdd")
            {
                ((MatrixYValue)e.Value).TempID = -mMatrixYValuesCollection.Count;

                foreach (MatrixXValue xVal in mMatrixXValuesCollection)
                {
                    MatrixCell newCell = mMatrixCellsCollection.AddNewMatrixCell();
                    newCell.ParentID = this.ID;
                    newCell.MatrixXValueID = xVal.TempID;
                    newCell.MatrixYValueID = ((MatrixYValue)e.Value).TempID;
                }

                foreach (MatrixPerspective perspective in mMatrixPerspectivesCollection)
                {
                    MatrixPerspectiveCell newCell = mMatrixPerspectiveCellsCollection.AddNewMatrixPerspectiveCell();
                    newCell.ParentID = this.ID;
                    newCell.MatrixYValueID = ((MatrixYValue)e.Value).TempID;
                    newCell.MatrixPerspectiveID = perspective.TempID;
                }
            }

            // Removes the matrix cells keyed to this X value's temp ID, going backwards so that
            // RemoveAt does not skip entries.
            if (e.Name == "XValueRemoved")
            {
                //remove cells associated with this entry from the Cells collection.
                MatrixXValue value = (MatrixXValue)e.Value;
                for (int i = mMatrixCellsCollection.Count-1; i >= 0 ; i--)
                {
                    if (mMatrixCellsCollection[i].MatrixXValueID == value.TempID)
                        mMatrixCellsCollection.RemoveAt(i);
                }
                
            }
            // Matrix cells are matched on the Y temp ID only. Perspective cells are matched on the
            // temp ID when new and on the stored ID when already stored.
            if (e.Name == "YValueRemoved")
            {
                //remove cells associated with this entry from the Cells collection.
                MatrixYValue value = (MatrixYValue)e.Value;
                for (int i = mMatrixCellsCollection.Count-1; i >= 0; i--)
                {
                    if (mMatrixCellsCollection[i].MatrixYValueID == value.TempID)
                        mMatrixCellsCollection.RemoveAt(i);
                }

                // remove perspective cells associated with this YValue
                for (int i=mMatrixPerspectiveCellsCollection.Count-1; i >= 0; i--)
                {
                    MatrixPerspectiveCell cell = mMatrixPerspectiveCellsCollection[i];

                    if ((cell.IsNew && cell.MatrixYValueID == value.TempID) || (!cell.IsNew && cell.MatrixYValueID == value.ID))
                        mMatrixPerspectiveCellsCollection.RemoveAt(i);
                }
            }
            // The cells stay in the collection and only lose their result: any cell whose result
            // key equals the removed result's stored ID is set to -1.
            if(e.Name == "MatrixResultRemoved")
            {
                //remove cells associated with this entry from the Cells collection.
                MatrixResult value = (MatrixResult)e.Value;
                for (int i = mMatrixCellsCollection.Count-1; i >= 0; i--)
                {
                    if (mMatrixCellsCollection[i].MatrixResultID == value.ID)
                        mMatrixCellsCollection[i].MatrixResultID = -1;
                }
            }

            // Adds one perspective cell per Y value, keyed by the perspective's existing TempID;
            // this block does not assign that TempID itself.
            if(e.Name == "MatrixPerspectiveCollectionAdd")
            {
                foreach (MatrixYValue yVal in mMatrixYValuesCollection)
                {
                    MatrixPerspectiveCell pCell = mMatrixPerspectiveCellsCollection.AddNew();
                    pCell.ParentID = this.ID;
                    pCell.MatrixYValueID = yVal.TempID;
                    pCell.MatrixPerspectiveID = ((MatrixPerspective)e.Value).TempID;
                }
            }

            // Perspective cells are kept with their perspective key reset to -1. A new cell is
            // matched on the temp ID and a stored one on the stored ID.
            if(e.Name == "MatrixPerspectiveRemoved")
            {
                MatrixPerspective value = (MatrixPerspective)e.Value;
                for (int i = mMatrixPerspectiveCellsCollection.Count - 1; i >= 0; i--)
                {
                    MatrixPerspectiveCell cell = mMatrixPerspectiveCellsCollection[i];
                    if ((cell.IsNew && cell.MatrixPerspectiveID == value.TempID) || (!cell.IsNew && cell.MatrixPerspectiveID == value.ID))
                        cell.MatrixPerspectiveID = -1;
                }
            }
            // Base handling runs after the grid changes above.
            base.OnNotification(sender, e);
        }

        #endregion
    }
}
