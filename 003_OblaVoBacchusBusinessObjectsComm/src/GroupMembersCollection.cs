/*
 * Defines the child collection of GroupMember objects that belongs to a Group.
 * GetGroupMembersCollection runs SelectGroupMembersByGroupIDOnGroupID for the parent's ID and
 * turns each row into a member through GroupMember.GetGroupMember. The AddNewGroupMember overloads
 * build a member from a person object or an ID and pass it to Add, which skips items already
 * present according to Equals. The ID-based Contains and ContainsDeleted search the live list and
 * deletedList respectively.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class GroupMembersCollection : BacchusBusinessCollectionBase
    {
        public GroupMember this[int index]
        {
            get
            {
                return List[index] as GroupMember;
            }
        }

        public void Add(GroupMember item)
        {
            // Duplicates are detected with Equals, so adding an item already present is a no-op.
            // AddNewGroupMember still returns the new object even when it was not added.
            if (!Contains(item))
            {
                List.Add(item);                
            }
        }

        public GroupMember AddNewGroupMember()
        {
            GroupMember newGroupMember = GroupMember.NewGroupMember();
            Add(newGroupMember);
            return newGroupMember;
        }

        public GroupMember AddNewGroupMember(ROPerson person)
        {
            // For ROPerson, the name comes from Name and the organisation from
            // DepartmentOrganisationDescription. The PersonBase overload uses FullName and
            // DepartmentOrganisationPath instead.
            return AddNewGroupMember(person.ID, person.Name, person.DepartmentOrganisationDescription, person.PersonType);
        }

        public GroupMember AddNewGroupMember(PersonBase person)
        {
            return AddNewGroupMember(person.ID, person.FullName, person.DepartmentOrganisationPath, person.PersonType);
        }

        public GroupMember AddNewGroupMember(int personID)
        {
            // With only an ID known, the name and organisation are empty and the contact type
            // defaults to Employee.
            return AddNewGroupMember(personID, "", "", PersonContactType.Employee);
        }

        public GroupMember AddNewGroupMember(int personID, string personName, string deptOrganisation, PersonContactType type)
        {
            GroupMember newGroupMember = GroupMember.NewGroupMember(personID, personName, deptOrganisation, type) ;
            Add(newGroupMember);
            return newGroupMember;
        }

        public void Remove(GroupMember item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        } 
        
        /// <summary>
        /// Only the first member with that ID is removed. Returning straight after Remove also
        /// stops the loop from continuing over a list it has just changed.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (GroupMember g in this.List)
            {
                if (g.ID.Equals(ID))
                {
                    Remove(g);
                    return;
                }
            }
        }

        public bool Contains(GroupMember item)
        {
            foreach (GroupMember g in this.List)
            {
                if (g.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(int ID)
        {
            foreach (GroupMember g in this.List)
            {
                if (g.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsDeleted(GroupMember item)
        {
            // This search runs over deletedList instead of the live List.
            foreach (GroupMember g in this.deletedList)
            {
                if (g.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (GroupMember g in this.deletedList)
            {
                if (g.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }

        #region Constructor
        /// <summary />
        private GroupMembersCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
            // prevent direct creation
        }       
        #endregion

        #region Factory Methods      
        internal static GroupMembersCollection NewGroupMembersCollection()
        {
            return new GroupMembersCollection();
        }

        internal static GroupMembersCollection GetGroupMembersCollection(Group parent)
        {
            GroupMembersCollection users = new GroupMembersCollection();
            users.Fetch(parent);
            return users;
        }

        private void Fetch(Group parent)
        {
            // This fetch opens its own connection. The reader and the connection are each closed
            // in a finally block.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader users = new SafeDataReader(helper.ExecuteReader(conn,
                               "SelectGroupMembersByGroupIDOnGroupID", parent.ID)))
                    {
                        try
                        {
                            while (users.Read())
                            {
                               // Rows are added straight to List, which bypasses the duplicate
                               // check in Add.
                               this.List.Add(GroupMember.GetGroupMember(users));
                            }
                        }
                        finally
                        {
                            users.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(GroupMembersCollection))
            {
            }
        }
        #endregion
    }
}
