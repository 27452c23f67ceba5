#region BACCHUS Using Headers

using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Csla;
using Csla.Validation;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core.Workflow;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{    
    /// <summary>
    /// The base class of a team member of an occurrence/incident stage in a template.
    /// </summary>
    [Serializable()]
    public abstract class OccurrenceIncidentTemplateTeamMemberBase<T>
        : BacchusBusinessBase<T>
        where T : OccurrenceIncidentTemplateTeamMemberBase<T>
    {
        #region Variables

        #region Protected Variables
        
        /// <summary>
        /// The variable in which the PersonID of this WorkflowRole is held.
        /// </summary>
        protected int mPersonID = -1;

        /// <summary>
        /// The variable in which the Note of this WorkflowRole is held.
        /// </summary>
        protected string mNote = string.Empty;

        #endregion

        #endregion

        #region Properties

        #region Data Properties

        /// <summary>
        /// Gets the person ID.
        /// </summary>
        /// <value>A <see cref="int:Int32"/> representing the person ID.</value>
        /// <remarks>-1 represents no person ID.</remarks>
        public virtual Int32 PersonID
        {
            // Read only, because the person is fixed when the member is created and is only
            // changed by a fetch or a refresh.
            get { return mPersonID; }
        }

        /// <summary>
        /// Gets and sets the note.
        /// </summary>
        [Visibility(Attributes.VisibilityTargets.Both)]
        public virtual string Note
        {
            get { return mNote; }
            set
            {
                // Setting the same note again does not mark the member dirty.
                if (value != mNote)
                {
                    mNote = value;
                    PropertyHasChanged("Note");
                }
            }
        }

        #endregion

        #endregion

        #region Overrides

        #region Fetch

        /// <summary>
        /// Hydrates the calling business object from the database using reflection and convention - checks for properties that match the name of fields in the reader and
        /// copies their values into the field in the business object
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <remarks>If textBased is set to true then you need to refer to the table column names in code (for example: reader.GetInt32("attribute_name")). If not use the
        /// (0 based) index (for example: reader.GetInt32(0)).</remarks>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Fields are read by column name before the base fetch, and the base is always told
            // the reader is text based.
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);
            ResetChildCollections();
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            mPersonID = reader.GetInt32("PersonID");
            // The note is read with the data reader's string getter, which gives an empty string
            // rather than null for a database null.
            mNote = reader.GetString("Note");
        }

        /// <summary>
        /// Called after a new or pre-existing ID has been assigned to a business object at any level in an aggregate root. Ensures that the gets and sets are attached to the database values in a refetch situation.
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
            // A delete uses only the base parameters; the person and note are sent for insert and
            // update.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<System.Data.IDataParameter> parameters = new Collection<System.Data.IDataParameter>();

            parameters.Add(ConnectionFactory.GetParameter("PersonID", mPersonID, -1, "Sql"));
            // An empty note is passed with an empty string as its empty marker, in the same way -1
            // marks no person.
            parameters.Add(ConnectionFactory.GetParameter("Note", mNote, string.Empty, "Sql"));

            return parameters;
        }

        /// <summary>
        /// Copies values from a reference retrieved instance of the process calling object passed in. This overriden function determines which fields should get copied over.
        /// </summary>
        /// <param name="refreshed">The reference object retrieved from the database.</param>
        protected override void CopyValuesFrom(T refreshed)
        {
            // A null refreshed object leaves the person and note unchanged.
            if (refreshed != null)
            {
                mPersonID = refreshed.PersonID;
                mNote = refreshed.Note;
            }
        }

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddClientSideRules()
        {
            // Notes are capped at 2000 characters; a longer note breaks this rule and makes the
            // member invalid.
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Note", string.Empty, 2000));
        }

        #endregion
        #endregion
    }
}
