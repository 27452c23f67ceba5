/*
 * A named, auditable set of Incident fields that must be filled before closure, together with the
 * incident sources the set is assigned to. A set loads either by its own ID or by an incident
 * source type ID. In the source case a custom fetch reads the first matching row, or leaves the ID
 * at -1 when there is none. After the header row is read, the two child collections are loaded. On
 * save, the title is written and each child collection is updated. Deleting a set first unassigns
 * it from its sources within the same transaction.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using GotDotNet.ApplicationBlocks.Data;
using Session = OblaVo.CSLAUtils.Session.Session2;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// Auto generated root class that use the admin tool to create class and stored procedures.
    /// It inherits BacchusAuditableBase class in the BacchusBusinessObjects assembly.
    /// </summary>
    [Serializable()]
    public class IncidentMandatoryFieldSet: BacchusAuditableBase
    {	
		#region Properties 	
        private string mTitle = string.Empty;

		/// <summary>
		/// Gets or Sets Title Property.
		/// </summary>
		/// <value>The Title Property</value>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value;
                  // The value is stored before MarkDirtyNotify is called, so anything notified
                  // reads the new title.
                  MarkDirtyNotify("Title", mTitle); }
        }

        /// <summary>
        /// A new set starts with empty child collections; FetchChildren replaces them with loaded
        /// ones, and CopyValuesTo can replace them too.
        /// </summary>
        [CSLA.AutoDispose, CSLA.AutoObserve]
        private IncidentMandatoryFieldsCollection mMandatoryFieldsCollection = IncidentMandatoryFieldsCollection.NewIncidentMandatoryFieldsCollection();

        public IncidentMandatoryFieldsCollection MandatoryFields
        {
            get { return mMandatoryFieldsCollection; }
        }

        [CSLA.AutoDispose, CSLA.AutoObserve]
        private IncidentMandatoryFieldSetAssignedSourcesCollection mAssignedSourcesCollection = IncidentMandatoryFieldSetAssignedSourcesCollection.NewIncidentMandatoryFieldSetAssignedSourcesCollection();

        public IncidentMandatoryFieldSetAssignedSourcesCollection AssignedSources
        {
            get { return mAssignedSourcesCollection; }
        }

        #endregion 				// Properties

        #region Bacchus Framework Methods

        #region Required

        protected override void ReFetch()
		{
            // Reloads from the store using the current ID, so any unsaved changes are replaced.
            this.Fetch(this.ID);
		}

        protected override SecurableObjectType ObjectType
		{
            get { return SecurableObjectType.IncidentMandatoryFieldSet; }
		}

        protected override ModuleKey Module
        {
            get { return ModuleKey.IncidentManagement; }
        }

        #endregion 				// Required

        #region Suggested

        protected override void CheckSimpleRules()
        {
            // Assert records a broken rule when its last argument is true, so a null or empty
            // title breaks TitleNull.
            BrokenRules.Assert("TitleNull", "You must enter a title for the mandatory field set", "Title", string.IsNullOrEmpty(mTitle));
            // The null guard means a null title breaks only TitleNull; a title of 201 characters
            // breaks TitleMaxLength, but one of exactly 200 does not.
            BrokenRules.Assert("TitleMaxLength", string.Format("The title must not exceed {0} characters", 200), "Title", mTitle != null && mTitle.Length > 200);
            base.CheckSimpleRules();
        }

        protected override void CheckDelayedRules()
        {
            // Counts other stored sets with the same title; this set's own row is left out, so an
            // existing set keeps its title when saved.
            var recordCount = RecordsCount.GetRecordsCount(new Filters.Conditions.Conjunction(new Filters.Conditions.SimpleCondition("IncidentMandatoryFieldSet.Title", Filters.Conditions.Operator.EqualTo, mTitle), new Filters.Conditions.SimpleCondition("IncidentMandatoryFieldSet.ID", Filters.Conditions.Operator.NotEqualTo, ID)), "IncidentMandatoryFieldSet");

            // One other set with the same title is enough to make recordCount.Count non-zero and
            // break the rule.
            BrokenRules.Assert("TitleUnique", "The title must be unique", "Title", recordCount.Count != 0);
            base.CheckDelayedRules();
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // Only a source lookup takes this path; fetches by the set's own ID go to the base
            // implementation.
            if (criteria is SourceCriteria)
            {
                int incidentSourceTypeID = ((SourceCriteria)criteria).ID;
                using (System.Data.IDbConnection connection = CreateConnection())
                {
                    connection.Open();
                    try
                    {
                        AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                        using (CSLA.Data.SafeDataReader reader = new CSLA.Data.SafeDataReader(helper.ExecuteReader(connection, "SelectIncidentMandatoryFieldSetBySourceTypeID", incidentSourceTypeID)))
                        {
                            try
                            {
                                // Only the first row is used; any further rows for the same source
                                // type are ignored.
                                if (reader.Read())
                                {
                                    this.Fetch(reader, true);
                                    // Returning inside the using and try blocks still runs the
                                    // finally blocks, so the reader and the connection are closed
                                    // either way.
                                    return;
                                }
                                else
                                {
                                    // When no set is assigned to the source, the ID becomes -1,
                                    // the title stays empty and no children are loaded.
                                    SetID(-1);
                                }
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
            else
                base.DataPortal_Fetch(criteria);
        }

		protected override void Fetch(CSLA.Data.SafeDataReader reader, bool textBased)
		{
		    // The text-based path reads columns by name, while the other path reads by position: 0
		    // is ID, 1 is Title and 2 is Version.
		    if (textBased)
		    {
                this.SetID(reader.GetInt32("ID"));
                mTitle = reader.GetString("Title");
                // Copies 8 bytes of the row version into VersionString, which is held for later
                // saves.
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
		    }
		    else
		    {
                this.SetID(reader.GetInt32(0));
                mTitle = reader.GetString(1);
                reader.GetBytes(2, 0, this.VersionString, 0, 8);
		    }
			
			this.AfterFetch();

            // Children load only when mCanView is set; ApplySecurity in this class always sets it
            // to true.
            if (mCanView)
                this.FetchChildren();
		}

        protected override void ApplySecurity()
        {
            this.mCanView = true;
        }

        private void FetchChildren()
        {
            // Both collections are fetched using this set's ID, so the ID must be set before this
            // runs.
            mMandatoryFieldsCollection = IncidentMandatoryFieldsCollection.GetIncidentMandatoryFieldsCollection(this);
            mAssignedSourcesCollection = IncidentMandatoryFieldSetAssignedSourcesCollection.GetIncidentManadatoryFieldAssignedSourcesCollection(this);
        }

		#region Data Access

		//////////////////////////////////////
		// Data Acess
		//////////////////////////////////////

        #region Insert Update Delete

		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
            // Deletion uses only the base parameters; the title is not needed.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            var parameters = new ArrayList();

            // add the id if this is an update
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add( DataAccess.ConnectionFactory.GetParameter( "@ID", ID, -1 ) );

            // The title is sent on both insert and modify; only a modify also sends @ID.
            parameters.Add(DataAccess.ConnectionFactory.GetParameter( "@Title", mTitle, String.Empty ));
            return (System.Data.IDataParameter[])parameters.ToArray( typeof( System.Data.IDataParameter ) );    
		}

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // When the set is being deleted, its source assignments are removed first, using
            // args.Transaction so they succeed or fail together with the rest of the save.
            if (IsDeleted)
            {
                AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                helper.ExecuteNonQuery(args.Transaction, "UnassignIncidentMandatoryFieldSetFromSourceByIncidentMandatoryFieldSetID", ID);
            }

            base.DoBeforeUpdate(args);            
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // The fields are saved before the assigned sources, and each is skipped if its
            // collection is null.
            if (mMandatoryFieldsCollection != null)
                mMandatoryFieldsCollection.Update(this, args);

            if (mAssignedSourcesCollection != null)
                mAssignedSourcesCollection.Update(this, args);

            base.DoUpdateChildCollections(args);
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{				
			base.DoInsertUpdate(helper, args);
			// After the base save, an "Added" event is recorded for this entity.
			args.AddEvent("IncidentMandatoryFieldSet", "Added");
		}

		#endregion // Insert Update Delete


        #region Src Criteria

        [Serializable()]
        private class SourceCriteria : BacchusBusinessBase2.DefaultCriteria
        {
            public SourceCriteria(int id)
                : base(id, typeof(IncidentMandatoryFieldSet))
            {
            }
        }

        /// <summary>
        /// SourceCriteria is the type DataPortal_Fetch handles specially, so a source with no set
        /// gives an object whose ID is -1 rather than null.
        /// </summary>
        public static IncidentMandatoryFieldSet GetMandatoryFieldSetForSource(int incidentSourceTypeID)
        {
            return Session.Instance().GetObject
                (
                    new SourceCriteria(incidentSourceTypeID)
                ) as IncidentMandatoryFieldSet;
        }
        #endregion // Src Criteria

        #region Criteria

        [Serializable()]
        private class Criteria : BacchusBusinessBase2.DefaultCriteria
        {
            public Criteria(int id)
                : base(id, typeof(IncidentMandatoryFieldSet))
            {
            }
        }

        #endregion // Criteria


        #endregion // Data Access

        #endregion 				// Suggested

        #endregion				// Bacchus Framework Methods

		#region Class Factory Methods 

        /// <summary>
        /// Gets the mandatory field set for the supplied ID or -1 for no Mandatory field set.
        /// </summary>
        /// <param name="id">The id of the mandatory field</param>
        /// <returns>The mandator field set</returns>
        public static IncidentMandatoryFieldSet GetMandatoryFieldSetByID(int id)
        {	    
            // Looks up by the set's own ID through the session, using the base fetch path.
            return Session.Instance().GetObject
                (
                    new Criteria(id)
                ) as IncidentMandatoryFieldSet;
        }

		/// <summary>
        /// Creates an instance of IncidentMandatoryFieldSet class.
        /// </summary>
		public static IncidentMandatoryFieldSet NewIncidentMandatoryFieldSet()
		{
			return new IncidentMandatoryFieldSet();
		}

        /// <summary>
		/// Gets an instance of IncidentMandatoryFieldSet class for the first row of a
		/// specified SafeDataReader. The IsNew property is set to true.
		/// </summary>
		public static IncidentMandatoryFieldSet GetMandatoryFieldSet(CSLA.Data.SafeDataReader reader)
		{
            IncidentMandatoryFieldSet incidentMandatoryFieldSet = NewIncidentMandatoryFieldSet();
			// Passes false so columns are read by position, so the reader must supply ID, Title
			// and Version in the first three columns.
			incidentMandatoryFieldSet.Fetch(reader, false);
			return incidentMandatoryFieldSet;
		}


        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Objects of any other type skip straight to the base copy.
            if (dbObj is IncidentMandatoryFieldSet)
            {
                var incidentMandatoryFieldSet = dbObj as IncidentMandatoryFieldSet;
                this.mTitle = incidentMandatoryFieldSet.Title;
                // The collections are shared by reference with dbObj rather than rebuilt, so later
                // changes through either object affect the same lists.
                this.mAssignedSourcesCollection = incidentMandatoryFieldSet.AssignedSources;
                this.mMandatoryFieldsCollection = incidentMandatoryFieldSet.MandatoryFields;
            }

            base.CopyValuesTo(dbObj);
        }
   		#endregion				// Class Factory Methods

        #region Constructor
        /// <summary>
        /// The private default constructor prevents users from creating an instance with the new keyword.
        /// </summary>
        private IncidentMandatoryFieldSet() : base()
        {
            RegisterToObjects();
        }
        #endregion // Constructor
   }
}
