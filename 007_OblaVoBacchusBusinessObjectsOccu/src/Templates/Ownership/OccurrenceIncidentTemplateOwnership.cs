#region BACCHUS Using Headers

using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership
{
    /// <summary>
    /// Holds the ownership and initiation definition of incidents originating from a location.
    /// </summary>
    [Serializable()]
    public class OccurrenceIncidentTemplateOwnership
        : BacchusAuditableBase<OccurrenceIncidentTemplateOwnership>
    {
        #region Business Properties And Methods

        /// <summary>
        /// Gets the location ID.
        /// </summary>        
        public int LocationID
        {
            get { return mLocationID; }
        }

        /// <summary>
        /// Gets the Name of the current location.
        /// </summary>
        public string LocationName
        {
            get { return mLocationName; }
        }

        /// <summary>
        /// Gets and Sets the ID of the Owner Person.
        /// </summary>  
        /// <value>An <see cref="int:Int32"/> representing the primary key - ID.</value>
        /// <remarks>-1 represents no info being captured.</remarks>
        public int OwnerPersonID
        {
            // Setting the same owner again does not mark the ownership dirty.
            get { return mOwnerPersonID; }
            set
            {
                if(this.mOwnerPersonID != value)
                {
                    this.mOwnerPersonID = value;
                    this.PropertyHasChanged("OwnerPersonID");
                }
            }
        }

        /// <summary>
        /// Gets the Name of the Owner Person.
        /// </summary>
        public string OwnerPersonName
        {
            get { return mOwnerPersonName; }
        }

        /// <summary>
        /// Gets the collection OccurrenceIncidentTemplateStageLocationOwners of this collection.
        /// </summary>
        public OccurrenceIncidentTemplateStageLocationOwnersCollection Stages
        {
            get { return mStageOwnersCollection; }
        }

        /// <summary>
        /// Gets the collection of OccurrenceIncidentTemplateRiskAssessmentOwners of this collection.
        /// </summary>
        public OccurrenceIncidentTemplateRiskAssessmentOwnersCollection RiskAssessments
        {
            get { return mRiskAssessmentOwnersCollection; }
        }
        #endregion

        #region Variables

        /// <summary>
        /// The variable in which the LocationID of this OccurrenceIncidentTemplateOwnership is held.
        /// </summary>
        private int mLocationID = -1;

        /// <summary>
        /// The variable in which the OwnerPersonID of this OccurrenceIncidentTemplateOwnership is held.
        /// </summary>
        private int mOwnerPersonID = -1;

        /// <summary>
        /// The variable in which the LocationName of this OccurrenceIncidentTemplateOwnership is held.
        /// </summary>
        private string mLocationName = string.Empty;

        /// <summary>
        /// The variable in which the OwnerPersonName of this OccurrenceIncidentTemplateOwnership is held.
        /// </summary>
        private string mOwnerPersonName = string.Empty;

        /// <summary>
        /// The variable in which the OccurrenceIncidentTemplateStageLocationOwners of this collection is held.
        /// </summary>
        private OccurrenceIncidentTemplateStageLocationOwnersCollection mStageOwnersCollection = OccurrenceIncidentTemplateStageLocationOwnersCollection.NewOccurrenceIncidentTemplateStageLocationOwnersCollection();

        /// <summary>
        /// The variable in which the OccurrenceIncidentTemplateRiskAssessmentOwners of this collection is held.
        /// </summary>
        private OccurrenceIncidentTemplateRiskAssessmentOwnersCollection mRiskAssessmentOwnersCollection = OccurrenceIncidentTemplateRiskAssessmentOwnersCollection.NewOccurrenceIncidentTemplateRiskAssessmentOwnersCollection();

        #endregion

        #region Private Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OccurrenceIncidentTemplateOwnership"/> class.
        /// </summary>
        private OccurrenceIncidentTemplateOwnership()
        {
            // require use of factory methods
            MarkAsChild();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Called after a new or pre-existing ID has been assigned to a business object at any level in an aggregate root. Ensures that the gets and sets are attached to the
        /// database values in a refetch situation.
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Called by the GetOwnershipParameterCollection method to determine which SecurableObjectType enum value must be associated with this object.
        /// </summary>
        /// <remarks>
        /// Every class deriving from the AuditableBase class must override this method and return the correct SecurableObjectType enum value for the object.
        /// </remarks>
        protected override SecurableObjectType ObjectType
        {
            // No securable object type is given for ownership rows.
            get { return SecurableObjectType.NoInformationCaptured; }
        }

        /// <summary>
        /// Called by the SetSecurityRights method to determine which ModuleName is associated with this object.
        /// </summary>		
        protected override ModuleKey Module
        {
            get { return ModuleKey.Occurrences_IncidentManagement; }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of this object populated from the values passed in from the <see cref="Csla.Data.SafeDataReader"/>.
        /// </summary>
        /// <param name="reader">The <see cref="Csla.Data.SafeDataReader"/> from which to fetch the object.</param>
        /// <returns>A new and populated instance of the <see cref="OccurrenceIncidentTemplateOwnership"/>.</returns>
        public static OccurrenceIncidentTemplateOwnership GetOwnershipFromReader(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateOwnership ownership = new OccurrenceIncidentTemplateOwnership();

            // Always fetched by column name.
            ownership.Fetch(reader, true);

            return ownership;
        }

        /// <summary>
        /// Creates a collection parameter dependant on the update type of the object.
        /// </summary>
        /// <param name="updateType">The type of update being performed on the object.</param>
        /// <returns>A collection of <see cref="IDataParameter"/>s.</returns>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            // Delete and update identify the row by its ID; insert has no ID yet.
            if (updateType == BusinessBaseUpdateType.Delete || updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            }

            // Only an insert sends the template, taken from the parent ID, and the location, so
            // these never change once the row exists.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("TemplateID", ParentID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("LocationID", mLocationID, -1, "Sql"));
            }

            // The owner is sent for both insert and update but not for delete.
            if (updateType == BusinessBaseUpdateType.Modify || updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1, "Sql"));
            }

            return parameters;
        }

        /// <summary>
        /// Hydrates the calling business object from the database using reflection and convention - checks for properties that match the name of fields in the reader and
        /// copies their values into the field in the business object
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <param name="textBased">Determines whether the <see cref="Csla.Data.SafeDataReader"/> was passed-in using the 'fast load', alternative, method.</param>
        /// <remarks>If textBased is set to true then you need to refer to the table column names in code (for example: reader.GetInt32("attribute_name")). If not use the
        /// (0 based) index (for example: reader.GetInt32(0)).</remarks>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Fields are set before the base fetch, which receives the caller's textBased flag.
            SetID(reader.GetInt32("ID"));
            mLocationID = reader.GetInt32("LocationID");
            mLocationName = reader.GetString("LocationName");
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Grants view rights and marks the object as 'old' (=used).
        /// </summary>
        protected override void AfterFetch()
        {
            mCanView = true;
            // A fetched ownership is marked old so that the next save updates it rather than
            // inserting it again.
            MarkOld();

            base.AfterFetch();
        }
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="locationID">The ID of the location this ownership defines.</param>
        /// <param name="locationName">The name of the location this ownership defines.</param>
        /// <returns>A new and default instance of this class.</returns>
        internal static OccurrenceIncidentTemplateOwnership NewOccurrenceIncidentTemplateOwnership(int locationID, string locationName)
        {
            // A new ownership keeps the -1 owner until OwnerPersonID is set.
            return new OccurrenceIncidentTemplateOwnership()
                       {
                           mLocationName = locationName,
                           mLocationID = locationID
                       };
        }

        /// <summary>
        /// Gets the correct ownership object if this one is out of date.
        /// </summary>
        protected override OccurrenceIncidentTemplateOwnership GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Assumes the parent is an OccurrenceIncidentTemplate; any other type makes the cast
            // throw.
            OccurrenceIncidentTemplate template = (OccurrenceIncidentTemplate)parentServerObject;

            // Finds the matching ownership by ID in the parent's current list.
            return template.Ownership.ItemByID(ID);
        }

        /// <summary>
        /// Updates the child objects of the current object.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Stage owners are saved before risk assessment owners, and both are saved before the
            // base updates its own children.
            mStageOwnersCollection.Update(this, args);
            mRiskAssessmentOwnersCollection.Update(this, args);

            base.DoUpdateChildCollections(args);
        }

        /// <summary>
        /// Creates a new StageOwners list and registers the object for notifications.
        /// </summary>
        internal void InitialiseStageOwners()
        {
            // Replaces any stage owners already held, so it has to run before the stage owner rows
            // are fetched.
            mStageOwnersCollection = OccurrenceIncidentTemplateStageLocationOwnersCollection.NewOccurrenceIncidentTemplateStageLocationOwnersCollection();
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Fetches the stage owner based on the reader values passed in.
        /// </summary>
        /// <param name="reader">The reader containing data of the child object to deserialise.</param>
        internal void FetchStageOwner(SafeDataReader reader)
        {
            // A stage owner is added only while the collection exists.
            if (mStageOwnersCollection != null)
                mStageOwnersCollection.Add(OccurrenceIncidentTemplateStageLocationOwner.GetOccurrenceIncidentTemplateStageLocationOwner(reader));
        }

        /// <summary>
        /// Initialises the action owners of each stage owner.
        /// </summary> 
        public void InitialiseActionOwners()
        {
            foreach (OccurrenceIncidentTemplateStageLocationOwner workflowInterfaceOwner in mStageOwnersCollection)
            {
                workflowInterfaceOwner.InitialiseActionOwners();
            }

        }

        /// <summary>
        /// Fetches the stage action owners out of the reader.
        /// </summary>
        /// <param name="reader"></param>
        public void FetchStageActionOwner(SafeDataReader reader)
        {
            // An action row whose TemplateStageOwnerID matches no stage owner is skipped.
            OccurrenceIncidentTemplateStageLocationOwner stageOwner =
                mStageOwnersCollection.ItemByID(reader.GetInt32("TemplateStageOwnerID"));

            if (stageOwner != null)
                stageOwner.FetchAction(reader);
        }

        /// <summary>
        /// Creates a new RiskAssessmentOwners list and registers the object for notifications.
        /// </summary>
        public void InitialiseRiskAssessmentOwners()
        {
            // Replaces any risk assessment owners held, so this runs before
            // FetchRiskAssessmentOwner is called for each row.
            mRiskAssessmentOwnersCollection = OccurrenceIncidentTemplateRiskAssessmentOwnersCollection.NewOccurrenceIncidentTemplateRiskAssessmentOwnersCollection();
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Fetches a risk assessment owner out of the reader.
        /// </summary>
        /// <param name="reader">The reader containing data of the child object to deserialise.</param>
        public void FetchRiskAssessmentOwner(SafeDataReader reader)
        {
            // Unlike stage owners, this has no null check on the collection.
            mRiskAssessmentOwnersCollection.Add(OccurrenceIncidentTemplateRiskAssessmentOwner.GetOccurrenceIncidentTemplateRiskAssessmentOwner(reader));
        }
        #endregion
    }

    /// <summary>
    /// Holds the ownership definitions of a template per location.
    /// </summary>
    [Serializable()]
    public class OccurrenceIncidentTemplateOwnershipsCollection
        : BacchusBusinessListBase
        <OccurrenceIncidentTemplateOwnershipsCollection, OccurrenceIncidentTemplateOwnership>
    {
        internal static OccurrenceIncidentTemplateOwnershipsCollection NewOccurrenceIncidentTemplateOwnershipsCollection()
        {
            return new OccurrenceIncidentTemplateOwnershipsCollection();
        }

        /// <summary>
        /// Retrieves the specified collection of object from the SafeDataReader passed in.
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <returns>The collection of objects retrieved from the database.</returns>
        public static OccurrenceIncidentTemplateOwnershipsCollection GetOccurrenceIncidentOwnerships(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateOwnershipsCollection oiOwnerships = NewOccurrenceIncidentTemplateOwnershipsCollection();
            oiOwnerships.Fetch(reader);
            return oiOwnerships;
        }

        /// <summary>
        /// Adds a new <see cref="OccurrenceIncidentTemplateOwnership"/> to this collection.
        /// </summary>
        /// <param name="locationID">The ID of the location for which this ownership defines rules.</param>
        /// <param name="locationName">The name of the location for which this ownership defines rules.</param>
        /// <returns>A new <see cref="OccurrenceIncidentTemplateOwnership"/>.</returns>
        public OccurrenceIncidentTemplateOwnership AddNewOwnership(int locationID, string locationName)
        {
            OccurrenceIncidentTemplateOwnership ownership = OccurrenceIncidentTemplateOwnership.NewOccurrenceIncidentTemplateOwnership(locationID, locationName);
            // LocationAdded is sent only after the ownership is in the collection.
            Add(ownership);
            Notify("LocationAdded", ownership);
            return ownership;
        }

        /// <summary>
        /// Creates and populates a new instance of the child object - The <see cref="OccurrenceIncidentTemplateOwnership"/>.
        /// </summary>
        /// <param name="reader">The <see cref="Csla.Data.SafeDataReader"/> containing the data to use to populate this child object.</param>
        /// <returns>A populated child object.</returns>
        /// <remarks>This method is called from the base collection class' populate method.</remarks>
        protected override OccurrenceIncidentTemplateOwnership PopulateChildObject(SafeDataReader reader)
        {
            // Each reader row becomes one ownership, read by column name.
            return OccurrenceIncidentTemplateOwnership.GetOwnershipFromReader(reader);
        }

        /// <summary>
        /// Clears and recreates the stage owners of every ownership in the list.
        /// </summary>
        internal void InitialiseStageOwners()
        {
            foreach (OccurrenceIncidentTemplateOwnership ownership in this)
            {
                ownership.InitialiseStageOwners();
            }
        }

        /// <summary>
        /// Sets the action owner list of the stage owner child items.
        /// </summary>
        public void InitialiseActionOwners()
        {
            foreach (OccurrenceIncidentTemplateOwnership ownership in this)
            {
                ownership.InitialiseActionOwners();
            }
        }

        /// <summary>
        /// Initialises the RiskAssessmentOwners.
        /// </summary>
        public void InitialiseRiskAssessmentOwners()
        {
            foreach (OccurrenceIncidentTemplateOwnership ownership in this)
            {
                ownership.InitialiseRiskAssessmentOwners();
            }
        }
    }
}
