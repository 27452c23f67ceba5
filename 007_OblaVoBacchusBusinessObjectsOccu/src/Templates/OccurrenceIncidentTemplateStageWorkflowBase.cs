#region BACCHUS Using Headers

using System;
using System.Collections.ObjectModel;
using Csla.Validation;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Workflow;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using Base = OblaVo.Bacchus.BusinessObjects.Core;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    /// <summary>
    /// The base class of a workflow item of a stage in an occurrence/incident template.
    /// </summary>
    [Serializable()]
    public abstract class OccurrenceIncidentTemplateStageWorkflowBase<T>
        : WorkflowItemBase<T>
        where T : OccurrenceIncidentTemplateStageWorkflowBase<T>
    {
        #region Variables

        #region Protected Variables

        /// <summary>The variable in which the stage ID of this stage is held in memory.</summary>
        protected int mStageID = -1;

        /// <summary>The variable in which the stage type of this stage is held in memory.</summary>
        protected int mStageTypeID = -1;

        #endregion

        #endregion

        #region Properties

        #region Data Properties

        /// <summary>Gets and sets the ID of the stage to which this stage work flow item applies.</summary>
        /// <value>An <see cref="int:Int32"/> representing the ID of the stage.</value>
        /// <remarks>-1 represents no stage.</remarks>
        public virtual int StageID
        {
            get { return mStageID; }
            set
            {
                // The equality check keeps PropertyHasChanged from firing, and the object from
                // being marked dirty, when the same stage ID is assigned again.
                if (value != mStageID)
                {
                    mStageID = value;
                    PropertyHasChanged("StageID");
                }
            }
        }

        /// <summary>Gets and sets the id of the stage type.</summary>
        /// <value>A <see cref="int:Int32"/> representing the ID of a stage type.</value>
        /// <remarks>-1 represents no stage type.</remarks>
        [ReferenceTypeName("OccurrenceIncidentStageType")]
        public virtual int StageTypeID
        {
            get { return mStageTypeID; }
            set
            {
                // Assigning the current stage type again is ignored, so the object is not marked
                // dirty for a no-op set.
                if (value != mStageTypeID)
                {
                    mStageTypeID = value;
                    PropertyHasChanged("StageTypeID");
                }
            }
        }

        #endregion

        #endregion

        #region Overrides

        #region Fetch

        /// <summary>
        /// Hydrates the calling business object from the database using reflection and con-
        /// vention - checks for properties that match the name of fields in the reader and
        /// copies their values into the field in the business object.
        /// </summary>
        /// <param name="reader">Holds the datasource from which to hydrate this business object.</param>
        /// <param name="textBased">Determines whether the <see cref="SafeDataReader"/> was passed-in using the 'fast load', alternative, method.</param>
        /// <remarks>If textBased is set to true then you need to refer to the table column names in code (for example: reader.GetInt32("attribute_name")). If not use the (0 based) index (for example: reader.GetInt32(0)).</remarks>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The stage fields are read by column name before the base fetch, and the base is
            // always told the reader is text based, whatever the caller passed.
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);
            // Child collections are reset after the fields are loaded, so a refetched item does
            // not keep children from an earlier load.
            ResetChildCollections();
        }

        /// <summary>
        /// Expects the reader to carry StageID, StageTypeID, WorkflowOrder and SortOrder columns; a
        /// missing column fails the whole fetch.
        /// </summary>
        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            mStageID = reader.GetInt32("StageID");
            mStageTypeID = reader.GetInt32("StageTypeID");
            mWorkflowOrder = reader.GetInt32("WorkflowOrder");
            mSortOrder = reader.GetInt32("SortOrder");
        }

        /// <summary>
        /// Called after a new or pre-existing ID has been assigned to a business object at any
        /// level in an aggregate root. Ensures that the gets and sets are attached to the data-
        /// base values in a refetch situation.
        /// </summary>
        protected override void ReFetch()
        {
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Gets a collection of parameters for this object dependant on the update type.
        /// </summary>
        /// <param name="updateType">The type of update being performed.</param>
        /// <returns>A collection of parameters dependant on the update type.</returns>
        protected override Collection<System.Data.IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete takes only the parameters the base class builds, so none of the stage
            // columns are sent.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<System.Data.IDataParameter> parameters = new Collection<System.Data.IDataParameter>();

            // Each value is passed with -1 as its empty marker, matching the -1 defaults that mean
            // no stage, no stage type or no order.
            parameters.Add(ConnectionFactory.GetParameter("StageID", mStageID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("StageTypeID", mStageTypeID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("WorkflowOrder", mWorkflowOrder, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder", mSortOrder, -1, "Sql"));

            return parameters;
        }

        /// <summary>
        /// Copies values from a reference retrieved instance of the process calling object passed in.
        /// This overriden function determines which fields should get copied over.
        /// </summary>
        /// <param name="refreshed">The reference object retrieved from the database.</param>
        protected override void CopyValuesFrom(T refreshed)
        {
            // A null refreshed object leaves every field as it is rather than clearing it.
            if (refreshed != null)
            {
                mStageID = refreshed.StageID;
                mStageTypeID = refreshed.StageTypeID;
                mWorkflowOrder = refreshed.WorkflowOrder;
                mSortOrder = refreshed.SortOrder;
            }
        }

        #endregion
        #endregion
    }
}
