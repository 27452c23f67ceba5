/*
 * Stores one person and a note as a child of an incident template stage. It can be built from a
 * person ID, copied from another member, read from a data row or deserialized. GetObjectData
 * writes the fields together with the ID and state flags, and SafeDeserialize restores them.
 * Saving uses stored procedures keyed by the parent template stage and the person. ApplyValuesTo
 * copies the person and note onto a live TeamMember.
 */
using System;
using System.Data;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using System.Collections.ObjectModel;
using System.Linq;
using Csla;
using System.Data.Common;
using System.Runtime.Serialization;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable]
    public class OccurrenceIncidentTemplateTeamMember : OccurrenceIncidentTemplateTeamMemberBase<OccurrenceIncidentTemplateTeamMember>, System.Runtime.Serialization.ISerializable
    {
        // Used for unique index in occurrence teams collection
        int mTempID;

        /// <summary>
        /// Set true only by the reader factory, or restored from serialized data.
        /// </summary>
        bool mFetchedFromDB;
        #region Constructors

        /// <summary>
        /// Every other constructor chains here, so each instance is marked as a child.
        /// </summary>
        private OccurrenceIncidentTemplateTeamMember()
        {
            MarkAsChild();
        }

        private OccurrenceIncidentTemplateTeamMember(int personID)
            : this()
        {
            mPersonID = personID;
        }

        /// <summary>
        /// Copies only PersonID and Note. The ID, temporary ID and state flags keep their defaults.
        /// </summary>
        private OccurrenceIncidentTemplateTeamMember(OccurrenceIncidentTemplateTeamMember existing)
            : this()
        {
            mPersonID = existing.PersonID;
            mNote = existing.Note;
        }

        /// <summary>
        /// MarkOld runs first, so the instance stays old unless a true IsNew entry is read later.
        /// </summary>
        public OccurrenceIncidentTemplateTeamMember(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : this()
        {
            MarkOld();
            SafeDeserialize(info);
        }

        /// <summary>
        /// PersonID and Note are read directly first, so data lacking either one throws. In the
        /// loop, a PersonID entry sets ID to the person ID, but a later ID entry overrides it.
        /// GetObjectData writes PersonID before ID. Flag entries can only set a state. A false
        /// value leaves the state as the constructor left it. The Version entry has no case and is
        /// ignored.
        /// </summary>
        void SafeDeserialize(System.Runtime.Serialization.SerializationInfo info)
        {
            mPersonID = info.GetInt32("PersonID");
            mNote = info.GetString("Note");
        
            System.Runtime.Serialization.SerializationInfoEnumerator myEnumerator = info.GetEnumerator();
            myEnumerator.Reset();
            while (myEnumerator.MoveNext())
            {
                System.Runtime.Serialization.SerializationEntry entry = myEnumerator.Current;

                switch (entry.Name)
                {
                    case "PersonID":
                        mPersonID = info.GetInt32("PersonID");
                        SetID(info.GetInt32("PersonID"));
                        break;
                    case "Note":
                        mNote = info.GetString("Note");
                        break;
                    case "mFetchedFromDB":
                        mFetchedFromDB = info.GetBoolean("mFetchedFromDB");
                        break;
                    case "mTempID":
                        mTempID = info.GetInt32("mTempID");
                        break;
                    case "ID":
                        SetID(info.GetInt32("ID"));
                        break;
                    case "IsDirty":
                        if(info.GetBoolean("IsDirty"))
                        {
                            MarkDirty();
                        }
                        break;
                    case "IsNew":
                        if(info.GetBoolean("IsNew"))
                        {
                            MarkNew();
                        }
                        break;
                    case "IsDeleted":
                        if(info.GetBoolean("IsDeleted"))
                        {
                            MarkDeleted();
                        }
                        break;
                }
            }
        }

        #endregion

        #region INTERNAL FACTORY METHODS

        /// <summary>
        /// Sets both values, so SetTempID(4) gives mTempID 4 and ID 4.
        /// </summary>
        internal void SetTempID(int value)
        {
            mTempID = value;
            SetID(value);
        }

        internal static OccurrenceIncidentTemplateTeamMember NewOccurrenceIncidentTemplateTeamMember(int personID)
        {
            return new OccurrenceIncidentTemplateTeamMember(personID);
        }

        internal static OccurrenceIncidentTemplateTeamMember NewOccurrenceIncidentTemplateTeamMember(OccurrenceIncidentTemplateTeamMember existing)
        {
            return new OccurrenceIncidentTemplateTeamMember(existing);
        }

        internal static OccurrenceIncidentTemplateTeamMember NewOccurrenceIncidentTemplateTeamMember(SafeDataReader reader)
        {
            var teamMember = new OccurrenceIncidentTemplateTeamMember();
            // mFetchedFromDB is set only after Fetch has completed.
            teamMember.Fetch(reader, true);
            teamMember.mFetchedFromDB = true;
            return teamMember;
        }

        #endregion

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Version", 1);
            info.AddValue("PersonID", mPersonID);
            info.AddValue("Note", mNote);

            info.AddValue("mFetchedFromDB", mFetchedFromDB);
            info.AddValue("ID", ID);
            info.AddValue("IsDirty", IsDirty);
            info.AddValue("IsNew", IsNew);
            info.AddValue("IsDeleted", IsDeleted);
            info.AddValue("mTempID", mTempID);
        }

        #region CHILD DATA ACCESS

        // No FetchChild for this object because it is always the occurrence list that contains
        // the logic to decide if a child collection should be fetched.

        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            // ID is taken from the PersonID column, so a fetched member's ID equals its person ID.
            SetID(reader.GetInt32("PersonID"));
            mNote = reader.GetString("Note");

            // The base fetch runs after the ID and note have been set.
            base.FetchViaColumnNames(reader);
        }

        /// <summary>
        /// Copies only the person and the note onto the target.
        /// </summary>
        internal void ApplyValuesTo(TeamMember teamMember)
        {
            teamMember.PersonID = mPersonID;
            teamMember.Note = mNote;
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            // A delete needs just two parameters, the parent stage ID and the person ID, which
            // match the delete procedure's keys.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                parameters.Add(ConnectionFactory.GetParameter("TemplateStageID", ParentID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("PersonID", PersonID, -1, "Sql"));
            }
            else
            {
                parameters = base.GetParametersCollection(updateType);
                // For insert and update, the parent stage ID is placed ahead of the base
                // parameters at index 0.
                parameters.Insert(0, ConnectionFactory.GetParameter("TemplateStageID", ParentID, -1, "Sql"));
            }

            return parameters;
        }

        protected override string DeleteSProcName
        {
            get { return "DeleteOccurrenceIncidentTemplateStageTeamMemberByTemplateStageIDAndPersonID"; }
        }

        protected override string InsertSProcName
        {
            get { return "InsertNewOccurrenceIncidentTemplateStageTeamMember"; }
        }

        protected override string UpdateSProcName
        {
            get { return "UpdateOccurrenceIncidentTemplateStageTeamMember"; }
        }

        /// <summary>
        /// A null parent gives null. A parent that is not an OccurrenceIncidentTemplateStage makes
        /// the cast throw. SingleOrDefault returns null when no member has this PersonID and throws
        /// when more than one does.
        /// </summary>
        protected override OccurrenceIncidentTemplateTeamMember GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject == null)
            {
                return null;
            }

            OccurrenceIncidentTemplateStage incidentStage = ((OccurrenceIncidentTemplateStage)parentServerObject);

            return incidentStage.TeamMembers.SingleOrDefault(p => p.PersonID == PersonID);
        }

        #endregion
    }
}
