/*
 * Defines a child business object that places a person in a group. ID holds the person or member
 * ID, which is saved as @GroupMemberID, and ParentID holds the group ID. A member is either
 * created new from person details or loaded from a reader row. When loaded, Fetch takes the
 * organisation text and contact type from the first non-blank of the Department, Customer and
 * Supplier columns, then marks the object old. On save, an insert is skipped when
 * CountGroupMembers shows the pair already exists, and a delete calls DeleteGroupMemberByPK with
 * the parent's ID.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;

using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using Newtonsoft.Json;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// A member of a group.
    /// </summary>
    [Serializable]
    public class GroupMember : BacchusBusinessBase
    {
        #region Fields
        string mGroupMemberName = string.Empty;
        string mGroupMemberDepartmentOrganisation = string.Empty;
        bool mGroupMemberIsArchived = false;
        /// <summary>
        /// The contact type keeps the enum's default value when a member is created empty, or when
        /// all three organisation columns are blank.
        /// </summary>
        PersonContactType mContactType;
        #endregion

        #region Properies
        /// <summary>
        /// The group ID is not stored separately. It is the ParentID, which Fetch sets from the
        /// GroupID column.
        /// </summary>
        public int GroupID
        {
            get { return ParentID; }
        }

        public bool GroupMemberIsArchived
        {
            get { return mGroupMemberIsArchived; }
        }

        public string GroupMemberName
        {
            get { return mGroupMemberName; }
        }

        public string GroupMemberDepartmentOrganisation
        {
            get { return mGroupMemberDepartmentOrganisation; }
        }

        public PersonContactType ContactType
        {
            get { return mContactType; }
        }
        #endregion

        #region Factory Methods      
        /// <summary>
        /// The second constructor chains to this one, so every GroupMember is marked as a child.
        /// </summary>
        private GroupMember()
        {
            // prevent direct creation
            MarkAsChild();
        }


        private GroupMember(int personID, string personName, string deptOrganisation, PersonContactType type)
            : this()
        {
            // The person's ID becomes this object's ID, and GetParametersCollection later sends it
            // as @GroupMemberID.
            SetID(personID);
            mGroupMemberName = personName;
            mGroupMemberDepartmentOrganisation = deptOrganisation;
            mContactType = type;
        }

        /// <summary>
        /// Create a new GroupMember object.
        /// </summary>
        /// <returns>A reference to the newly created <see cref="GroupMember"/> object.</returns>
        internal static GroupMember NewGroupMember()
        {
            return new GroupMember();
        }

        /// <summary>
        /// Create a new GroupMember object for an existing person
        /// </summary>
        /// <returns>A reference to the newly created <see cref="GroupMember"/> object.</returns>
        internal static GroupMember NewGroupMember(int personID, string personName, string personDeptOrganisation, PersonContactType contactType)
        {
            return new GroupMember(personID, personName, personDeptOrganisation, contactType);
        }

        /// <summary>
        /// Returns a GroupMember loaded from the reader.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>Returns a GroupMember.</returns>
        internal static GroupMember GetGroupMember(SafeDataReader reader)
        {
            GroupMember temp = new GroupMember();
            temp.Fetch(reader);
            return temp;
        }
        #endregion

        #region Data Access
        // called to copy the database data into this business object 
        private void Fetch(SafeDataReader reader)
        {
            SetParentID(reader.GetInt32("GroupID"));
            SetID(reader.GetInt32("GroupMemberID"));
            mGroupMemberName = reader.GetString("GroupMemberName");
            mGroupMemberIsArchived = reader.GetBoolean("GroupMemberIsArchived");

            string dept = reader.GetString("Department");
            string customer = reader.GetString("Customer");
            string supplier = reader.GetString("Supplier");

            // The columns are tried in order: department, then customer, then supplier. For
            // example, Department "  " with Customer "Acme" yields "Acme" and Customer. The Trim
            // is only used for the test, so a whitespace-only value counts as blank, but the value
            // stored is untrimmed. If all three are blank, the organisation stays empty.
            if (dept.Trim().Length > 0)
            {
                mGroupMemberDepartmentOrganisation = dept;
                mContactType = PersonContactType.Employee;
            }
            else if (customer.Trim().Length > 0)
            {
                mGroupMemberDepartmentOrganisation = customer;
                mContactType = PersonContactType.Customer;
            }
            else if (supplier.Trim().Length > 0)
            {
                mGroupMemberDepartmentOrganisation = supplier;
                mContactType = PersonContactType.Supplier;
            }

            // MarkOld flags a loaded member as existing in the database, so a later save does not
            // try to insert it again.
            MarkOld();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The pair (ParentID, ID) is counted inside the save transaction, and the base insert
            // runs only when the count is 0. Saving a member that is already in the group
            // therefore does nothing. The cast expects the scalar to be an Int32.
            int ct = (int)helper.ExecuteScalar(args.Transaction, "CountGroupMembers", new
                object[] {ParentID, ID});
            if (ct == 0)
                base.DoInsertUpdate(helper, args);
        }

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The delete keys on args.Parent.ID rather than this object's own ParentID.
            helper.ExecuteNonQuery(args.Transaction, "DeleteGroupMemberByPK",
                new object[]{args.Parent.ID, ID});
        }

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the counterpart with the same ID in the server-side parent Group's member
            // collection. Without a parent, the result is null.
            if (parentServerObject != null)
                return (parentServerObject as Group).GroupMembersCollection.ItemByID(ID);
            
            return null;
        }

        /// <summary>
        /// Values flow from dbObj into this object. Only the name, organisation and contact type
        /// are copied, and nothing happens when dbObj is not a GroupMember.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            GroupMember man = dbObj as GroupMember;

            if (man != null)
            {
                mGroupMemberName = man.GroupMemberName;
                mGroupMemberDepartmentOrganisation = man.GroupMemberDepartmentOrganisation;
                mContactType = man.ContactType;
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList parameters = new ArrayList();
            // The same two parameters are built for every update type, with -1 passed as the size.
            parameters.Add(ConnectionFactory.GetParameter("@GroupID", GroupID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@GroupMemberID", ID, -1, "Sql"));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }
        protected override void ReFetch()
        {
            //Not used for GroupMember
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public Criteria(int ID) : base(typeof(GroupMember))
            {
                mID = ID;
            }
        }
        #endregion

        #region IReferenceItem Members

        public override string FriendlyName
        {
            get { return GroupMemberName; }
        }

        #endregion
    }
}
