/*
 * Represents a link from a person, held as the parent ID, to another person, held as this object's
 * ID, with that person's name, department path and archived flag. Rows are read by
 * GetPersonRelatedPerson, which records a Relating flag supplied by the caller, loads per-instance
 * permissions and marks the object old. On save, an insert is skipped if the database already
 * counts the same pair. Each completed insert or delete records an UpdatedObject of type Person
 * with this object's ID. A rule forbids relating a person to itself unless the link is Relating.
 */
using System;
using System.Collections;
using System.Data;
using CSLA.Core;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.DataProvider;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    [AuditLogFriendlyName("FullName")]
    public class PersonRelatedPerson : BacchusBusinessBase
    {
        /// <summary>
        /// Set only by GetPersonRelatedPerson from its argument; it feeds both Equals and the
        /// self-relation rule.
        /// </summary>
        private bool mRelating;
        private bool mIsPersonArchived;
        private string mFullName = string.Empty;
        private string mDepartmentPath = string.Empty;

        private PersonRelatedPerson() : base()
        {
            MarkAsChild();
        }

        private PersonRelatedPerson(int ID) : this()
        {
            SetID(ID);
        }

        public int PersonID
        {
            // Alias for ParentID: the person who owns the link, not the related person.
            get { return ParentID; }
        }

        public bool Relating
        {
            get { return mRelating; }
        }

        public string FullName
        {
            get { return mFullName; }
            set { mFullName = value; }
        }

        #region FriendlyName
        public override string FriendlyName
        {
            get
            {
                return this.ID.ToString();
            }
        }
        #endregion // FriendlyName

        public string DepartmentName
        {
            // Derived on every read as the last element of DepartmentPath, using
            // PathUtilities.GetPathLeaf.
            get { return PathUtilities.GetPathLeaf(DepartmentPath); }
        }

        public string DepartmentPath
        {
            get { return mDepartmentPath;}
            set { mDepartmentPath = value; }
        }

        public bool IsPersonArchived
        {
            get { return mIsPersonArchived; }
        }

        private bool IsSamePerson()
        {
            // False when the parent is not a PersonRelatedPersonsCollection; otherwise the
            // collection decides whether this ID is its own person.
            PersonRelatedPersonsCollection parent = Parent as PersonRelatedPersonsCollection;
            return parent != null && parent.IsSamePerson(ID);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PersonRelatedPerson))
                return false;
            else
            {
                PersonRelatedPerson other = obj as PersonRelatedPerson;
                // Two links are equal when both Relating and ID match; name, department and parent
                // are ignored.
                return other.Relating == Relating && other.ID == ID;
            }
        }

        public override int GetHashCode()
        {
            return (this.GetType().Name + "/" + PersonID + "/" + mFullName).GetHashCode();
        }

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Carries only the ID; NewCriteria fills it from this object.
            /// </summary>
            public int mID = -1;
            public Criteria(int ID) : base(typeof(PersonRelatedPerson))
            {
                mID = ID;
            }
        }
        #endregion

        internal static PersonRelatedPerson NewPersonRelatedPerson(int relatedPersonID)
        {
            // The argument is the related person's ID; no parent ID is set here, since inserts and
            // deletes take it from the saving Person.
            return new PersonRelatedPerson(relatedPersonID);
        }

        internal static PersonRelatedPerson GetPersonRelatedPerson(
            SafeDataReader reader,
            bool relating)
        {
            PersonRelatedPerson p = new PersonRelatedPerson();
            p.mRelating = relating;
            p.Fetch(reader);
            return p;
        }

        private void Fetch(
            SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("ParentID"));
            FullName = reader.GetString("FullName");
            DepartmentPath = reader.GetString("Department");
            mIsPersonArchived = reader.GetBoolean("IsPersonArchived");
            // mOID is given the same value as ID.
            mOID = ID;
            ApplySecurity();
            // Called last, after permissions are loaded, so the fetched object counts as existing.
            MarkOld();
        }

        private void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();
            // The thread principal's identity must be a BacchusIdentity or the cast throws.
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions (identity.SessionID, this, SecurableObjectType.PersonAddress, identity.UserID, ID);    
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent ID is refreshed first so that both the count and the insert use the
            // saving person's ID.
            SetParentID((args.Parent as Person).ID);

            // Reuses the Modify parameter set (@PersonID, @RelatedPersonID) to count existing rows
            // for the pair; the cast expects an int.
            int count = (int)helper.ExecuteScalar(
                args.Transaction,
                "CountPersonRelatedPersons",
                GetParametersCollection(BusinessBaseUpdateType.Modify));

            // The insert and the UpdatedObject record happen only when no row exists for the pair.
            if (count == 0)
            {
                base.DoInsertUpdate(helper, args);
                AddUpdatedObject(
                    new UpdatedObject()
                    {
                        ID = ID,
                        Type = typeof(Person)
                    });
            }
        }
        
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent ID is refreshed from the saving Person before the delete, and the deleted
            // related person is always recorded as updated.
            SetParentID((args.Parent as Person).ID);
            base.DoDeleteUpdate(helper, args);
            AddUpdatedObject(
                    new UpdatedObject()
                    {
                        ID = ID,
                        Type = typeof(Person)
                    });
        }

        protected override BacchusBusinessBase GetServerObject(
            BacchusBusinessBase parentServerObject)
        {
            // Finds the server copy of this link by ID in the server Person's related-persons
            // collection; null when there is no server parent.
            return parentServerObject == null ? null : (parentServerObject as Person).PersonRelatedPersonsCollection.ItemByID(ID);
        }

        protected override void CheckSimpleRules()
        {
            // For example, ID 7 gives "RelatedToSelf7"; the rule is broken while the link is not
            // Relating and IsSamePerson is true, and asserting false clears it.
            BrokenRules.Assert(
                string.Format("RelatedToSelf{0}", ID),
                "You cannot relate a Person to itself",
                "RelatedPerson",
                !Relating && IsSamePerson());
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // The same two parameters are built for every update type, with @PersonID taken from
            // ParentID.
            ArrayList arrList = new ArrayList();
            arrList.Add(ConnectionFactory.GetParameter("@PersonID", PersonID, -1, DataProviders.Sql));
            arrList.Add(ConnectionFactory.GetParameter("@RelatedPersonID", ID, -1, DataProviders.Sql));
        
            return (IDataParameter[])arrList.ToArray(typeof(System.Data.IDataParameter));
        }

        protected override CriteriaBase NewCriteria()
        {
            return new PersonRelatedPerson.Criteria(this.ID);
        }

        protected override void ReFetch()
        {
            // Not implemented
        }
    }
}
