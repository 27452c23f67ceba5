namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    using System;
    using System.Collections.Generic;
    using DevExpress.Xpo;
    using OblaVo.Bacchus.BusinessObjects.XPO.Common;

    public class OccurrenceIncident : IncidentBaseObject
    {
        private string fNumber;

        public OccurrenceIncident(Session session) : base(session) { }

        [Indexed(Name = "UQ_OccurrenceIncident_Number", Unique = true)] [Size(200)]
        public string Number
        {
            get => fNumber;
            set => SetPropertyValue(nameof(Number), ref fNumber, value);
        }

        [Association("OccurrenceIncidentReferenceszReportType")]
        [Persistent("ReportTypeID")]
        public ReportType ReportType
        {
            get => fReportType;
            set => SetPropertyValue(nameof(ReportType), ref fReportType, value);
        }

        private ReportType fReportType;

        [Association("OccurrenceIncidentStageReferencesOccurrenceIncident", typeof(OccurrenceIncidentStage))]
        public XPCollection<OccurrenceIncidentStage> OccurrenceIncidentStages => GetCollection<OccurrenceIncidentStage>(nameof(OccurrenceIncidentStages));
    }

    public class OccurrenceIncidentStage : IncidentBaseObject
    {
        private OccurrenceIncident fIncident;
        private string fDescription;

        public OccurrenceIncidentStage(Session session) : base(session) { }

        [Size(4000)]
        public string Description
        {
            get => fDescription;
            set => SetPropertyValue(nameof(Description), ref fDescription, value);
        }

        [Association("OccurrenceIncidentStageReferencesOccurrenceIncident")]
        [ReportBrowsable(false)]
        [Persistent("IncidentID")]
        public OccurrenceIncident Incident
        {
            get => fIncident;
            set => SetPropertyValue(nameof(Incident), ref fIncident, value);
        }

        [ReportBrowsable(false)]
        [Association("xOccurrenceIncidentStageNonConformanceReferencesOccurrenceIncidentStage", typeof(OccurrenceIncidentStageNonConformance))]
        public XPCollection<OccurrenceIncidentStageNonConformance> xOccurrenceIncidentStageNonConformances => GetCollection<OccurrenceIncidentStageNonConformance>(nameof(xOccurrenceIncidentStageNonConformances));
    }

    public class Person : IncidentBaseObject
    {
        private string fFullName;
        private Department fDepartment;
        bool _fIsArchived;

        public Person(Session session) : base(session) { }

        [Size(610)]
        public string FullName
        {
            get => fFullName;
            set => SetPropertyValue(nameof(FullName), ref fFullName, value);
        }

        [Persistent("DepartmentID")]
        public Department Department
        {
            get => fDepartment;
            set => SetPropertyValue(nameof(Department), ref fDepartment, value);
        }

        [Persistent("IsDeleted")]
        public bool IsArchived
        {
            get => _fIsArchived;
            set => SetPropertyValue(nameof(IsArchived), ref _fIsArchived, value);
        }

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson1", typeof(Incident))]
        public XPCollection<Incident> Incidents1 => GetCollection<Incident>(nameof(Incidents1));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson2", typeof(Incident))]
        public XPCollection<Incident> Incidents2 => GetCollection<Incident>(nameof(Incidents2));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson3", typeof(Incident))]
        public XPCollection<Incident> Incidents3 => GetCollection<Incident>(nameof(Incidents3));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson4", typeof(Incident))]
        public XPCollection<Incident> Incidents4 => GetCollection<Incident>(nameof(Incidents4));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson5", typeof(Incident))]
        public XPCollection<Incident> Incidents5 => GetCollection<Incident>(nameof(Incidents5));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson6", typeof(Incident))]
        public XPCollection<Incident> Incidents6 => GetCollection<Incident>(nameof(Incidents6));

        [ReportBrowsable(false)]
        [Association("IncidentReferencesPerson7", typeof(Incident))]
        public XPCollection<Incident> Incidents7 => GetCollection<Incident>(nameof(Incidents7));

        [ReportBrowsable(false)]
        [Association("IncidentNoteReferencesPerson", typeof(IncidentNote))]
        public XPCollection<IncidentNote> IncidentNotes => GetCollection<IncidentNote>(nameof(IncidentNotes));

        [ReportBrowsable(false)]
        [Association("IncidentStageReferencesPerson", typeof(IncidentStage))]
        public XPCollection<IncidentStage> IncidentStages => GetCollection<IncidentStage>(nameof(IncidentStages));

        [ReportBrowsable(false)]
        [Association("IncidentStageReferencesPerson2", typeof(IncidentStage))]
        public XPCollection<IncidentStage> IncidentStages2 => GetCollection<IncidentStage>(nameof(IncidentStages2));

        [ReportBrowsable(false)]
        [Association("ySupplierReferencesPerson", typeof(Supplier))]
        public XPCollection<Supplier> ySuppliers => GetCollection<Supplier>(nameof(ySuppliers));

        [ReportBrowsable(false)]
        [Association("PersonGroups", typeof(PersonGroup))]
        public XPCollection<PersonGroup> PersonGroups => GetCollection<PersonGroup>(nameof(PersonGroups));
    }

    public class Revision : IncidentBaseObject
    {
        private string fTitle;

        public Revision(Session session) : base(session) { }

        [Size(200)]
        public string Title
        {
            get => fTitle;
            set => SetPropertyValue(nameof(Title), ref fTitle, value);
        }

        [ReportBrowsable(false)]
        [Association("IncidentReferencesRevision", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    public struct PersonGroupKey
    {
        [Association("PersonGroups")]
        [Persistent("PersonID")]
        Person Person { get; set; }

        [Persistent("GroupID")]
        Group Group { get; set; }
    }

    [Persistent("xGroupPerson")]
    public class PersonGroup : XPLiteObject
    {
        [Persistent] [Key] public PersonGroupKey Key;

        public PersonGroup(Session session) : base(session) { }

        [PersistentAlias("Key.Person")] public Person Person => (Person)EvaluateAlias(nameof(Person));
        [PersistentAlias("Key.Group")] public Group Group => (Group)EvaluateAlias(nameof(Group));
    }

    public struct IncidentEquipmentItemKey
    {
        [ReportBrowsable(false)]
        [Association("IncidentEquipmentItems")]
        [Persistent("IncidentID")]
        public Incident Incident { get; set; }

        [ReportBrowsable(false)]
        [Persistent("EquipmentItemID")]
        public EquipmentItem EquipmentItem { get; set; }
    }

    [Persistent("xIncidentEquipmentItem")]
    public class IncidentEquipmentItem : XPLiteObject
    {
        [ReportBrowsable(false)]
        [Persistent] [Key] public IncidentEquipmentItemKey Key;

        public IncidentEquipmentItem(Session session) : base(session) { }
        
        [ReportBrowsable(false)]
        [PersistentAlias("Key.Incident")] public Incident Incident => (Incident)EvaluateAlias(nameof(Incident));

        [PersistentAlias("Key.EquipmentItem")] public EquipmentItem EquipmentItem => (EquipmentItem)EvaluateAlias(nameof(EquipmentItem));
    }

    [Persistent("yCustomer")]
    public class Customer : IncidentBaseObject
        , OblaVo.Bacchus.BusinessObjects.XPO.Common.IManagedList
    {
        private string fName;
        private string fCalculatedPath;
        private Person fAccountManager;
        private Customer _parent;
        private bool _isVisible;
        private byte[] _version;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        [Persistent("AccountManagerID")]
        public Person AccountManager
        {
            get => fAccountManager;
            set => SetPropertyValue(nameof(AccountManager), ref fAccountManager, value);
        }
        
        [Persistent("ParentID")]
        [Association("CustomerReferencesyCustomer")]
        public Customer Parent
        {
            get => _parent;
            set => SetPropertyValue(nameof(Parent), ref _parent, value);
        }
        
        public bool IsVisible
        {
            get => _isVisible;
            set => SetPropertyValue(nameof(IsVisible), ref _isVisible, value);
        }
        
        public byte[] Version
        {
            get => _version;
            set => SetPropertyValue(nameof(Version), ref _version, value);
        }
        
        public int ParentId => Parent?.ID ?? -1;

        public bool IsHierarchical => true;

        public Customer(Session session) : base(session) { }

        [ReportBrowsable(false)] [Association("IncidentReferencesyCustomer", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));

        [ReportBrowsable(false)] [Association("CustomerReferencesyCustomer", typeof(Customer))]
        public XPCollection<Customer> Customers => GetCollection<Customer>(nameof(Customers));

    }

    [Persistent("yAreaOfStandard")]
    public class AreaOfStandard : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        [PersistentAlias("Iif(CalculatedPath is null, null, CalculatedPath)")]
        public string Description => (string)EvaluateAlias(nameof(Description));

        public AreaOfStandard(Session session) : base(session) { }
    }

    [Persistent("yCustomerReference")]
    public class CustomerReference : IncidentBaseObject
    {
        private string fName;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        public CustomerReference(Session session) : base(session) { }

        [ReportBrowsable(false)]
        [Association("BatchReferencesyCustomerReference", typeof(Batch))]
        public XPCollection<Batch> Batches => GetCollection<Batch>(nameof(Batches));
    }

    [Persistent("yIncidentSourceType")]
    public class IncidentSourceType : IncidentBaseObject
        , OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode
    {
        private IncidentSourceType _Parent;
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        [PersistentAlias("Iif(CalculatedPath is null, null, CalculatedPath)")]
        public string Description => (string)EvaluateAlias(nameof(Description));

        public IncidentSourceType(Session session) : base(session) { }

        [ReportBrowsable(false)]
        [Association("IncidentSourceType-Children")]
        [Persistent("ParentID")]
        public IncidentSourceType Parent
        {
            get => _Parent;
            set => SetPropertyValue(nameof(Parent), ref _Parent, value);
        }

        [ReportBrowsable(false)]
        [Association("IncidentSourceType-Children")]
        public XPCollection<IncidentSourceType> Children => GetCollection<IncidentSourceType>(nameof(Children));

        #region IXpoHierarchicalNode Members

        string OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode.Name
        {
            get { return this.Name; }
        }

        OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode.Parent
        {
            get { return this.Parent; }
        }

        IEnumerable<OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode> OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode.Children
        {
            get { return this.Children; }
        }

        #endregion

        [ReportBrowsable(false)]
        [Association("IncidentReferencesyIncidentSourceType", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("yDepartment")]
    public class Department : IncidentBaseObject
        , OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode
    {
        private Department _Parent;
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        [PersistentAlias("Iif(CalculatedPath is null, null, CalculatedPath)")]
        public string Description => (string)EvaluateAlias(nameof(Description));

        public Department(Session session) : base(session) { }

        [ReportBrowsable(false)]
        [Association("Department-Children")]
        [Persistent("ParentID")]
        public Department Parent
        {
            get => _Parent;
            set => SetPropertyValue(nameof(Parent), ref _Parent, value);
        }

        [ReportBrowsable(false)]
        [Association("Department-Children")]
        public XPCollection<Department> Children => GetCollection<Department>(nameof(Children));

        #region IXpoHierarchicalNode Members

        string OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode.Name
        {
            get { return this.Name; }
        }

        OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode.Parent
        {
            get { return this.Parent; }
        }

        IEnumerable<OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode> OblaVo.Bacchus.Xpo.Common.IXpoHierarchicalNode.Children
        {
            get { return this.Children; }
        }

        #endregion
        [ReportBrowsable(false)]
        [Association("IncidentReferencesyDepartment", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("ySupplier")]
    public class Supplier : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;
        private Person fAccountManager;

        public Supplier(Session session) : base(session) { }

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        [Association("ySupplierReferencesPerson")]
        [Persistent("AccountManagerID")]
        public Person AccountManager
        {
            get => fAccountManager;
            set => SetPropertyValue(nameof(AccountManager), ref fAccountManager, value);
        }

        [ReportBrowsable(false)] [Association("IncidentReferencesySupplier", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("yProcess")]
    public class Process : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        public Process(Session session) : base(session) { }

        
        [ReportBrowsable(false)] [Association("IncidentReferencesyProcess", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("yRootCause")]
    public class RootCause : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }


        public RootCause(Session session) : base(session) { }

        
        [ReportBrowsable(false)]
        [Association("IncidentReferencesyRootCause", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("yResolution")]
    public class Resolution : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        public Resolution(Session session) : base(session) { }

        [ReportBrowsable(false)] [Association("IncidentReferencesyResolution", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("yEquipmentItemType")]
    public class EquipmentItemType : IncidentBaseObject
    {
        private string fCalculatedPath;

        public EquipmentItemType(Session session) : base(session) { }

        [ReportBrowsable(false)]
        [Association("EquipmentItemReferencesyEquipmentItemType", typeof(EquipmentItem))]
        public XPCollection<EquipmentItem> EquipmentItems => GetCollection<EquipmentItem>(nameof(EquipmentItems));

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }
    }

    [Persistent("yFaultCategory")]
    public class FaultCategory : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        public FaultCategory(Session session) : base(session) { }

        
        [ReportBrowsable(false)]
        [Association("IncidentReferencesyFaultCategory", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

    [Persistent("yProductService")]
    public class ProductService : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        public ProductService(Session session) : base(session) { }

        
        [ReportBrowsable(false)]
        [Association("IncidentReferencesyProductService", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }
    
    [Persistent("yIncidentUserDefinedField1")]
    public class IncidentUserDefinedField1 : IncidentBaseObject
    {
        private string fName;
        private string fCalculatedPath;

        [Size(200)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get => fCalculatedPath;
            set => SetPropertyValue(nameof(CalculatedPath), ref fCalculatedPath, value);
        }

        public IncidentUserDefinedField1(Session session) : base(session) { }

        
        [ReportBrowsable(false)]
        [Association("IncidentReferencesyIncidentUserDefinedField1", typeof(Incident))]
        public XPCollection<Incident> Incidents => GetCollection<Incident>(nameof(Incidents));
    }

}
