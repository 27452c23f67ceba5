/*
 * Holds the people related to a person as a child collection of PersonRelatedPerson items. Every
 * add path funnels through Add(item), which skips items equal to one already in the list. Loading
 * goes through Session2.GetList with a Criteria carrying the parent person's ID, which reaches
 * DataPortal_Fetch and then Fetch(int). That Fetch reads two result sets from one stored procedure
 * into the same list. Removed items are read back from the base class's deletedList by
 * GetDeletedReferencedPeople and the ContainsDeleted overloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// PersonRelatedPersonsCollection (editable child collection).
    /// </summary>
    /// <remarks>
    /// This class is a collection of <see cref="PersonRelatedPerson"/> objects.
    /// </remarks>
    [Serializable()]
    public class PersonRelatedPersonsCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Uses an "as" cast, so an element of any other type comes back as null rather than
        /// throwing.
        /// </summary>
        public PersonRelatedPerson this[int index]
        {
            get { return List[index] as PersonRelatedPerson; }
        }

        /// <summary>
        /// Copies deletedList into a new List, so callers can change the result without touching
        /// the collection's own deleted items.
        /// </summary>
        public List<PersonRelatedPerson> GetDeletedReferencedPeople()
        {
            List<PersonRelatedPerson> deletedPeople = new List<PersonRelatedPerson>();
            foreach (PersonRelatedPerson person in deletedList)
                deletedPeople.Add(person);
            return deletedPeople;
        }

        /// <summary>
        /// Creates fresh items that copy only ID and FullName from each source entry. If Add finds
        /// an equal item already present, the new one is dropped but still gets the name, so the
        /// list is unchanged.
        /// </summary>
        public void Add(PersonRelatedPersonsCollection existingPersons)
        {
            foreach (PersonRelatedPerson existing in existingPersons)
            {
                PersonRelatedPerson person = AddNewPersonRelatedPerson(existing.ID);
                person.FullName = existing.FullName;
            }
        }

        /// <summary>
        /// Whether an item counts as a duplicate depends on PersonRelatedPerson.Equals, which
        /// Contains(PersonRelatedPerson) calls.
        /// </summary>
        public void Add(PersonRelatedPerson item)
        {
            if (!Contains(item))
                List.Add(item);
        }

        public PersonRelatedPerson AddNewPersonRelatedPerson()
        {
            // Passes -1 as the related person ID, the same value Criteria uses as its default
            // parent ID.
            return AddNewPersonRelatedPerson(-1);
        }

        /// <summary>
        /// Returns the created item even when Add rejects it as a duplicate, so the result may not
        /// be in the list.
        /// </summary>
        public PersonRelatedPerson AddNewPersonRelatedPerson(int relatedPersonID)
        {
            PersonRelatedPerson item = PersonRelatedPerson.NewPersonRelatedPerson(relatedPersonID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Besides the ID, copies the person's FullName and puts DepartmentDescription into
        /// DepartmentPath.
        /// </summary>
        public PersonRelatedPerson AddNewPersonRelatedPerson(ROPerson Person)
        {
            PersonRelatedPerson item = PersonRelatedPerson.NewPersonRelatedPerson(Person.ID);
            item.FullName = Person.FullName;
            item.DepartmentPath = Person.DepartmentDescription;
            Add(item);
            return item;
        }

        public void Remove(PersonRelatedPerson item)
        {
            if (Contains(item))
                List.Remove(item);
        }

        /// <summary>
        /// Removes only the first item with a matching ID. Returning right away also stops the
        /// foreach from going on over List after Remove has changed it, which the enumerator would
        /// reject.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (PersonRelatedPerson item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false when Parent is null or is not a Person, and true only for the owning
        /// Person's own ID.
        /// </summary>
        internal bool IsSamePerson(int ID)
        {
            Person parentPerson = Parent as Person;
            return parentPerson != null && parentPerson.ID == ID;
        }

        public bool Contains(PersonRelatedPerson item)
        {
            foreach (PersonRelatedPerson existing in List)
            {
                if (existing.Equals(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scan comparing IDs. An ID that appears only among deleted items is not found
        /// here; ContainsDeleted(int) covers those.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (PersonRelatedPerson existing in List)
            {
                if (existing.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(PersonRelatedPerson item)
        {
            foreach (PersonRelatedPerson existing in deletedList)
            {
                if (existing.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (PersonRelatedPerson existing in deletedList)
            {
                if (existing.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from the factory methods. MarkAsChild makes the
        /// collection a child object in CSLA, so it is saved through its parent rather than on its
        /// own.
        /// </summary>
        private PersonRelatedPersonsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        internal static PersonRelatedPersonsCollection NewPersonRelatedPersonsCollection()
        {
            return new PersonRelatedPersonsCollection();
        }

        internal static PersonRelatedPersonsCollection GetPersonRelatedPersonsCollection(Person parent)
        {
            // Returns null if GetList yields something other than this collection type.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as PersonRelatedPersonsCollection;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            // Assumes the criteria is this class's Criteria; the parent ID is taken from its
            // mParentID field.
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }

        private void Fetch(Person parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Both result sets are appended to List in order: rows of the first get false as the
        /// second argument to GetPersonRelatedPerson, rows of the second get true. The inner
        /// finally closes the reader before the outer one closes the connection, even when reading
        /// throws.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper adoHelper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader
                        = new SafeDataReader(
                            adoHelper.ExecuteReader(conn,
                            "SelectPersonRelatedRelatingPersonsByPersonIDOnPersonID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(PersonRelatedPerson.GetPersonRelatedPerson(reader, false));
                            // Moves to the second result set returned by the stored procedure, so
                            // the loop below reads the other group of rows.
                            reader.NextResult();
                            while (reader.Read())
                                List.Add(PersonRelatedPerson.GetPersonRelatedPerson(reader, true));
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Marked serializable so it can be passed to the data portal. The base constructor is
        /// given this collection's type.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Keeps -1 until the constructor sets the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID) : base(typeof(PersonRelatedPersonsCollection))
            {
                mParentID = parentID;
            }
        }

        #endregion
    }
}
