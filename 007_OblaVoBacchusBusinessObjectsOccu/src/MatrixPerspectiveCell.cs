/*
 * Represents one cell of a risk assessment matrix: a string value stored against a pair made of a
 * perspective ID and a Y-value ID, along with read-only names and descriptions for both.
 * MatrixPerspectiveCellBase can fill itself from a reader by column name or by ordinal. The
 * ordinal path depends on the field order built in GetPropertiesForType. Only the two IDs and the
 * value are written back; the names and descriptions arrive through fetches or CopyValuesFrom.
 * MatrixPerspectiveCell keeps itself marked as a child, and MatrixPerspectiveCellsCollection looks
 * cells up by their Y-value ID.
 */
using System;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// A 'cell' in a risk assessment matrix is effectively the ordered pairing of two values (Perspectives?) - a severity rating and a likelihood rating.
    /// Because there can be more than one severity value for a particular likelihood rating, there will be a set of cell records, one for each possible value
    /// of severity.
    /// </summary>
    [Serializable]
    public abstract class MatrixPerspectiveCellBase<T> : BacchusBusinessBase<T>
        where T : MatrixPerspectiveCellBase<T>
    {
        #region Members

        protected int mMatrixPerspectiveID = -1;
        protected string mMatrixPerspectiveName = string.Empty;
        protected string mMatrixPerspectiveDescription = string.Empty;
        protected int mMatrixYValueID = -1;
        protected string mMatrixYValueName = string.Empty;
        protected string mMatrixYValueDescription = string.Empty;
        protected string mCellValue = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Changing the ID does not update MatrixPerspectiveName or MatrixPerspectiveDescription.
        /// Those keep their old text until the object is fetched again. MatrixYValueID behaves the
        /// same way.
        /// </summary>
        public virtual int MatrixPerspectiveID
        {
            get
            {
                return mMatrixPerspectiveID;
            }
            set
            {
                if (mMatrixPerspectiveID == value)
                {
                    return;
                }
                mMatrixPerspectiveID = value;
                PropertyHasChanged("MatrixPerspectiveID");
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        [SystemKeyField("MatrixPerspectiveID")]
        public virtual string MatrixPerspectiveName
        {
            get
            {
                return mMatrixPerspectiveName;
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        [SystemKeyField("MatrixPerspectiveID")]
        public virtual string MatrixPerspectiveDescription
        {
            get
            {
                return mMatrixPerspectiveDescription;
            }
        }

        public virtual int MatrixYValueID
        {
            get
            {
                return mMatrixYValueID;
            }
            set
            {
                if (value == mMatrixYValueID)
                {
                    return;
                }
                mMatrixYValueID = value;
                PropertyHasChanged("MatrixYValueID");
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        [SystemKeyField("MatrixYValueID")]
        public virtual string MatrixYValueName
        {
            get
            {
                return mMatrixYValueName;
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        [SystemKeyField("MatrixYValueID")]
        public virtual string MatrixYValueDescription
        {
            get
            {
                return mMatrixYValueDescription;
            }
        }

        /// <summary>
        /// The cell's content, stored as a string in the Value column.
        /// </summary>
        [Visibility(VisibilityTargets.Grid)]
        public virtual string Value
        {
            get
            {
                return mCellValue;
            }
            set
            {
                if (value == mCellValue)
                {
                    return;
                }
                mCellValue = value;
                PropertyHasChanged("Value");
            }
        }

        #endregion

        #region Fetch methods

        /// <summary>
        /// Returns the select field list with every path prefixed by "MatrixPerspectiveCell".
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("MatrixPerspectiveCell");
        }

        /// <summary>
        /// Builds nine dotted field paths for the query. With typeName "MatrixPerspectiveCell", the
        /// fourth is "MatrixPerspectiveCell.MatrixPerspective.Name". Their order sets the column
        /// positions that FetchViaIndex reads, 0 through 8, so adding or reordering a field here
        /// requires matching changes there.
        /// </summary>
        protected static QueryBuilder.FieldCollection GetPropertiesForType(string typeName)
        {
            QueryBuilder.FieldCollection selectedProperties = new QueryBuilder.FieldCollection();

            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.ID", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixID", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixPerspectiveID", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixPerspective.Name", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixPerspective.Description", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixYValueID", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixYValue.Name", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.MatrixYValue.Description", typeName)));
            selectedProperties.Add(new QueryBuilder.Field(string.Format("{0}.Value", typeName)));
            
            return selectedProperties;
        }

        /// <summary>
        /// textBased selects column-name reads over ordinal reads. The same flag is passed to the
        /// base fetch after the fields are filled.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, Boolean textBased)
        {
            if (textBased)
            {
                FetchViaColumnNames(reader);
            }
            else
            {
                FetchViaIndex(reader);
            }

            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Expects flattened column names such as "MatrixPerspectiveName" rather than the dotted
        /// paths listed in GetPropertiesForType.
        /// </summary>
        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32("ID"));
            base.SetParentID(reader.GetInt32("MatrixID"));
            mMatrixPerspectiveID = reader.GetInt32("MatrixPerspectiveID");
            mMatrixPerspectiveName = reader.GetString("MatrixPerspectiveName");
            mMatrixPerspectiveDescription = reader.GetString("MatrixPerspectiveDescription");
            mMatrixYValueID = reader.GetInt32("MatrixYValueID");
            mMatrixYValueName = reader.GetString("MatrixYValueName");
            mMatrixYValueDescription = reader.GetString("MatrixYValueDescription");
            mCellValue = reader.GetString("Value");
        }

        /// <summary>
        /// Position-based read. For example, ordinal 3 is the perspective name and ordinal 8 is the
        /// cell value, following the field order of GetPropertiesForType.
        /// </summary>
        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32(0));
            base.SetParentID(reader.GetInt32(1));
            mMatrixPerspectiveID = reader.GetInt32(2);
            mMatrixPerspectiveName = reader.GetString(3);
            mMatrixPerspectiveDescription = reader.GetString(4);
            mMatrixYValueID = reader.GetInt32(5);
            mMatrixYValueName = reader.GetString(6);
            mMatrixYValueDescription = reader.GetString(7);
            mCellValue = reader.GetString(8);
        }

        /// <summary>
        /// Reloads this cell by its own ID through the base ID-based Fetch.
        /// </summary>
        protected override void ReFetch()
        {
            this.Fetch(this.ID);
        }

        #endregion

        #region Set Parameter methods

        /// <summary>
        /// As with perspectives, delete uses the base parameters and only Modify sends ID. Only the
        /// matrix ID, both foreign IDs and the value are written.
        /// </summary>
        protected override System.Collections.ObjectModel.Collection<System.Data.IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            System.Collections.ObjectModel.Collection<System.Data.IDataParameter> parameters = new System.Collections.ObjectModel.Collection<System.Data.IDataParameter>();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(DataAccess.ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            }
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("MatrixID", ParentID, -1, "Sql"));
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("MatrixPerspectiveID", mMatrixPerspectiveID, -1, "Sql"));
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("MatrixYValueID", mMatrixYValueID, -1, "Sql"));
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("Value", mCellValue, string.Empty, "Sql"));

            return parameters;
        }

        /// <summary>
        /// A null refreshed object leaves every field unchanged. Unlike the save path, this copies
        /// the display names and descriptions too, so they match the refreshed copy; ID and parent
        /// ID are kept.
        /// </summary>
        protected override void CopyValuesFrom(T refreshed)
        {
            if (refreshed == null)
            {
                return;
            }


            mMatrixPerspectiveID = refreshed.MatrixPerspectiveID;
            mMatrixPerspectiveName = refreshed.MatrixPerspectiveName;
            mMatrixPerspectiveDescription = refreshed.mMatrixPerspectiveDescription;
            mMatrixYValueID = refreshed.MatrixYValueID;
            mMatrixYValueName = refreshed.MatrixYValueName;
            mMatrixYValueDescription = refreshed.MatrixYValueDescription;
            mCellValue = refreshed.Value;
            
        }

        #endregion


    }

    /// <summary>
    /// Concrete cell type held in a MatrixPerspectiveCellsCollection.
    /// </summary>
    [Serializable]
    public class MatrixPerspectiveCell : MatrixPerspectiveCellBase<MatrixPerspectiveCell>
    {
        #region Properties

        /// <summary>
        /// Client-side key for unsaved cells; MatrixPerspectiveCellsCollection.OnAddingNew sets it
        /// to -1, -2 and so on.
        /// </summary>
        public int TempID { get; set; }

        #endregion

        #region Constructor
        public MatrixPerspectiveCell()
        {
            TempID = 0;

            // Mark as a child object, as this object is always a child of the RiskAssessmentMatrix object
            this.MarkAsChild();
        }

        #endregion

        /// <summary>
        /// Marks the cell as a child again after the base AfterFetch completes.
        /// </summary>
        protected override void AfterFetch()
        {
            base.AfterFetch();
            this.MarkAsChild();
        }

        #region Factory Methods

        /// <summary>
        /// A factory method to create a new MatrixPerspectiveCell object
        /// </summary>
        /// <returns>A new MatrixPerspectiveCell object</returns>
        public static MatrixPerspectiveCell NewMatrixPerspectiveCell()
        {
            MatrixPerspectiveCell newMatrixPerspectiveCell = new MatrixPerspectiveCell();
            newMatrixPerspectiveCell.MarkAsChild();
            return newMatrixPerspectiveCell;
        }

        /// <summary>
        /// Used by MatrixPerspectiveCellsCollection.PopulateChildObject. It passes true, so each
        /// row is read by column name, not by ordinal.
        /// </summary>
        public static MatrixPerspectiveCell GetMatrixPerspectiveCell(SafeDataReader reader)
        {
            MatrixPerspectiveCell matrixPerspectiveCell = new MatrixPerspectiveCell();
            matrixPerspectiveCell.Fetch(reader, true);
            return matrixPerspectiveCell;
        }

        /// <summary>
        /// Yields null if the Session returns an object of any other type.
        /// </summary>
        public static MatrixPerspectiveCell GetMatrixPerspectiveCell(int id)
        {
            MatrixPerspectiveCell matrixPerspectiveCell = OblaVo.Bacchus.Core.Components.Session.Instance().GetObject(new DefaultCriteria(id, typeof(MatrixPerspectiveCell))) as MatrixPerspectiveCell;
            return matrixPerspectiveCell;
        }

        #endregion

        /// <summary>
        /// Replaces the base security step: viewing is always allowed here, and the cell is marked
        /// as a child again.
        /// </summary>
        protected override void ApplySecurity()
        {
            mCanView = true;					// you must have given view permension in the matrix object
            MarkAsChild();						// should not be saved
        }

        protected override MatrixPerspectiveCell GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            RiskAssessmentMatrix parentMatrix = parentServerObject as RiskAssessmentMatrix;

            return null;
        }
    }
}
