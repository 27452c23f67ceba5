/*
 * Provides a generic base for a risk-assessment child row that links an assessment to one matrix
 * perspective and one cell of it. The self-referencing type parameter lets CopyValuesFrom take the
 * derived type directly. Loading reads the ID, the parent assessment ID and both matrix values
 * from a reader, then hands on to the base Fetch. Saving sends the same values back as stored
 * procedure parameters. The cell ID is read from a column named "Scale" but written as
 * "MatrixPerspectiveCellID".
 */
#pragma warning disable 0169
#pragma warning disable 0649

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Implements the <see cref="Object"/> Row class within the <see cref="Table(name)"/> Table/>
    /// </summary>
    [Serializable]
    public abstract class OccurrenceIncidentRiskAssessmentPerspectiveBase<T> : BacchusBusinessBase<T>
        where T : OccurrenceIncidentRiskAssessmentPerspectiveBase<T>
    {
        #region fields
        /// <summary>
        /// Protected so derived classes can read and set these directly without raising
        /// PropertyHasChanged.
        /// </summary>
        protected int mMatrixPerspectiveID;
        protected int mMatrixPerspectiveCellID;

        #endregion
        #region constructors

        /// <summary>
        /// Each new perspective gets a fresh ID and is marked as a child, so it is saved through
        /// its parent collection.
        /// </summary>
        protected OccurrenceIncidentRiskAssessmentPerspectiveBase() 
        {
            SetID(NewID);
            MarkAsChild();
        }

        #endregion
        #region properties

        #region MatrixPerspectiveID

        [Visibility(VisibilityTargets.ViewOnly)]
        public virtual int MatrixPerspectiveID
        {
            get { return mMatrixPerspectiveID; }
            set
            {
                // Assigning the same value returns early, so the object is not marked changed.
                if (value == mMatrixPerspectiveID) return;
                mMatrixPerspectiveID = value;
                PropertyHasChanged("MatrixPerspectiveID");
            }
        }
        #endregion

        #region MatrixPerspectiveCellID

        [Visibility(VisibilityTargets.ViewOnly)]
        public virtual int MatrixPerspectiveCellID
        {
            get { return mMatrixPerspectiveCellID; }
            set
            {
                if (value == mMatrixPerspectiveCellID) return;
                mMatrixPerspectiveCellID = value;
                PropertyHasChanged("MatrixPerspectiveCellID");
            }
        }
        #endregion

        #endregion
        #region methods

        #region protected virtual methods

        /// <summary>
        /// Load values from DataReader
        /// </summary>
        /// <param name="reader"></param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Column mapping runs first and can be extended by overriding FetchViaColumnNames;
            // ResetChildCollections runs last, after the base Fetch has finished.
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);

            ResetChildCollections();
        }

        /// <summary>
        /// Loads Vars values from DataReader
        /// </summary>
        /// <param name="reader"></param>
        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("RiskAssessmentID"));
            mMatrixPerspectiveID = reader.GetInt32("MatrixPerspectiveID");
            // The "Scale" column feeds the cell ID, while GetParametersCollection sends it back
            // under the name MatrixPerspectiveCellID.
            mMatrixPerspectiveCellID = reader.GetInt32("Scale");
        }

        protected override void ReFetch() { }

        /// <summary>
        /// Returns update parameters for Add, Update and Delete operations
        /// </summary>
        /// <param name="updateType"></param>
        /// <returns></returns>
        protected override Collection<System.Data.IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameters; inserts and updates build the set below.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<System.Data.IDataParameter> collection = new Collection<System.Data.IDataParameter>();

            if (updateType == BusinessBaseUpdateType.Modify)
                collection.Add(ConnectionFactory.GetParameter("ID", ID));

            // The parent assessment ID is sent on both insert and update, so an update may change
            // which assessment the row belongs to.
            collection.Add(ConnectionFactory.GetParameter("RiskAssessmentID", ParentID));

            collection.Add(ConnectionFactory.GetParameter("MatrixPerspectiveID", mMatrixPerspectiveID));
            collection.Add(ConnectionFactory.GetParameter("MatrixPerspectiveCellID", mMatrixPerspectiveCellID));

            return collection;
        }

        /// <summary>
        /// Copy the values contained in another instance of this type.
        /// </summary>
        /// <param name="refreshed"></param>
        protected override void CopyValuesFrom(T refreshed)
        {
            // A null source leaves every field unchanged.
            if (refreshed == null)
                return;

            // Parent and both matrix values are copied; the ID is kept.
            SetParentID(refreshed.ParentID);
            mMatrixPerspectiveID = refreshed.MatrixPerspectiveID;
            mMatrixPerspectiveCellID = refreshed.MatrixPerspectiveCellID;
        }

        /// <summary>
        /// No client-side rules are added, so these fields are not checked before saving.
        /// </summary>
        protected override void AddClientSideRules()
        {

        }

        #endregion

        #endregion
    }
}
