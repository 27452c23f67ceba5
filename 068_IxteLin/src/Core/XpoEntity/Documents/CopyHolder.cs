/*
 * Records one copy of a document revision issued to a person, along with who created it, its copy
 * type, number and comment, and the notify and acknowledge timestamps. Stored fields go through
 * SetPropertyValue so XPO tracks their changes. The read-only properties are PersistentAlias
 * expressions that EvaluateAlias computes on demand and that can also appear in criteria. The flag
 * aliases work out the copy's state from the two timestamps: a copy can be acknowledged only once
 * NotifiedDateTime is set and while AcknowledgedDateTime is still null.
 */
namespace IxteLin.Core.XpoEntity.Documents
{
    using System;
    using DevExpress.Xpo;

    public class CopyHolder : DocumentBaseObject
    {
        private Person _fPerson;
        private Person _fCreatedByPerson;
        private Person _fAcknowledgedByPerson;
        private DateTime? _fAcknowledgedDateTime;
        private Revision fRevision;
        private string _fComment;
        private string _fCopyNumber;
        private DateTime? _fNotifiedDateTime;
        private CopyholderCopyType _fCopyType;

        public CopyHolder(Session session) : base(session) { }

        /// <summary>
        /// Maps the revision reference to the RevisionID column. The association name must match
        /// the one on the collection at the other end so XPO pairs the two sides.
        /// </summary>
        [Association("CopyHolderReferencesRevision"), Persistent("RevisionID")]
        public Revision Revision
        {
            get { return fRevision; }
            set { SetPropertyValue("Revision", ref fRevision, value); }
        }

        /// <summary>
        /// Stored in the column AcknowledgedDate, which is also the name of the computed alias
        /// property below. The two are different things, so criteria on the raw timestamp must use
        /// AcknowledgedDateTime.
        /// </summary>
        [Persistent("AcknowledgedDate")]
        public DateTime? AcknowledgedDateTime
        {
            get { return _fAcknowledgedDateTime; }
            set { SetPropertyValue("AcknowledgedDateTime", ref _fAcknowledgedDateTime, value); }
        }
        /// <summary>
        /// Passes the stored timestamp through the SmartDate criteria function and casts the
        /// evaluated result to string.
        /// </summary>
        [PersistentAlias("SmartDate(AcknowledgedDateTime)")]
        public string AcknowledgedDate
        {
            get { return (string)(EvaluateAlias("AcknowledgedDate")); }
        }

        [Size(200)]
        public string Comment
        {
            get { return _fComment; }
            set { SetPropertyValue("Comment", ref _fComment, value); }
        }

        [Size(200)]
        public string CopyNumber
        {
            get { return _fCopyNumber; }
            set { SetPropertyValue("CopyNumber", ref _fCopyNumber, value); }
        }

        /// <summary>
        /// Uses the same split as the acknowledge timestamp: the column is NotifiedDate, and the
        /// property of that name is the SmartDate alias.
        /// </summary>
        [Persistent("NotifiedDate")]
        public DateTime? NotifiedDateTime
        {
            get { return _fNotifiedDateTime; }
            set { SetPropertyValue("NotifiedDateTime", ref _fNotifiedDateTime, value); }
        }
        [PersistentAlias("SmartDate(NotifiedDateTime)")]
        public string NotifiedDate
        {
            get { return (string)(EvaluateAlias("NotifiedDate")); }
        }

        /// <summary>
        /// Three Person references live on this class, so each has its own association name to keep
        /// its foreign key and back collection apart. ExplicitLoading(2) asks XPO to fetch the
        /// person together with the copy holder.
        /// </summary>
        [Association("CopyHolderReferencesPerson1"), Persistent("PersonID"), ExplicitLoading(2)]
        public Person Person
        {
            get { return _fPerson; }
            set { SetPropertyValue("Person", ref _fPerson, value); }
        }
        /// <summary>
        /// Yields -1 rather than failing when no person is set, so callers test for -1 instead of
        /// null.
        /// </summary>
        [PersistentAlias("Iif(Person is null, -1, Person.ID)")]
        public int PersonID
        {
            get { return (int)(EvaluateAlias("PersonID")); }
        }
        [PersistentAlias("Iif(Person is null, null, Person.FullName)")]
        public string PersonName
        {
            get { return (string)(EvaluateAlias("PersonName")); }
        }
        /// <summary>
        /// An alias of an alias: it evaluates PersonName, so it is null whenever Person is null.
        /// </summary>
        [PersistentAlias("PersonName")]
        public string FriendlyName
        {
            get { return (string)(EvaluateAlias("FriendlyName")); }
        }
        [Association("CopyHolderReferencesPerson2"), Persistent("CreatedByPersonID"), ExplicitLoading(2)]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value); }
        }
        [PersistentAlias("Iif(CreatedByPerson is null, null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get { return (string)(EvaluateAlias("CreatedByPersonName")); }
        }

        [Association("CopyHolderReferencesPerson3"), Persistent("AcknowledgedByPersonID"), ExplicitLoading(2)]
        public Person AcknowledgedByPerson
        {
            get { return _fAcknowledgedByPerson; }
            set { SetPropertyValue("AcknowledgedByPerson", ref _fAcknowledgedByPerson, value); }
        }
        [PersistentAlias("Iif(AcknowledgedByPerson is null, null, AcknowledgedByPerson.FullName)")]
        public string AcknowledgedByPersonName
        {
            get { return (string)(EvaluateAlias("AcknowledgedByPersonName")); }
        }
        [PersistentAlias("Iif(AcknowledgedByPerson is null, -1, AcknowledgedByPerson.ID)")]
        public int AcknowledgedByPersonID
        {
            get { return (int)(EvaluateAlias("AcknowledgedByPersonID")); }
        }

        [Association("CopyHolderReferenceszCopyholderCopyType"), Persistent("CopyTypeID"), ExplicitLoading]
        public CopyholderCopyType CopyType
        {
            get { return _fCopyType; }
            set { SetPropertyValue("CopyType", ref _fCopyType, value); }
        }
        [PersistentAlias("Iif(CopyType is null, null, CopyType.Name)")]
        public string CopyTypeName
        {
            get { return (string)(EvaluateAlias("CopyTypeName")); }
        }

        /// <summary>
        /// Returns the first of the person's department, customer and supplier descriptions that is
        /// not blank after trimming, or null if Person is null or all three are blank. For example,
        /// a department of "  " and a customer of "Sales" give "Sales". The supplier text is used
        /// only when both earlier ones are blank.
        /// </summary>
        [PersistentAlias("Iif(IsNull(Person), null, Iif(Len(Trim(Person.DepartmentDescription)) > 0, Person.DepartmentDescription, Iif(Len(Trim(Person.CustomerDescription)) > 0, Person.CustomerDescription,Iif(Len(Trim(Person.SupplierDescription)) > 0, Person.SupplierDescription, null))))")]
        public string PersonDepartmentOrganisation
        {
            get { return (string)(EvaluateAlias("PersonDepartmentOrganisation")); }
        }
        /// <summary>
        /// Not notified gives false, notified but unacknowledged gives true, and once
        /// AcknowledgedDateTime is set it is false again.
        /// </summary>
        [PersistentAlias("Iif(IsNull(NotifiedDateTime), false, Iif(IsNull(AcknowledgedDateTime), true, false))")]
        public bool CanAcknowledge
        {
            get { return (bool)(EvaluateAlias("CanAcknowledge")); }
        }
        /// <summary>
        /// Depends only on the acknowledge timestamp, so it can be true even when NotifiedDateTime
        /// is null.
        /// </summary>
        [PersistentAlias("Iif(IsNull(AcknowledgedDateTime), false, true)")]
        public bool HasAcknowledged
        {
            get { return (bool)(EvaluateAlias("HasAcknowledged")); }
        }
        [PersistentAlias("Iif(IsNull(NotifiedDateTime), false, true)")]
        public bool IsNotified
        {
            get { return (bool)(EvaluateAlias("IsNotified")); }
        }
    }
}
