/*
 * Records one holder of a copy of a document revision: who holds it, the copy number and copy
 * type, who created the record, and when the holder was notified and acknowledged receipt. The
 * class has no Persistent attribute, so XPO stores it in a table named after the class. The stored
 * members are references, strings and dates. The remaining properties are PersistentAlias
 * expressions that derive names and status flags from them, and they work both in memory through
 * EvaluateAlias and in database criteria. CanAcknowledge, HasAcknowledged and IsNotified are read
 * only from the notified and acknowledged dates.
 */
using System;
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class CopyHolder : DocumentBaseObject
    {
        public CopyHolder(Session session) : base(session) { }

        private Person _fCreatedByPerson;
        /// <summary>
        /// ExplicitLoading asks XPO to fetch the referenced Person in the same query as the copy
        /// holder. The reference is stored in column CreatedByPersonID.
        /// </summary>
        [ExplicitLoading()]
        [Persistent("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get
            {
                return _fCreatedByPerson;
            }
            set
            {
                SetPropertyValue<Person>("CreatedByPerson", ref _fCreatedByPerson, value);
            }
        }

        /// <summary>
        /// Reads as null instead of dereferencing a missing creator.
        /// </summary>
        [PersistentAlias("Iif(CreatedByPerson is null, null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get
            {
                return (string)EvaluateAlias("CreatedByPersonName");
            }
        }

        private Person _fPerson;
        [ExplicitLoading()]
        [Persistent("PersonID")]
        public Person Person
        {
            get
            {
                return _fPerson;
            }
            set
            {
                SetPropertyValue<Person>("Person", ref _fPerson, value);
            }
        }

        private Person _fAcknowledgedByPerson;
        [ExplicitLoading()]
        [Persistent("AcknowledgedByPersonID")]
        public Person AcknowledgedByPerson
        {
            get
            {
                return _fAcknowledgedByPerson;
            }
            set
            {
                SetPropertyValue<Person>("AcknowledgedByPerson", ref _fAcknowledgedByPerson, value);
            }
        }

        private DateTime? _fAcknowledgedDate;
        [ReportDateTimeAsString()]
        public DateTime? AcknowledgedDate
        {
            get
            {
                return _fAcknowledgedDate;
            }
            set
            {
                SetPropertyValue<DateTime?>("AcknowledgedDate", ref _fAcknowledgedDate, value);
            }
        }

        /// <summary>
        /// Same value as AcknowledgedDate under another name, read through the alias rather than a
        /// separate column.
        /// </summary>
        [PersistentAlias("AcknowledgedDate")]
        public DateTime? AcknowledgedDateTime
        {
            get
            {
                return (DateTime?)EvaluateAlias("AcknowledgedDateTime");
            }
        }

        /// <summary>
        /// Links to the revision this copy belongs to. Revision holds the matching collection under
        /// the same association name, and the value is stored as RevisionID.
        /// </summary>
        private Revision fRevision;
        [Association("CopyHolderReferencesRevision")]
        [Persistent("RevisionID")]
        [ReportBrowsable(false)]
        public Revision Revision
        {
            get
            {
                return fRevision;
            }
            set
            {
                SetPropertyValue<Revision>("Revision", ref fRevision, value);
            }
        }

        private CopyholderCopyType _fCopyType;
        [Association("CopyHolderReferenceszCopyholderCopyType")]
        [Persistent("CopyTypeID")]
        public CopyholderCopyType CopyType
        {
            get
            {
                return _fCopyType;
            }
            set
            {
                SetPropertyValue<CopyholderCopyType>("CopyType", ref _fCopyType, value);
            }
        }

        private string _fComment;
        [Size(200)]
        public string Comment
        {
            get
            {
                return _fComment;
            }
            set
            {
                SetPropertyValue<string>("Comment", ref _fComment, value);
            }
        }

        private string _fCopyNumber;
        [Size(200)]
        public string CopyNumber
        {
            get
            {
                return _fCopyNumber;
            }
            set
            {
                SetPropertyValue<string>("CopyNumber", ref _fCopyNumber, value);
            }
        }

        private DateTime? _fNotifiedDate;
        [ReportDateTimeAsString()]
        public DateTime? NotifiedDate
        {
            get
            {
                return _fNotifiedDate;
            }
            set
            {
                SetPropertyValue<DateTime?>("NotifiedDate", ref _fNotifiedDate, value);
            }
        }

        [PersistentAlias("NotifiedDate")]
        public DateTime? NotifiedDateTime
        {
            get
            {
                return (DateTime?)EvaluateAlias("NotifiedDateTime");
            }
        }

        /// <summary>
        /// Chains through the PersonName alias, so it is the holder's full name, or null when there
        /// is no holder.
        /// </summary>
        [PersistentAlias("PersonName")]
        public string FriendlyName
        {
            get
            {
                return (string)EvaluateAlias("FriendlyName");
            }
        }

        [PersistentAlias("Iif(Person is null, null, Person.FullName)")]
        public string PersonName
        {
            get
            {
                return (string)EvaluateAlias("PersonName");
            }
        }

        [PersistentAlias("Iif(CopyType is null, null, CopyType.Name)")]
        public string CopyTypeName
        {
            get
            {
                return (string)EvaluateAlias("CopyTypeName");
            }
        }

        [PersistentAlias("Iif(AcknowledgedByPerson is null, null, AcknowledgedByPerson.FullName)")]
        public string AcknowledgedByPersonName
        {
            get
            {
                return (string)EvaluateAlias("AcknowledgedByPersonName");
            }
        }

        /// <summary>
        /// Picks the first of the holder's department, customer and supplier descriptions that is
        /// not blank after trimming. For example, a department of "  " and a customer of "North"
        /// gives "North". It is null if there is no person or all three are blank.
        /// </summary>
        [PersistentAlias("Iif(IsNull(Person), null, Iif(Len(Trim(Person.DepartmentDescription)) > 0, Person.DepartmentDescription, Iif(Len(Trim(Person.CustomerDescription)) > 0, Person.CustomerDescription,Iif(Len(Trim(Person.SupplierDescription)) > 0, Person.SupplierDescription, null))))")]
        public string PersonDepartmentOrganisation
        {
            get
            {
                return (string)EvaluateAlias("PersonDepartmentOrganisation");
            }
        }

        /// <summary>
        /// True only while the holder has been notified but has not yet acknowledged. A notified
        /// date with no acknowledged date gives true, both dates set gives false, and no notified
        /// date gives false whatever the acknowledgement.
        /// </summary>
        [ReportBrowsable(false)]
        [PersistentAlias("Iif(IsNull(NotifiedDateTime), false, Iif(IsNull(AcknowledgedDateTime), true, false))")]
        public bool CanAcknowledge
        {
            get
            {
                return (bool)EvaluateAlias("CanAcknowledge");
            }
        }

        /// <summary>
        /// True as soon as an acknowledged date exists, whether or not a notified date was ever
        /// recorded.
        /// </summary>
        [PersistentAlias("Iif(IsNull(AcknowledgedDateTime), false, true)")]
        public bool HasAcknowledged
        {
            get
            {
                return (bool)EvaluateAlias("HasAcknowledged");
            }
        }

        [PersistentAlias("Iif(IsNull(NotifiedDateTime), false, true)")]
        public bool IsNotified
        {
            get
            {
                return (bool)EvaluateAlias("IsNotified");
            }
        }

    }
}
