/*
 * Maps the person-to-group link table xGroupPerson. Its compound PersonGroupKey is stored in the
 * PersonID and GroupID columns, and Person and Group read through that key by alias.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public struct PersonGroupKey
    {
        /// <summary>
        /// This end pairs with Person.PersonGroups, so that collection lists the links whose key
        /// names the person.
        /// </summary>
        [Association("PersonGroups"), ReportBrowsable(false), Persistent("PersonID")]
        public Person Person { get; set; }

        [Persistent("GroupID"), ReportBrowsable(false)]
        public Group Group { get; set; }
    }

    [Persistent("xGroupPerson")]
    public class PersonGroup : XPLiteObject
    {
        [Key, Persistent(), ReportBrowsable(false)]
        public PersonGroupKey Key;

        public PersonGroup(Session session) : base(session) { }

        [PersistentAlias("Key.Person"), ReportBrowsable(false)]
        public Person Person
        {
            get { return (Person)(EvaluateAlias("Person")); }
        }

        [PersistentAlias("Key.Group")]
        public Group Group
        {
            get { return (Group)(EvaluateAlias("Group")); }
        }
    }
}
