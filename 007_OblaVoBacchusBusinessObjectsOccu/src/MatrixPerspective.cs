/*
 * Models one named perspective of a risk assessment matrix (sort order, name and description) and
 * its database mapping. MatrixPerspectiveBase reads the fields from a SafeDataReader by column
 * name, builds the Sql parameters for insert and modify, copies values from a refreshed copy and
 * registers length and required rules. MatrixPerspective adds a client-side TempID and keeps
 * itself marked as a child on every path: construction, the NewMatrixPerspective factory and
 * AfterFetch. Saved instances are found through the Session by ID, or inside the parent
 * RiskAssessmentMatrix's MatrixPerspectivesCollection.
 */
using System;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// A risk assessment matrix quantifies risk using a combination of two factors - severity and likelihood - 
    /// to generate a risk value or rating. As an extension to this approach, a Perspective determines a risk rating
    /// according to one of a number of factors, such as 'Personal Values', or 'Reputation/Image', or
    /// (for severity) 'Environment'.
    /// </summary>
    [Serializable]
    public abstract class MatrixPerspectiveBase<T> : BacchusBusinessBase<T>
        where T : MatrixPerspectiveBase<T>
    {
        #region Members

        /// <summary>
        /// Position of the perspective within its matrix; MatrixPerspectivesCollection renumbers it
        /// when a lower-ordered perspective is removed.
        /// </summary>
        protected int mSortOrder;
        /// <summary>
        /// Starts as an empty string rather than null, so a new perspective fails the Name required
        /// rule until a value is set.
        /// </summary>
        protected string mName = string.Empty;
        protected string mDescription = string.Empty;

        #endregion

        #region Properties

        [Visibility(VisibilityTargets.Grid)]
        public virtual int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                // Returning early on an equal value stops PropertyHasChanged from flagging the
                // object as changed when nothing differs; the Name and Description setters do the
                // same.
                if (value == mSortOrder)
                {
                    return;
                }
                mSortOrder = value;
                PropertyHasChanged("SortOrder");
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        public virtual string Name
        {
            get
            {
                return mName;
            }
            set
            {
                if (value == mName)
                {
                    return;
                }
                mName = value;
                PropertyHasChanged("Name");
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        public virtual string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                if (value == mDescription)
                {
                    return;
                }
                mDescription = value;
                PropertyHasChanged("Description");
            }
        }

        #endregion


        #region Fetch methods

        /// <summary>
        /// Fields are read by column name first, then the base fetch runs, then child collections
        /// are reset, so the base logic sees an object whose ID and parent ID are already set.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, Boolean textBased)
        {
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);
            ResetChildCollections();
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            // The parent ID is the owning matrix's ID, stored in the MatrixID column.
            base.SetID(reader.GetInt32("ID"));
            base.SetParentID(reader.GetInt32("MatrixID"));
            mSortOrder = reader.GetInt32("SortOrder");
            mName = reader.GetString("Name");
            mDescription = reader.GetString("Description");
        }

        protected override void ReFetch()
        {
        }

        #endregion

        #region Set Parameter methods

        /// <summary>
        /// Delete parameters come wholly from the base class. Insert and modify send MatrixID,
        /// SortOrder, Name and Description, and only Modify adds ID. A new row therefore never
        /// sends an ID, and an update targets the row given by ID.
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
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("SortOrder", mSortOrder, -1, "Sql"));
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("Name", mName, string.Empty, "Sql"));
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("Description", mDescription, string.Empty, "Sql"));
            
            return parameters;
        }

        /// <summary>
        /// A null refreshed object leaves every field unchanged. Only the three data fields are
        /// copied; ID and parent ID are kept. Fields are assigned directly, so no change
        /// notification is raised.
        /// </summary>
        protected override void CopyValuesFrom(T refreshed)
        {
            if (refreshed == null)
            {
                return;
            }

            mSortOrder = refreshed.SortOrder;
            mName = refreshed.Name;
            mDescription = refreshed.Description;
            
        }

        #endregion

        #region Rules

        protected override void AddClientSideRules()
        {
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", "", 2000));
            ValidationRules.AddRule(CommonRules.StringRequired, new Csla.Validation.RuleArgs("Name", ""));
        }

        #endregion
    }

    /// <summary>
    /// Concrete perspective type held in a RiskAssessmentMatrix's MatrixPerspectivesCollection.
    /// </summary>
    [Serializable]
    public class MatrixPerspective : MatrixPerspectiveBase<MatrixPerspective>
    {
        #region Properties

        /// <summary>
        /// Client-side key for perspectives not yet saved. MatrixPerspectivesCollection.OnAddingNew
        /// assigns -1, -2 and so on, and ItemByTempID looks items up by this key. It is never sent
        /// to the database.
        /// </summary>
        public int TempID { get; set; }

        #endregion

        #region Constructor
        public MatrixPerspective()
        {
            TempID = 0;

            // Mark as a child object, as this object is always a child of the RiskAssessmentMatrix object
            this.MarkAsChild();
        }

        #endregion

        /// <summary>
        /// Runs after the base AfterFetch so the object ends the fetch as a child, whatever state
        /// the base step leaves.
        /// </summary>
        protected override void AfterFetch()
        {
            base.AfterFetch();
            this.MarkAsChild();
        }

        #region Factory Methods

        /// <summary>
        /// A factory method to create a new MatrixPerspective object
        /// </summary>
        /// <returns>A new MatrixPerspective object</returns>
        public static MatrixPerspective NewMatrixPerspective()
        {
            MatrixPerspective newMatrixPerspective = new MatrixPerspective();
            newMatrixPerspective.MarkAsChild();
            return newMatrixPerspective;
        }
        /// <summary>
        /// Reader-based factory that MatrixPerspectivesCollection.PopulateChildObject calls for
        /// each row. The fields are read by column name.
        /// </summary>
        public static MatrixPerspective GetMatrixPerspective(SafeDataReader reader)
        {
            MatrixPerspective matrixPerspective = new MatrixPerspective();
            matrixPerspective.Fetch(reader, false);
            return matrixPerspective;
        }

        public static MatrixPerspective GetMatrixPerspective(int id)
        {
            // The `as` cast yields null if the Session returns anything other than a
            // MatrixPerspective.
            MatrixPerspective matrixPerspective = OblaVo.Bacchus.Core.Components.Session.Instance().GetObject(new DefaultCriteria(id, typeof(MatrixPerspective))) as MatrixPerspective;
            return matrixPerspective;
        }

        /// <summary>
        /// Returns null when the parent ID is negative. Otherwise the parent must be a
        /// RiskAssessmentMatrix, or the cast throws, and the perspective with this object's ID is
        /// looked up in its MatrixPerspectivesCollection.
        /// </summary>
        protected override MatrixPerspective GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject.ID >= 0)
            {
                RiskAssessmentMatrix parentMatrix = (RiskAssessmentMatrix)parentServerObject;
                return parentMatrix.MatrixPerspectivesCollection.ItemByID(this.ID);
            }

            return null;
        }

        #endregion

    }
}
