using System;
using System.Data;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using BacchusServices = OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Summary description for Group.
    /// </summary>
    [Serializable()]
    public class Group : BacchusCachableBase
    {
        /// <summary>
        /// Private Constructor used from New
        /// </summary>
        Group()
            : base()
        {
            // Registration also runs again after a fetch, because the fetch replaces the member
            // collection.
            RegisterToObjects();
        }

        /// <summary>
        /// Private Constructor
        /// </summary>
        /// <param name="ID"></param>
        Group(int ID)
            : this()
        {
            SetID(ID);
        }

        private string mName = string.Empty;
        private const int NameLength = 200;

        /// <summary>
        /// Get or Sets the Name
        /// </summary>
        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    mName = value;
                    MarkDirtyNotify("Name", mName);
                }
            }
        }

        /// <summary>
        /// Gets the Type Index for this instance
        /// </summary>
        public int TypeIndex
        {
            get { return 0; }
        }

        /// <summary>
        /// Local Instance of the collection of GroupMembers
        /// </summary>
        [CSLA.AutoObserve()]
        [CSLA.AutoDispose()]
        GroupMembersCollection mGroupMembersCollection = GroupMembersCollection.NewGroupMembersCollection();

        /// <summary>
        /// Get the local instance of the collection of GroupMembers
        /// </summary>
        public GroupMembersCollection GroupMembersCollection
        {
            get { return mGroupMembersCollection; }
        }

        /// <summary>
        /// Determines if the name is unique in the database using a RecordsCount recordset
        /// </summary>
        /// <returns>Whether is unique or not</returns>
        private bool IsNameUnique()
        {
            // The name counts as unique when the RecordsCount query finds zero matching Group
            // records. This check hits the database.
            RecordsCount recs = RecordsCount.GetRecordsCount(ConditionUtils.GetUniqueNameCondition("Group", mName, ID), "Group");
            return recs.Count == 0;
        }

        /// <summary>
        /// Local, Type-safe Factory Method
        /// </summary>
        /// <returns>New Group</returns>
        public static Group NewGroup()
        {
            // A new group gets its ID from Session2.NewID before it has been stored.
            return new Group(Session2.NewID);
        }

        /// <summary>
        /// Static Get method to return one by primary key
        /// </summary>
        /// <param name="ID">the Primary Key used to retrieve an instance from database</param>
        /// <returns>One Instance of class according to ID passed</returns>
        public static Group GetGroup(int ID)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(Group))) as Group;
        }

        /// <summary>
        /// Creates a Group populated from the data reader
        /// </summary>
        /// <param name="reader">The data reader.</param>
        internal static Group GetGroup(SafeDataReader reader)
        {
            Group ret = new Group();
            ret.Fetch(reader, false);
            return ret;
        }

        /// <summary>
        /// Gets the default fields for selection for this business object type
        /// </summary>
        /// <returns></returns>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection fc = new FieldCollection();
            fc.Add("Group.ID");
            fc.Add("Group.Name");
            // always add the Version
            fc.Add("Group.Version");
            return fc;
        }

        /// <summary>
        /// Fetch Method for looking up the Group from the DataBase
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="textBased"></param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
                // Reads 8 bytes of Version into VersionString. Version is always among the
                // selected fields.
                reader.GetBytes("Version", 0, VersionString, 0, 8);
            }
            else
            {
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
                reader.GetBytes(2, 0, VersionString, 0, 8);
            }
            AfterFetch();

            // The member collection is loaded only after the group's own fields and AfterFetch,
            // and it replaces the empty collection created with the object.
            mGroupMembersCollection = GroupMembersCollection.GetGroupMembersCollection(this);

            RegisterToObjects();
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // The reference check applies only when deleting a group that is already stored. A
            // group that referenced items still point to gets a broken rule instead of being
            // deleted.
            if (IsDeleted && !IsNew)
            {
                ReferenceChecker references = new ReferenceChecker();
                if (references.FlatItemHasReferences("Group", ID))
                {
                    BrokenRules.Assert("ReferenceGroupCannotDelete", "This Reference Group cannot be deleted as it is associated with an Approval or Copyholder template.", "ReferenceGroup", true);
                }
            }
            base.DoBeforeUpdate(args);
        }

        /// <summary>
        /// Do the Updates coded for this group insert or update action
        /// </summary>
        /// <param name="helper">The data access helper</param>
        /// <param name="args">Update lineage</param>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            //call the base class
            base.DoInsertUpdate(helper, args);
            // The "Added" event is recorded for both inserts and updates.
            args.AddEvent("Group", "Added");
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Members are saved through the collection and passed this group as their parent.
            mGroupMembersCollection.Update(this, args);
        }

        /// <summary>
        /// Copies the name from the given object
        /// </summary>
        /// <param name="dbObj"></param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Only the name is copied. An object that is not a Group is ignored.
            Group codeSet = dbObj as Group;

            if (codeSet != null)
            {
                mName = codeSet.Name;
            }
        }

        /// <summary>
        /// Applies the security for this object type
        /// </summary>
        protected override void ApplySecurity()
        {
            //Set Security
            mCanView = true;
            base.ApplySecurity();
        }

        /// <summary>
        /// Friendly display name
        /// </summary>
        public override string FriendlyName
        {
            get { return Name; }
        }

        /// <summary>
        /// ReFetches the object from the database, losing any unsaved changes.
        /// </summary>
        protected override void ReFetch()
        {
            Fetch(ID);
        }

        #region Business and Validation Rules

        /// <summary>
        /// Kept among the delayed rules because the uniqueness check queries the database.
        /// </summary>
        protected override void CheckDelayedRules()
        {
            BrokenRules.Assert("NameNotUnique", "The name of this Group is not unique in the system", "Name", !IsNameUnique());
            base.CheckDelayedRules();
        }

        protected override void CheckSimpleRules()
        {
            // Both rules measure the trimmed name. A name of only spaces counts as missing, and
            // 201 characters after trimming breaks the 200 limit.
            BrokenRules.Assert("NoGroupName", "You must specify a name for the Group", "Name", mName.Trim().Length == 0);
            BrokenRules.Assert("NameLengthExceeded", string.Format("The name has exceeded the maximum length of {0}", NameLength), "Name", mName.Trim().Length > NameLength);
            base.CheckSimpleRules();
        }

        #endregion
        #region Internal Help Methods

        //returns a dataparameters used to perform the Insert or Update on this
        //group
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete uses the base parameters. An update adds @ID, while an insert sends only
            // @Name.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            System.Collections.ArrayList list = new System.Collections.ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
                list.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("@ID", ID));

            // The name is stored trimmed, which matches the length the validation rules check.
            list.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("@Name", mName.Trim()));

            return (IDataParameter[])list.ToArray(typeof(IDataParameter));
        }
        #endregion

    }
}
