using System;
using System.Linq;
using System.Text;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// The class that holds the data for the IncidentMandatoryFieldSetAssignedSource business object
    /// </summary>
    [Serializable]
    public class IncidentMandatoryFieldSetAssignedSource : BacchusBusinessBase2, IAssignedItem
    {
        #region Member Variables

        string mName = string.Empty;
        string mDescription = string.Empty;

        #endregion //Member Variables

        #region Constructors

        IncidentMandatoryFieldSetAssignedSource()
        {
            // Every instance is marked as a child, so it is saved through its parent collection
            // and never on its own.
            MarkAsChild();
        }

        #endregion //Constructors

        #region Data Access

        #region Static

        #region Fetch

        /// <summary>
        /// Fetched the <see cref="IncidentMandatoryFieldSetAssignedSource"/> using the given reader.
        /// </summary>
        /// <param name="reader">The reader containing the data for the <see cref="IncidentMandatoryFieldSetAssignedSource"/>.</param>
        /// <returns></returns>
        public static BacchusBusinessBase2 GetIncidentMandatoryFieldSetAssignedSource(SafeDataReader reader)
        {
            IncidentMandatoryFieldSetAssignedSource assignedSource = new IncidentMandatoryFieldSetAssignedSource();
            assignedSource.Fetch(reader);
            return assignedSource;
        }

        /// <summary>
        /// Fetches the data into the <see cref="IncidentMandatoryFieldSetAssignedSource"/>
        /// from the reader.
        /// </summary>
        /// <param name="reader">The reader containing the data for the <see cref="IncidentMandatoryFieldSetAssignedSource"/>.</param>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("SourceTypeName");
            mDescription = reader.GetString("SourceTypeDescription");
            AfterFetch();
            //At this point we know for sure that the current user can view the source, because otherwise he/she would not be assigned
            mCanView = true;
        }

        #endregion //Fetch

        #region Insert / Update

        /// <summary>
        /// Carries out the operations required to insert / update the <see cref="IncidentMandatoryFieldSetAssignedSource"/> to the persistence
        /// </summary>
        /// <param name="helper">The <see cref="AdoHelper"/> that can be used to perform the insert / update</param>
        /// <param name="args">The arguments containing useful data for the insert / update</param>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            int result = -1;
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(args.Transaction, "CheckSourceForIncidentMandatoryFieldSetID", ID)))
            {
                // The first column of the first row is the check result. Any value above zero
                // means another user has already given the source a set, and zero lets the
                // assignment go ahead.
                if (reader.Read()) result = reader.GetInt32(0);
                else result = int.MinValue; //If we did not get back a record it means the source has been deleted
            }
            // int.MinValue is reserved as a marker for a missing row, so a real result equal to it
            // would also be reported as a deletion.
            if (result == int.MinValue)
            {
                BrokenRules.Assert(
                        string.Format("{0}Deleted", GetType().Name),
                        string.Format("The item {0} has been deleted by another user", FriendlyName),
                        "ObjectConcurrency",
                        true);
            }
            else if (result > 0)
            {
                BrokenRules.Assert(
                        string.Format("{0}Assigned", GetType().Name),
                        string.Format("The source {0} has already been assigned a mandatory field set by another user", FriendlyName),
                        "ObjectConcurrency",
                        true);
            }
            // Both concurrency rules are asserted before this check, so the assignment runs only
            // when neither fired and the object's other rules are also unbroken.
            if (IsValid)
            {
                // The assignment runs inside the caller's transaction, so it commits or rolls back
                // together with the rest of the save.
                helper.ExecuteNonQuery(args.Transaction, "AssignIncidentMandatoryFieldSetToSource", ID, ParentID);
            }
            else
            {
                // A broken rule stops the whole save here rather than skipping this item, and no
                // assignment is written for it.
                throw new BacchusConcurrencyException();
            }
        }

        #endregion //Insert / Update

        #endregion //Static

        #region Instance Level

        #region Fetch

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        /// <summary>
        /// No data is kept in memory for these objects so we have nothing to re-fetch
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion //Fetch

        #region Update

        /// <summary>
        /// Represents a <see cref="IncidentMandatoryFieldSetAssignedSource"/> for update
        /// </summary>
        /// <param name="parentServerObject">The parent of the <see cref="IncidentMandatoryFieldSetAssignedSource"/></param>
        /// <returns>The <see cref="IncidentMandatoryFieldSetAssignedSource"/></returns>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The parent is cast with "as", so a parent of another type makes this line throw
                // a NullReferenceException. The lookup can return null when the parent no longer
                // holds this ID.
                return (parentServerObject as IncidentMandatoryFieldSet).AssignedSources.ItemByID(ID);
            }
            return null;
        }
        
        /// <summary>
        /// Gets the name of the stored procedure used to delete the object
        /// </summary>
        protected override string DeleteSProcName
        {
            get
            {
                return "UnassignIncidentMandatoryFieldSetFromSourceType";
            }
        }

        #endregion //Update

        #endregion //Instance Level

        #endregion //Data Access

        #region Other Methods

        /// <summary>
        /// The friendly name, which is the description of the source
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                // Error messages and the concurrency rules show the full description, not the
                // short name.
                return Description;
            }
        }

        #endregion //Other Methods

        #region Properties

        /// <summary>
        /// The name of the source type
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// The fully qualified name of the source
        /// </summary>
        public string Description
        {
            get
            {
                return mDescription;
            }
        }

        #endregion //Properties

        #region Factory Methods

        /// <summary>
        /// Gets a new <see cref="IncidentMandatoryFieldSetAssignedSource"/>
        /// </summary>
        /// <param name="id">The id of the <see cref="IncidentMandatoryFieldSetAssignedSource"/></param>
        /// <param name="description">The description of the <see cref="IncidentMandatoryFieldSetAssignedSource"/></param>
        /// <returns>The new <see cref="IncidentMandatoryFieldSetAssignedSource"/></returns>
        public static IncidentMandatoryFieldSetAssignedSource NewIncidentMandatoryFieldSetAssignedSource(int id, string description)
        { 
            IncidentMandatoryFieldSetAssignedSource source = new IncidentMandatoryFieldSetAssignedSource();
            source.SetID(id);
            source.mDescription = description;
            // The description must not be null, since Split is called on it directly.
            string[] items = description.Split('\\');
            // A description with no backslash yields one item, so the name is the whole
            // description; otherwise the name is the text after the last backslash, e.g.
            // "Site\\Ward\\Pharmacy" gives "Pharmacy". A trailing backslash gives an empty name.
            source.mName = items.Length == 1 ? items[0] : items[items.Length - 1];
            return source;
        }

        #endregion //Factory Methods

        #region Criteria

        /// <summary>
        /// Holds the criteria for fetch
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Creates the criteria for fetch
            /// </summary>
            public Criteria() : base(typeof(IncidentTemplateAssignedSource)) { }
        }

        #endregion //Criteria
    }
}
