/*
 * Holds a person's job role links as a sortable, searchable child collection. Stored links are
 * loaded through Session2.Instance().GetList with criteria built from the person's ID, using the
 * procedure named by FetchSprocName. PopulateChildObject turns each returned row into a
 * PersonJobRole. New links are built from a JobRole and added with AddNewPersonJobRole.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    public class PersonJobRolesCollection : BacchusBusinessCollectionBase2
    {
        private PersonJobRolesCollection() : base()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        public PersonJobRole this[int index]
        {
            get
            {
                // The as-cast gives null rather than throwing for an item of another type.
                return this.List[index] as PersonJobRole;
            }
        }
        
        public void Add(PersonJobRole item)
        {
            AddItem(item);
        }

        public PersonJobRole AddNewPersonJobRole(JobRole jobRole)
        {
            // The new link takes the job role's ID, values and title.
            PersonJobRole p = PersonJobRole.NewPersonJobRole(jobRole);
            Add(p);
            return p;
        }

        public void Remove(PersonJobRole item)
        {
            RemoveItem(item);
        }

        internal static PersonJobRolesCollection NewPersonJobRolesCollection()
        {
            return new PersonJobRolesCollection();
        }

        internal static PersonJobRolesCollection GetPersonJobRolesCollection(PersonBase parent)
        {
            // Cast with as, so the result is null if GetList returns some other type.
            return Session2.Instance().GetList(new BacchusBusinessCollectionBase.DefaultCriteria(parent.ID, typeof(PersonJobRolesCollection))) as PersonJobRolesCollection;
        }

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return PersonJobRole.GetPersonJobRole(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectPersonJobRolesByPersonIDOnPersonID"; }
        }
    }
}
