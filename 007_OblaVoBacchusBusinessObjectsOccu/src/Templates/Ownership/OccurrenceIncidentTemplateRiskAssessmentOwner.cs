#region BACCHUS Using Headers

using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.ActiveObjects;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership
{
    /// <summary>
    /// The OccurrenceIncidentTemplateRiskAssessmentOwner class.
    /// </summary>
    [Serializable()]
    public class OccurrenceIncidentTemplateRiskAssessmentOwner
        : BacchusBusinessBase<OccurrenceIncidentTemplateRiskAssessmentOwner>
    {
        #region Variables
        #region Private Variables

        /// <summary>
        /// The variables in which the RiskAssessmentID of this OccurrenceIncidentTemplateRiskAssessmentOwner is held.
        /// </summary>
        private int mRiskAssessmentID = -1;

        /// <summary>
        /// The variable in which the OwnerPersonID of this OccurrenceIncidentTemplateRiskAssessmentOwner is held.
        /// </summary>
        private int mOwnerPersonID = -1;

        /// <summary>
        /// The variable in which the Title of this OccurrenceIncidentTemplateRiskAssessmentOwner is held.
        /// </summary>
        private string mTitle = string.Empty;
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OccurrenceIncidentTemplateRiskAssessmentOwner"/> class.
        /// </summary>
        private OccurrenceIncidentTemplateRiskAssessmentOwner()
        {
            // require use of factory methods

            SetID(NewID);
            // Every risk assessment owner gets a new ID and is a child, so it is saved through its
            // parent.
            MarkAsChild();
        }
        #endregion

        #region Properties

        #region Data Properties

        /// <summary>
        /// Gets the ID of the RiskAssessment.
        /// </summary>        
        public int RiskAssessmentID
        {
            get { return mRiskAssessmentID; }
        }

        /// <summary>
        /// Gets the Title of the RiskAssessment.
        /// </summary>        
        public string Title
        {
            get { return mTitle; }
        }

        /// <summary>
        /// Gets and sets the ID of the Owner Person
        /// </summary>
        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set
            {
                if (mOwnerPersonID != value)
                {
                    mOwnerPersonID = value;
                    PropertyHasChanged("OwnerPersonID");
                }
            }
        }
        #endregion
        #endregion

        #region Methods

        #region Overrides
        /// <summary>
        /// Called after a new or pre-existing ID has been assigned to a business object at any level in an aggregate root. Ensures that the gets and sets are attached to the database values in a refetch situation.
        /// </summary>
        protected override void ReFetch()
        {
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the object
        /// </summary>
        /// <param name="riskAssessmentID">The ID of the RiskAssessment.</param>
        /// <param name="displayName">The name of the RiskAssessment.</param>
        /// <returns>A new instance of the object.</returns>
        public static OccurrenceIncidentTemplateRiskAssessmentOwner NewOccurrenceIncidentTemplateRiskAssessmentOwner(int riskAssessmentID, string displayName)
        {
            OccurrenceIncidentTemplateRiskAssessmentOwner assessmentOwner
                = new OccurrenceIncidentTemplateRiskAssessmentOwner();

            // The owner stays -1 until it is set.
            assessmentOwner.mRiskAssessmentID = riskAssessmentID;
            assessmentOwner.mTitle = displayName;
            return assessmentOwner;
        }

        /// <summary>
        /// Gets the item on the ID. This function is used when an object becomes out of date and needs to be re-sychronised.
        /// </summary>
        /// <param name="parentServerObject">The parent object which holds the most recent version of the child collection.</param>
        /// <returns>The matching item of the parent object, or null if there is none.</returns>
        protected override OccurrenceIncidentTemplateRiskAssessmentOwner GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Assumes the parent is an ownership; a parent of another type makes the cast throw.
            OccurrenceIncidentTemplateOwnership occurrenceIncidentTemplateOwnership 
                = (OccurrenceIncidentTemplateOwnership)parentServerObject;

            if (occurrenceIncidentTemplateOwnership != null)
            {
                // Matches by risk assessment ID rather than by row ID; two entries for the same
                // risk assessment make SingleOrDefault throw.
                return occurrenceIncidentTemplateOwnership.RiskAssessments.SingleOrDefault(p => p.RiskAssessmentID == mRiskAssessmentID);
            }
            return null;
        }

        /// <summary>
        /// Gets a collection of parameters for this object dependant on the update type.
        /// </summary>
        /// <param name="updateType">The type of update being performed.</param>
        /// <returns>A collection of parameters dependant on the update type.</returns>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete sends only the base parameters.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            }

            // The parent ownership and the risk assessment are sent only on insert, so they stay
            // fixed afterwards.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("TemplateOwnerID", ParentID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("RiskAssessmentID", mRiskAssessmentID, -1, "Sql"));
            }

            // The owner is sent on both insert and update.
            parameters.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1, "Sql"));

            return parameters;

        }

        /// <summary>
        /// Copies the values of plain fields (=not children) into this object from the <see cref="Csla.Data.SafeDataReader"/> passed in.
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <param name="textBased">Determines whether the <see cref="Csla.Data.SafeDataReader"/> was passed-in using the 'fast load', alternative, method.</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mRiskAssessmentID = reader.GetInt32("RiskAssessmentID");
            // The title comes from the RiskAssessmentTitle column, not from a Title column.
            mTitle = reader.GetString("RiskAssessmentTitle");
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");

            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Populates OccurrenceIncidentTemplateRiskAssessmentOwner from the reader.
        /// </summary>
        /// <param name="reader">The DataReader instance.</param>
        public static OccurrenceIncidentTemplateRiskAssessmentOwner GetOccurrenceIncidentTemplateRiskAssessmentOwner(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateRiskAssessmentOwner riskAssessmentOwner 
                = new OccurrenceIncidentTemplateRiskAssessmentOwner();

            // Always fetched by column name.
            riskAssessmentOwner.Fetch(reader, true);
            return riskAssessmentOwner;
        }
        #endregion
        #endregion
    }
}
