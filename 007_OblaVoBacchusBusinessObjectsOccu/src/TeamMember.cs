/*
 * Represents a person attached to an occurrence incident stage as an editable child object, keyed
 * by the person's ID and saved through stage-and-person stored procedures. Rows are read by column
 * name, with the department organisation taken from the first non-empty of three description
 * columns before the base fetch runs. The stage ID for updates and deletes comes from the parent,
 * and GetParentStage reaches that stage through the owning TeamMembersCollection.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using Csla.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Represents a read write version of <see cref="TeamMemberBase"/>.
    /// </summary>
    [Serializable()]
    [ChildOf("OccurrenceIncidentStage")]
    public class TeamMember : TeamMemberBase<TeamMember>
    {
        private string mDepartmentOrganisation = string.Empty;

        #region Constructors & Factory Methods

        protected TeamMember()
        {
            // MarkAsChild makes every instance a child object, so it is saved through its parent
            // rather than on its own.
            MarkAsChild();
        }

        /// <summary>
        /// Creates an instance of a <see cref="TeamMember"/> type from a data reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static TeamMember GetTeamMember(SafeDataReader reader)
        {
            TeamMember returnVal = new TeamMember();
            returnVal.Fetch(reader, true);
            return returnVal;
        }

        /// <summary>
        /// Creates an instance of a <see cref="TeamMember"/> type.
        /// </summary>
        /// <returns></returns>
        internal static TeamMember NewTeamMember()
        {
            return new TeamMember();
        }


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the person ID.
        /// </summary>
        /// <value>The person ID.</value>
        [ReferenceTypeName("Person")]
        public override int PersonID
        {
            get { return base.PersonID; }
            // Setting the person also sets the object ID, so ID follows the person and the
            // PersonID parameter sent on save is that person's ID.
            set
            {
                base.PersonID = value;
                SetID(value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the person.
        /// </summary>
        /// <value>The name of the person.</value>
        public string PersonName
        {
            get { return mPersonName; }
            set { mPersonName = value; }
        }

        /// <summary>
        /// Gets or sets the department organisation.
        /// </summary>
        /// <value>The department organisation.</value>
        public string DepartmentOrganisation
        {
            get { return mDepartmentOrganisation; }
            set { mDepartmentOrganisation = value; }
        }

        #endregion

        #region Protected/Internal Methods

        protected override object GetIdValue()
        {
            return mPersonID;
        }

        protected override void ApplySecurity()
        {
            // Viewing is allowed for every team member with no further check.
            mCanView = true;
        }

        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            // Example: with an empty supplier description and a customer description present, the
            // customer text is used and the department column is not read. If all three are empty
            // the value stays empty.
            mDepartmentOrganisation = reader.GetString("SupplierDescription");
            if (String.IsNullOrEmpty(mDepartmentOrganisation))
            {
                mDepartmentOrganisation = reader.GetString("CustomerDescription");
                if (String.IsNullOrEmpty(mDepartmentOrganisation))
                    mDepartmentOrganisation = reader.GetString("DepartmentDescription");
            }
            base.FetchViaColumnNames(reader);
            // SetID comes after the base fetch so it uses the mPersonID value present once that
            // fetch has run.
            this.SetID(mPersonID);
        }

        protected override TeamMember GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Finds this member's counterpart in the parent stage's TeamMembers by person ID; with
            // no parent, null is returned.
            if (parentServerObject != null)
            {
                return (parentServerObject as OccurrenceIncidentStage).TeamMembers.ItemByID(PersonID);
            }
            return null;
        }

        #endregion

        #region Fetch/Add/Update/Delete

        protected override string FetchSProcName
        {
            get { return "SelectTeamMemberByStageIDAndPersonID"; }
        }

        protected override string UpdateSProcName
        {
            get { return "UpdateTeamMemberByStageIDAndPersonID"; }
        }

        protected override string DeleteSProcName
        {
            get { return "DeleteTeamMemberByStageIDAndPersonID"; }
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete needs only the person and stage IDs to identify the row. Other updates also
            // send the note, the only value saved here besides the key.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                Collection<IDataParameter> deleteParameters = new Collection<IDataParameter>();
                deleteParameters.Add(ConnectionFactory.GetParameter("PersonID", ID, -1, "Sql"));
                deleteParameters.Add(ConnectionFactory.GetParameter("StageID", ParentID, -1, "Sql"));
                return deleteParameters;
            }
            else
            {
                Collection<IDataParameter> parameters = new Collection<IDataParameter>();
                parameters.Add(ConnectionFactory.GetParameter("PersonID", ID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("Note", mNote, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("StageID", ParentID, -1, "Sql"));
                return parameters;
            }
        }

        protected override bool AlwaysCopyFrom(TeamMember dbObj)
        {
            return dbObj.Note != mNote;
        }

        #endregion

        #region Related Objects

        /// <summary>
        /// Retrieves the parent OccurrenceIncidentStage object for this team member.
        /// </summary>
        /// <returns>An OccurrenceIncidentStage object or <c>Null</c> if this team member has not been added to a parent collection.</returns>
        public OccurrenceIncidentStage GetParentStage()
        {
            // Returns null while the member is not inside a TeamMembersCollection, for instance
            // before it is added to a stage.
            if (Parent != null && Parent is TeamMembersCollection)
                return ((TeamMembersCollection)Parent).GetParentStage();
            else
                return null;
        }

        #endregion
    }
}
