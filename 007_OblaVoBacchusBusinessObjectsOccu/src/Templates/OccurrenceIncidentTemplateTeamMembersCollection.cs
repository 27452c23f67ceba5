#region BACCHUS Using Headers

using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using ActiveObjects = OblaVo.ActiveObjects;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    /// <summary>
    /// Holds the collection of team members tied to a workflow stage role.
    /// </summary>
    [Serializable()]
    [ActiveObjects.RegisterNotify("___ALL_EVENTS___")]
    public class OccurrenceIncidentTemplateTeamMembersCollection
        : BacchusBusinessListBase<OccurrenceIncidentTemplateTeamMembersCollection,
        OccurrenceIncidentTemplateTeamMember>, System.Runtime.Serialization.ISerializable
    {
        #region Private Variables

        /// <summary>
        /// Boolean to determine if this collection is being fetched as a part of an editable object, and only requires part of the object.
        /// </summary>
        private bool mFetchedFromReader = false;

        /// <summary>
        /// A flag that determines if deserialisation is required within this object.
        /// </summary>
        private bool mRunDeserializationHelper;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OccurrenceIncidentTemplateTeamMembersCollection"/> class.
        /// </summary>
        private OccurrenceIncidentTemplateTeamMembersCollection()
        {
            // Every instance registers for notifications, including the one rebuilt by
            // deserialization, which chains to this constructor.
            RegisterAndSubscribe();
        }

        private OccurrenceIncidentTemplateTeamMembersCollection(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : this()
        {
            // Entries are read by name, so the serialized order of the entries does not matter to
            // the restore.
            SafeDeserialize(info);
        }


        /// <summary>
        /// Restores the team members and the deleted team members from the serialization data.
        /// </summary>
        /// <param name="info">The serialization data to read.</param>
        private void SafeDeserialize(System.Runtime.Serialization.SerializationInfo info)
        {
            System.Runtime.Serialization.SerializationInfoEnumerator enumerator = info.GetEnumerator();

            enumerator.Reset();

            while (enumerator.MoveNext())
            {
                System.Runtime.Serialization.SerializationEntry item = enumerator.Current;

                switch (item.Name)
                {
                    // Members are added back in order with temporary IDs 0 to count-1, and the
                    // counter is set to the last index so new members continue the sequence; for 3
                    // members the counter becomes 2.
                    case "TeamMembersCount":
                        int teamMemberCount = info.GetInt32("TeamMembersCount");

                        for (int i = 0; i < teamMemberCount; ++i)
                        {
                            OccurrenceIncidentTemplateTeamMember teamMember =
                                (OccurrenceIncidentTemplateTeamMember)
                                info.GetValue(string.Format("TeamMember{0}", i),
                                typeof(OccurrenceIncidentTemplateTeamMember));

                            teamMember.SetTempID(i);
                            // This goes through the Add overload that skips a member whose person
                            // is already in the list, so a duplicate person in the stream is
                            // dropped.
                            Add(teamMember);
                        }
                        // With no members Count is 0 and the counter becomes -1.
                        mCounter = Count - 1;
                        mRunDeserializationHelper = true;
                        break;

                    // Deleted members are restored only if mFetchedFromReader is already true, so
                    // they are lost when the flag entry is enumerated after this one.
                    case "DeletedTeamMembersCount":
                        if (mFetchedFromReader)
                        {
                            int deletedTeamMemberCount = info.GetInt32("DeletedTeamMembersCount");

                            for (int i = 0; i < deletedTeamMemberCount; ++i)
                            {
                                OccurrenceIncidentTemplateTeamMember teamMember =
                                    (OccurrenceIncidentTemplateTeamMember)
                                    info.GetValue(string.Format("DeletedTeamMember{0}", i),
                                    typeof(OccurrenceIncidentTemplateTeamMember));

                                teamMember.SetTempID(i);
                                DeletedList.Add(teamMember);
                            }
                        }
                        break;

                    case "mFetchedFromReader":
                        mFetchedFromReader = info.GetBoolean("mFetchedFromReader");
                        break;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether deserialisation is required within this object.
        /// </summary>
        protected override bool RunDeserialization
        {
            get { return mRunDeserializationHelper; }
        }
        /// <summary>
        /// Adds a new <see cref="OccurrenceIncidentTemplateTeamMember"/> to the collection.
        /// </summary>
        /// <param name="personID">The id of the <see cref="Person"/> to add.</param>
        /// <returns>The <see cref="OccurrenceIncidentTemplateTeamMember"/> that was added.</returns>
        public OccurrenceIncidentTemplateTeamMember AddNewOccurrenceIncidentTemplateTeamMember(int personID)
        {
            // The new member takes the current counter as its temporary ID before it is added.
            OccurrenceIncidentTemplateTeamMember member = OccurrenceIncidentTemplateTeamMember.NewOccurrenceIncidentTemplateTeamMember(personID);

            member.SetTempID(Counter);
            // Nothing is added if a member for the same person already exists, but the new member
            // is still returned to the caller.
            Add(member);

            return member;
        }

        /// <summary>
        /// Copies every member of another collection as a new member; members whose person is
        /// already present are skipped.
        /// </summary>
        internal void Add(OccurrenceIncidentTemplateTeamMembersCollection existing)
        {
            foreach (OccurrenceIncidentTemplateTeamMember current in existing)
            {
                Add(OccurrenceIncidentTemplateTeamMember.NewOccurrenceIncidentTemplateTeamMember(current));
            }
        }
        /// <summary>
        /// Adds a team member to this collection.
        /// </summary>
        /// <remarks>
        /// If a team member with the given details exists in this list, no item is added.
        /// </remarks>
        public void Add(OccurrenceIncidentTemplateTeamMember teamMember)
        {
            foreach (OccurrenceIncidentTemplateTeamMember member in this)
            {
                // Members are unique by PersonID; this is the only check, so a second member for
                // the same person is never added by this overload.
                if (member.PersonID == teamMember.PersonID)
                    return;
            }

            base.Add(teamMember);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new instance of the object.
        /// </summary>
        /// <returns>An id object containing the new instance.</returns>
        internal static OccurrenceIncidentTemplateTeamMembersCollection NewOccurrenceIncidentTemplateTeamMembersCollection()
        {
            return new OccurrenceIncidentTemplateTeamMembersCollection();
        }

        /// <summary>
        /// Retrieves the specified instance of the object from the database.
        /// </summary>
        /// <param name="parent">The parent of this <see cref="OccurrenceIncidentTemplateTeamMembersCollection"/>.</param>
        /// <returns>The object retrieved from the database.</returns>
        internal static OccurrenceIncidentTemplateTeamMembersCollection GetOccurrenceIncidentTemplateTeamMembersCollection(IBacchusGenericBusinessBase parent)
        {
            var criteria = new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentTemplateTeamMembersCollection));
            return (OccurrenceIncidentTemplateTeamMembersCollection)Session.Instance().GetList(criteria);
        }

        /// <summary>
        /// Retrieves the specified instance of the object from the SafeDataReader passed in.
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <returns>The object retrieved from the database.</returns>
        internal static OccurrenceIncidentTemplateTeamMembersCollection GetOccurrenceIncidentTemplateTeamMembersCollection(SafeDataReader reader)
        {
            // Collections built from a reader are not marked as fetched from a reader here; the
            // caller has to call MarkFetchedFromReader.
            OccurrenceIncidentTemplateTeamMembersCollection oiTemplateTeamMembersCollection = new OccurrenceIncidentTemplateTeamMembersCollection();
            oiTemplateTeamMembersCollection.Fetch(reader);
            return oiTemplateTeamMembersCollection;
        }

        #endregion

        #region ISerializable Overrided Methods

        /// <summary>
        /// GetObjectData
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The flag is written first so that a restore reading the entries in order has it
            // before the deleted members count.
            info.AddValue("mFetchedFromReader", mFetchedFromReader);

            info.AddValue("TeamMembersCount", this.Count);
            for (int i = 0; i < this.Count; ++i)
            {
                // Members are stored as TeamMember0, TeamMember1 and so on, the names the
                // deserializing constructor reads back.
                info.AddValue(string.Format("TeamMember{0}", i), this[i]);
            }
            info.AddValue("DeletedTeamMembersCount", DeletedList.Count);
            for (int i = 0; i < DeletedList.Count; ++i)
            {
                // Deleted members are always written, though they are read back only when the flag
                // was set.
                info.AddValue(string.Format("DeletedTeamMember{0}", i), DeletedList[i]);
            }
        }
        #endregion

        #region Apply Methods
        /// <summary>
        /// Duplicate the items in the collection to start a new stage collection.
        /// </summary>
        /// <param name="stage">The target stage to which the duplicated stages will belong.</param>
        internal void ApplyValuesTo(OccurrenceIncidentStage stage)
        {
            foreach (OccurrenceIncidentTemplateTeamMember member in this)
            {
                TeamMember occStageTemplateTeamMember =
                    stage.TeamMembers.AddNewTeamMember();

                // BeginEdit followed at once by ApplyEdit commits the applied values as one edit
                // level on the new stage team member.
                member.ApplyValuesTo(occStageTemplateTeamMember);

                occStageTemplateTeamMember.BeginEdit();
                occStageTemplateTeamMember.ApplyEdit();
            }
        }
        #endregion

        #region Mark Methods

        /// <summary>
        /// Marks all team members in this collection for upgrade.
        /// </summary>
        public void MarkForUpgrade()
        {
            foreach (OccurrenceIncidentTemplateTeamMember member in this)
            {
                // Marking each member new makes the next save insert it again rather than update
                // the existing row.
                member.SetNew();
            }
        }
        #endregion

        /// <summary>
        /// Marks this collection as fetched as a part of an editable object.
        /// </summary>
        internal void MarkFetchedFromReader()
        {
            mFetchedFromReader = true;
        }
    }
}
