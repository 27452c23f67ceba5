/*
 * Maps one incident record to the database through DevExpress XPO. Stored values sit behind
 * properties whose setters call SetPropertyValue, so the owning Session tracks each change and
 * writes it on commit. Most read-only properties are PersistentAlias expressions read with
 * EvaluateAlias. They turn references to people, customers, suppliers, departments and lookup rows
 * into names, paths and formatted costs, and give null when the reference is missing. Closed,
 * CanClose and ReactionTime are derived from stored dates, status and stage rows rather than
 * stored themselves. Child rows come through association collections, while folder links, related
 * standards and the stage and batch counts are built by explicit queries on the same Session, some
 * of them cached on first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;
using System.Linq.Expressions;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    /// <summary>
    /// Shown under the label CA/PA. Every instance belongs to the Session passed to its
    /// constructor, and XPO requires each reference assigned to it to come from that same Session.
    /// </summary>
    [DisplayName("CA/PA")]
    public class Incident : IncidentBaseObject
    {

    #region Declarations
    /// <summary>
    /// Backing fields for the properties below. They are written only through SetPropertyValue in
    /// the setters; assigning a field directly would skip change tracking, so the Session would not
    /// see or save the new value.
    /// </summary>
    private DateTime? fTargetDate;
    private DateTime? fClosedDate;
    private DateTime? fRaisedDate;
    private IncidentUserDefinedField1 _fUserDefinedField1;
    private IncidentUserDefinedField2 _fUserDefinedField2;
    private DateTime? fUserDefinedField3;
    private DateTime? fUserDefinedField4;
    private Person fUserDefinedField5Person;
    private IncidentSourceType fIncidentSourceType;
    private Audit _fAudit;
    private Person fOwnerPerson;
    private Person fRaisingPerson;
    private Customer _fRaisingCustomer;
    private Supplier fRaisedAgainstSupplier;
    private Department _fRaisedAgainstDepartment;
    private AreaOfStandard _fRaisedAgainstAreaOfStandard;
    private Process _fRaisedAgainstProcess;
    private Person _fClosedByPerson;
    private string fDetails;
    private decimal fCost1;
    private decimal fCost2;
    private decimal fCost3;
    private decimal fCost4;
    private decimal fCost5;
    private decimal fTotalCost;
    private int fTime1;
    private int fTime2;
    private int fTime3;
    private int fTime4;
    private int fTime5;
    private int fTotalTime;
    private RootCause _fRootCause;
    private Resolution _fResolution;
    private IncidentStatus _fStatus;
    private Severity _fSeverity;
    private string fKeywords;
    private Person _fRaisedAgainstPerson;
    private Person _fRecordedByPerson;
    private Person _fCreatedByPerson; 
    private FaultCategory _fFaultCategory;
    private Currency fCurrency;
    private string fNumber;
    private Person fUserDefinedField6Person;
    private string fUserDefinedField7;
    private string fUserDefinedField8;
    private ProductService fRaisedAgainstProductService;
    private DurationUnit fDurationUnit;
    private Revision fRaisedAgainstRevision;
    private AuditChecklistQuestion fRaisedFromQuestion;
    /// <summary>
    /// Holds whatever sort key is assigned to NumberSort; nothing in this class computes it from
    /// Number.
    /// </summary>
    private string _numberSort;
    #endregion

    #region Constructor
    /// <summary>
    /// XPO uses this constructor both for new objects and when loading rows. The Session given here
    /// is the one every alias evaluation, query and collection below works against.
    /// </summary>
    public Incident(Session session) : base(session) { }
    #endregion

    #region Associated Tables

        /// <summary>
        /// The association name links this reference to the other end of the named association, and
        /// Persistent fixes the foreign-key column as IncidentSourceTypeID instead of a name
        /// derived from the property.
        /// </summary>
        [DisplayName("Source Type")]
        [Association("IncidentReferencesyIncidentSourceType")]
        [Persistent("IncidentSourceTypeID")]
        public IncidentSourceType IncidentSourceType
        {
            get { return fIncidentSourceType; }
            set { SetPropertyValue<IncidentSourceType>("IncidentSourceType", ref fIncidentSourceType, value); }
        }

        /// <summary>
        /// XPO can evaluate an alias in memory through EvaluateAlias or translate it into the
        /// query, so it can be filtered and sorted like a column. The Iif makes it null when no
        /// source type is set.
        /// </summary>
        [PersistentAlias("Iif(IncidentSourceType is null, null, IncidentSourceType.CalculatedPath)")]
        public string IncidentSourceTypePath
        {
            get { return (string)(EvaluateAlias("IncidentSourceTypePath")); }
        }

        [PersistentAlias("Iif(IncidentSourceType is null, null, IncidentSourceType.Name)")]
        public string IncidentSourceTypeName
        {
            get { return (string)(EvaluateAlias("IncidentSourceTypeName")); }
        }

        /// <summary>
        /// Link to the audit this incident belongs to, if any; AuditStatus and AuditTitle both read
        /// through it and fall back when it is null.
        /// </summary>
        [Association("IncidentReferencesAudit")]
        [Persistent("AuditID")]
        public Audit Audit
        {
            get { return _fAudit; }
            set { SetPropertyValue<Audit>("Audit", ref _fAudit, value); }
        }

        /// <summary>
        /// The alias yields null when there is no Audit, and the getter then returns the default
        /// int value. Callers should check Audit before reading this value.
        /// </summary>
        [PersistentAlias("Iif(Audit is null, null, Audit.AuditStatus)")]
        public int AuditStatus
        {
            get
            {
                object auditStatus = EvaluateAlias("AuditStatus");
                return auditStatus == null ? default(int) : (int)auditStatus;
            }
        }

        /// <summary>
        /// Builds a display title from the audit. Number "A-7" with Title "Kitchen" gives "A-7 -
        /// Kitchen"; a null or zero-length Number gives only the Title; no Audit gives null.
        /// </summary>
        [PersistentAlias("Iif(Audit is null, null, Iif(Audit.Number is null, Audit.Title, Iif(Len(Audit.Number) == 0, Audit.Title, Concat(Audit.Number, ' - ', Audit.Title))))")]
        public string AuditTitle
        {
            get
            {
                return (string)(EvaluateAlias("AuditTitle"));
            }
        }

        /// <summary>
        /// Each Person reference on this class uses its own association name (Person and Person1 to
        /// Person7) because XPO pairs association ends by name, so these names must stay distinct.
        /// </summary>
        [Association("IncidentReferencesPerson3")]
        [Persistent("OwnerPersonID")]
        public Person OwnerPerson
        {
            get { return fOwnerPerson; }
            set
            {
                SetPropertyValue<Person>("OwnerPerson", ref fOwnerPerson, value);
            }
        }

        /// <summary>
        /// FullName of the owner, or null when no owner is set; the other person-name aliases in
        /// this class follow the same pattern.
        /// </summary>
        [PersistentAlias("Iif(OwnerPerson is null, null, OwnerPerson.FullName)")]
        public string OwnerPersonName
        {
            get
            {
                return (string)(EvaluateAlias("OwnerPersonName"));
            }
        }

        [Association("IncidentReferencesPerson2")]
        [Persistent("RaisingPersonID")]
        public Person RaisingPerson
        {
            get { return fRaisingPerson; }
            set { SetPropertyValue<Person>("RaisingPerson", ref fRaisingPerson, value); }
        }

        [PersistentAlias("Iif(RaisingPerson is null, null, RaisingPerson.FullName)")]
        public string RaisingPersonName
        {
            get
            {
                return (string)(EvaluateAlias("RaisingPersonName"));
            }
        }

        /// <summary>
        /// Prefers the customer. When RaisingCustomer is set, its path is returned even if
        /// RaisingPerson is also set; otherwise this falls back to RaisingPersonName, which is
        /// itself null when no person is set. An alias can refer to other aliases by name, as it
        /// does here.
        /// </summary>
        [PersistentAlias("Iif(RaisingCustomer is null, RaisingPersonName, RaisingCustomerPath)")]
        public string RaisingName
        {
            get
            {
                return (string)EvaluateAlias("RaisingName");
            }
        }

        [Association("IncidentReferencesyCustomer")]
        [Persistent("RaisingCustomerID")]
        public Customer RaisingCustomer
        {
            get { return _fRaisingCustomer; }
            set { SetPropertyValue<Customer>("RaisingCustomer", ref _fRaisingCustomer, value); }
        }

        [PersistentAlias("Iif(RaisingCustomer is null, null, RaisingCustomer.CalculatedPath)")]
        public string RaisingCustomerPath
        {
            get { return (string)(EvaluateAlias("RaisingCustomerPath")); }
        }

        /// <summary>
        /// Supplier the incident is raised against; its path is the fallback for RaisedAgainstName
        /// when no department path is available.
        /// </summary>
        [Association("IncidentReferencesySupplier")]
        [Persistent("RaisedAgainstSupplierID")]
        public Supplier RaisedAgainstSupplier
        {
            get { return fRaisedAgainstSupplier; }
            set
            {
                SetPropertyValue<Supplier>("RaisedAgainstSupplier", ref fRaisedAgainstSupplier, value);
            }
        }

        [PersistentAlias("Iif(RaisedAgainstSupplier is null, null, RaisedAgainstSupplier.CalculatedPath)")]
        public string RaisedAgainstSupplierPath
        {
            get
            {
                return (string)(EvaluateAlias("RaisedAgainstSupplierPath"));
            }
        }

        [Association("IncidentReferencesyDepartment")]
        [Persistent("RaisedAgainstDepartmentID")]
        public Department RaisedAgainstDepartment
        {
            get { return _fRaisedAgainstDepartment; }
            set { SetPropertyValue<Department>("RaisedAgainstDepartment", ref _fRaisedAgainstDepartment, value); }
        }

        [PersistentAlias("Iif(RaisedAgainstDepartment is null, null, RaisedAgainstDepartment.CalculatedPath)")]
        public string RaisedAgainstDepartmentPath
        {
            get { return (string)(EvaluateAlias("RaisedAgainstDepartmentPath")); }
        }

        /// <summary>
        /// Tests the department path, not the department itself, so a department whose
        /// CalculatedPath is null also falls through to the supplier path. Area of standard,
        /// process, product, revision and person are not considered here.
        /// </summary>
        [PersistentAlias("Iif(RaisedAgainstDepartmentPath is null, RaisedAgainstSupplierPath, RaisedAgainstDepartmentPath)")]
        public string RaisedAgainstName
        {
            get
            {
                return (string)EvaluateAlias("RaisedAgainstName");
            }
        }

        /// <summary>
        /// A plain persistent reference with no Association attribute: XPO stores only the
        /// foreign-key column RaisedAgainstAreaOfStandardID and pairs it with no collection.
        /// </summary>
        [Persistent("RaisedAgainstAreaOfStandardID")]
        public AreaOfStandard RaisedAgainstAreaOfStandard
        {
            get { return _fRaisedAgainstAreaOfStandard; }
            set { SetPropertyValue<AreaOfStandard>("RaisedAgainstAreaOfStandard", ref _fRaisedAgainstAreaOfStandard, value); }
        }


        [PersistentAlias("Iif(RaisedAgainstAreaOfStandard is null, null, RaisedAgainstAreaOfStandard.CalculatedPath)")]
        public string RaisedAgainstAreaOfStandardPath
        {
            get { return (string)(EvaluateAlias("RaisedAgainstAreaOfStandardPath")); }
        }

        [Association("IncidentReferencesyProcess")]
        [Persistent("RaisedAgainstProcessID")]
        public Process RaisedAgainstProcess
        {
            get { return _fRaisedAgainstProcess; }
            set { SetPropertyValue<Process>("RaisedAgainstProcess", ref _fRaisedAgainstProcess, value); }
        }

        /// <summary>
        /// Despite its name, this returns the process's CalculatedPath, or null when no process is
        /// set.
        /// </summary>
        [PersistentAlias("Iif(RaisedAgainstProcess is null, null, RaisedAgainstProcess.CalculatedPath)")]
        public string RaisedAgainstProcessDescription
        {
            get { return (string)(EvaluateAlias("RaisedAgainstProcessDescription")); }
        }

        #endregion

    #region Properties

        /// <summary>
        /// Nullable; when it is null and ClosedDate is set, ReactionTime falls back to 1 instead of
        /// a day count.
        /// </summary>
        [ReportDateTimeAsString()]
        public DateTime? RaisedDate
        {
            get { return fRaisedDate; }
            set
            {
                SetPropertyValue<DateTime?>("RaisedDate", ref fRaisedDate, value);
            }
        }

        /// <summary>
        /// Alias straight to RaisedDate, giving the same stored value under a second name without
        /// the ReportDateTimeAsString attribute. TargetDateTime, ClosedDateTime and the
        /// user-defined date aliases below follow the same pattern.
        /// </summary>
        [PersistentAlias("RaisedDate")]
        public DateTime? RaisedDateTime
        {
            get { return (DateTime?)(EvaluateAlias("RaisedDateTime")); }
        }


        [ReportDateTimeAsString()]
        public DateTime? TargetDate
        {
            get { return fTargetDate; }
            set
            {
                SetPropertyValue<DateTime?>("TargetDate", ref fTargetDate, value);
            }
        }

        [PersistentAlias("TargetDate")]
        public DateTime? TargetDateTime
        {
            get { return (DateTime?)(EvaluateAlias("TargetDateTime")); }
        }


        /// <summary>
        /// Setting ClosedDate alone does not make the incident Closed; that alias also needs
        /// ClosedByPerson and a Status whose ID is 2.
        /// </summary>
        [ReportDateTimeAsString()]
        public DateTime? ClosedDate
        {
            get { return fClosedDate; }
            set
            {
                SetPropertyValue<DateTime?>("ClosedDate", ref fClosedDate, value);
            }
        }

        [PersistentAlias("ClosedDate")]
        public DateTime? ClosedDateTime
        {
            get { return (DateTime?)(EvaluateAlias("ClosedDateTime")); }
        }

        /// <summary>
        /// One of the three values the Closed alias requires to be non-null.
        /// </summary>
        [Association("IncidentReferencesPerson")]
        [Persistent("ClosedByPersonID")]
        public Person ClosedByPerson
        {
            get { return _fClosedByPerson; }
            set
            {
                SetPropertyValue<Person>("ClosedByPerson", ref _fClosedByPerson, value);
            }
        }

        [PersistentAlias("Iif(ClosedByPerson is null, null, ClosedByPerson.FullName)")]
        public string ClosedByPersonName
        {
            get { return (string)(EvaluateAlias("ClosedByPersonName")); }
        }

        /// <summary>
        /// Size(-1) asks XPO for an unlimited-length text column rather than the default string
        /// size.
        /// </summary>
        [Size(-1)]
        public string Details
        {
            get { return fDetails; }
            set { SetPropertyValue<string>("Details", ref fDetails, value); }
        }

        /// <summary>
        /// Cost1 to Cost5 are stored independently, with no range or sign check in their setters.
        /// </summary>
        public decimal Cost1
        {
            get { return fCost1; }
            set { SetPropertyValue<decimal>("Cost1", ref fCost1, value); }
        }

        /// <summary>
        /// With a currency, the trimmed symbol is joined directly to the amount rounded to two
        /// places, so symbol "$" and 12.3456 give "$12.35". Without a currency only the rounded
        /// number is returned, here "12.35". Cost2String to TotalCostString use the same expression
        /// on their own amounts.
        /// </summary>
        [PersistentAlias("Iif(IsNull(Currency), ToStr(Round(Cost1, 2)), Concat(Trim(Currency.Symbol), Round(Cost1, 2)))")]
        public string Cost1String
        {
            get { return (string)(EvaluateAlias("Cost1String")); }
        }

        public decimal Cost2
        {
            get { return fCost2; }
            set { SetPropertyValue<decimal>("Cost2", ref fCost2, value); }
        }
        [PersistentAlias("Iif(IsNull(Currency), ToStr(Round(Cost2, 2)), Concat(Trim(Currency.Symbol), Round(Cost2, 2)))")]
        public string Cost2String
        {
            get { return (string)(EvaluateAlias("Cost2String")); }
        }


        public decimal Cost3
        {
            get { return fCost3; }
            set { SetPropertyValue<decimal>("Cost3", ref fCost3, value); }
        }
        [PersistentAlias("Iif(IsNull(Currency), ToStr(Round(Cost3, 2)), Concat(Trim(Currency.Symbol), Round(Cost3, 2)))")]
        public string Cost3String
        {
            get { return (string)(EvaluateAlias("Cost3String")); }
        }

        public decimal Cost4
        {
            get { return fCost4; }
            set { SetPropertyValue<decimal>("Cost4", ref fCost4, value); }
        }
        [PersistentAlias("Iif(IsNull(Currency), ToStr(Round(Cost4, 2)), Concat(Trim(Currency.Symbol), Round(Cost4, 2)))")]
        public string Cost4String
        {
            get { return (string)(EvaluateAlias("Cost4String")); }
        }

        public decimal Cost5
        {
            get { return fCost5; }
            set { SetPropertyValue<decimal>("Cost5", ref fCost5, value); }
        }
        [PersistentAlias("Iif(IsNull(Currency), ToStr(Round(Cost5, 2)), Concat(Trim(Currency.Symbol), Round(Cost5, 2)))")]
        public string Cost5String
        {
            get { return (string)(EvaluateAlias("Cost5String")); }
        }

        /// <summary>
        /// Stored as assigned; nothing in this class adds Cost1 to Cost5 into it, so it holds
        /// whatever value is set.
        /// </summary>
        public decimal TotalCost
        {
            get { return fTotalCost; }
            set { SetPropertyValue<decimal>("TotalCost", ref fTotalCost, value); }
        }
        [PersistentAlias("Iif(IsNull(Currency), ToStr(Round(TotalCost, 2)), Concat(Trim(Currency.Symbol), Round(TotalCost, 2)))")]
        public string TotalCostString
        {
            get { return (string)(EvaluateAlias("TotalCostString")); }
        }

        /// <summary>
        /// Time1 to Time5 are plain stored integers; this class attaches no unit or range check to
        /// them.
        /// </summary>
        public int Time1
        {
            get { return fTime1; }
            set { SetPropertyValue<int>("Time1", ref fTime1, value); }
        }

        public int Time2
        {
            get { return fTime2; }
            set { SetPropertyValue<int>("Time2", ref fTime2, value); }
        }


        public int Time3
        {
            get { return fTime3; }
            set { SetPropertyValue<int>("Time3", ref fTime3, value); }
        }

        public int Time4
        {
            get { return fTime4; }
            set { SetPropertyValue<int>("Time4", ref fTime4, value); }
        }

        public int Time5
        {
            get { return fTime5; }
            set { SetPropertyValue<int>("Time5", ref fTime5, value); }
        }

        /// <summary>
        /// Stored as assigned; nothing in this class sums Time1 to Time5 into it.
        /// </summary>
        public int TotalTime
        {
            get { return fTotalTime; }
            set { SetPropertyValue<int>("TotalTime", ref fTotalTime, value); }
        }

        /// <summary>
        /// Root cause lookup; RootCausePath shows its CalculatedPath or null when unset.
        /// </summary>
        [Association("IncidentReferencesyRootCause")]
        [Persistent("RootCauseID")]
        public RootCause RootCause
        {
            get { return _fRootCause; }
            set { SetPropertyValue<RootCause>("RootCause", ref _fRootCause, value); }
        }

        [PersistentAlias("Iif(RootCause is null, null, RootCause.CalculatedPath)")]
        public string RootCausePath
        {
            get { return (string)(EvaluateAlias("RootCausePath")); }
        }

        [Association("IncidentReferencesyResolution")]
        [Persistent("ResolutionID")]
        public Resolution Resolution
        {
            get { return _fResolution; }
            set { SetPropertyValue<Resolution>("Resolution", ref _fResolution, value); }
        }

        [PersistentAlias("Iif(Resolution is null, null, Resolution.CalculatedPath)")]
        public string ResolutionPath
        {
            get { return (string)(EvaluateAlias("ResolutionPath")); }
        }

        /// <summary>
        /// The Closed alias compares this status's ID with 2, so the status row chosen here
        /// decides, together with the closing date and person, whether the incident counts as
        /// closed.
        /// </summary>
        [Association("IncidentReferenceszIncidentStatus")]
        [Persistent("StatusID")]
        public IncidentStatus Status
        {
            get { return _fStatus; }
            set { SetPropertyValue<IncidentStatus>("Status", ref _fStatus, value); }
        }

        [PersistentAlias("Iif(Status is null, null, Status.Name)")]
        public string StatusName
        {
            get { return (string)(EvaluateAlias("StatusName")); }
        }

        [Association("IncidentReferenceszSeverity")]
        [Persistent("SeverityID")]
        public Severity Severity
        {
            get { return _fSeverity; }
            set { SetPropertyValue<Severity>("Severity", ref _fSeverity, value); }
        }

        [PersistentAlias("Iif(Severity is null, null, Severity.Name)")]
        public string SeverityName
        {
            get { return (string)(EvaluateAlias("SeverityName")); }
        }

        /// <summary>
        /// Unlimited-length text, like Details.
        /// </summary>
        [Size(-1)]
        public string Keywords
        {
            get { return fKeywords; }
            set { SetPropertyValue<string>("Keywords", ref fKeywords, value); }
        }

        /// <summary>
        /// User-defined lookup reference; its path alias below is null when unset.
        /// </summary>
        [Association("IncidentReferencesyIncidentUserDefinedField1")]
        [Persistent("UserDefinedField1ID")]
        public IncidentUserDefinedField1 UserDefinedField1
        {
            get { return _fUserDefinedField1; }
            set { SetPropertyValue<IncidentUserDefinedField1>("UserDefinedField1", ref _fUserDefinedField1, value); }
        }

        [PersistentAlias("Iif(UserDefinedField1 is null, null, UserDefinedField1.CalculatedPath)")]
        public string UserDefinedField1Path
        {
            get { return (string)(EvaluateAlias("UserDefinedField1Path")); }
        }

        [Association("IncidentReferencesyIncidentUserDefinedField2")]
        [Persistent("UserDefinedField2ID")]
        public IncidentUserDefinedField2 UserDefinedField2
        {
            get { return _fUserDefinedField2; }
            set { SetPropertyValue<IncidentUserDefinedField2>("UserDefinedField2", ref _fUserDefinedField2, value); }
        }

        [PersistentAlias("Iif(UserDefinedField2 is null, null, UserDefinedField2.CalculatedPath)")]
        public string UserDefinedField2Path
        {
            get { return (string)(EvaluateAlias("UserDefinedField2Path")); }
        }

        /// <summary>
        /// Unlike most references here, it has no name alias, and RaisedAgainstName does not take
        /// it into account.
        /// </summary>
        [Association("IncidentReferencesPerson6")]
        [Persistent("RaisedAgainstPersonID")]
        public Person RaisedAgainstPerson
        {
            get { return _fRaisedAgainstPerson; }
            set
            {
                SetPropertyValue<Person>("RaisedAgainstPerson", ref _fRaisedAgainstPerson, value);
            }
        }

        [Association("IncidentReferencesPerson7")]
        [Persistent("RecordedByPersonID")]
        public Person RecordedByPerson
        {
            get { return _fRecordedByPerson; }
            set
            {
                SetPropertyValue<Person>("RecordedByPerson", ref _fRecordedByPerson, value);
            }
        }

        [PersistentAlias("Iif(RecordedByPerson is null, null, RecordedByPerson.FullName)")]
        public string RecordedByPersonName
        {
            get { return (string)(EvaluateAlias("RecordedByPersonName")); }
        }

        /// <summary>
        /// Stored with its own association but, unlike RecordedByPerson, given no name alias in
        /// this class.
        /// </summary>
        [Association("IncidentReferencesPerson1")]
        [Persistent("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set
            {
                SetPropertyValue<Person>("CreatedByPerson", ref _fCreatedByPerson, value);
            }
        }

        [Association("IncidentReferencesyFaultCategory")]
        [Persistent("FaultCategoryID")]
        public FaultCategory FaultCategory
        {
            get { return _fFaultCategory; }
            set { SetPropertyValue<FaultCategory>("FaultCategory", ref _fFaultCategory, value); }
        }

        [PersistentAlias("Iif(FaultCategory is null, null, FaultCategory.CalculatedPath)")]
        public string FaultCategoryPath
        {
            get { return (string)(EvaluateAlias("FaultCategoryPath")); }
        }

        /// <summary>
        /// Drives every cost string alias: with no currency set they all show bare rounded numbers
        /// without a symbol.
        /// </summary>
        [Association("IncidentReferenceszCurrency")]
        [Persistent("CurrencyID")]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue<Currency>("Currency", ref fCurrency, value); }
        }

        [PersistentAlias("Iif(Currency is null, null, Currency.Name)")]
        public string CurrencyName
        {
            get { return (string)(EvaluateAlias("CurrencyName")); }
        }

        /// <summary>
        /// Limited to 200 characters in the column. AuditTitle reads the audit's own Number, not
        /// this one.
        /// </summary>
        [Size(200)]
        public string Number
        {
            get { return fNumber; }
            set { SetPropertyValue<string>("Number", ref fNumber, value); }
        }

        /// <summary>
        /// User-defined date, nullable, with its alias copy below.
        /// </summary>
        [ReportDateTimeAsString()]
        public DateTime? UserDefinedField3
        {
            get { return fUserDefinedField3; }
            set
            {
                SetPropertyValue<DateTime?>("UserDefinedField3", ref fUserDefinedField3, value);
            }
        }

        [PersistentAlias("UserDefinedField3")]
        public DateTime? UserDefinedField3DateTime
        {
            get { return (DateTime?)(EvaluateAlias("UserDefinedField3DateTime")); }
        }


        [ReportDateTimeAsString()]
        public DateTime? UserDefinedField4
        {
            get { return fUserDefinedField4; }
            set
            {
                SetPropertyValue<DateTime?>("UserDefinedField4", ref fUserDefinedField4, value);
            }
        }

        [PersistentAlias("UserDefinedField4")]
        public DateTime? UserDefinedField4DateTime
        {
            get { return (DateTime?)(EvaluateAlias("UserDefinedField4DateTime")); }
        }

        /// <summary>
        /// User-defined person reference; its FullName is exposed through
        /// UserDefinedField5PersonName.
        /// </summary>
        [Association("IncidentReferencesPerson4")]
        [Persistent("UserDefinedField5PersonID")]
        public Person UserDefinedField5Person
        {
            get { return fUserDefinedField5Person; }
            set
            {
                SetPropertyValue<Person>("UserDefinedField5Person", ref fUserDefinedField5Person, value);
            }
        }

        [PersistentAlias("Iif(UserDefinedField5Person is null, null, UserDefinedField5Person.FullName)")]
        public string UserDefinedField5PersonName
        {
            get { return (string)(EvaluateAlias("UserDefinedField5PersonName")); }
        }

        [Association("IncidentReferencesPerson5")]
        [Persistent("UserDefinedField6PersonID")]
        public Person UserDefinedField6Person
        {
            get { return fUserDefinedField6Person; }
            set { SetPropertyValue<Person>("UserDefinedField6Person", ref fUserDefinedField6Person, value); }
        }

        [PersistentAlias("Iif(UserDefinedField6Person is null, null, UserDefinedField6Person.FullName)")]
        public string UserDefinedField6PersonName
        {
            get { return (string)(EvaluateAlias("UserDefinedField6PersonName")); }
        }

        /// <summary>
        /// Free-text user-defined fields with unlimited column length.
        /// </summary>
        [Size(-1)]
        public string UserDefinedField7
        {
            get { return fUserDefinedField7; }
            set { SetPropertyValue<string>("UserDefinedField7", ref fUserDefinedField7, value); }
        }

        [Size(-1)]
        public string UserDefinedField8
        {
            get { return fUserDefinedField8; }
            set { SetPropertyValue<string>("UserDefinedField8", ref fUserDefinedField8, value); }
        }

        /// <summary>
        /// Product or service the incident is raised against; the alias below returns its
        /// CalculatedPath.
        /// </summary>
        [Association("IncidentReferencesyProductService")]
        [Persistent("RaisedAgainstProductServiceID")]
        public ProductService RaisedAgainstProductService
        {
            get { return fRaisedAgainstProductService; }
            set
            {
                SetPropertyValue<ProductService>("RaisedAgainstProductService", ref fRaisedAgainstProductService, value);
            }
        }

        [PersistentAlias("Iif(RaisedAgainstProductService is null, null, RaisedAgainstProductService.CalculatedPath)")]
        public string RaisedAgainstProductServiceDescription
        {
            get
            {
                return (string)(EvaluateAlias("RaisedAgainstProductServiceDescription"));
            }
        }

        /// <summary>
        /// Unit lookup; DurationUnitName is null when none is set.
        /// </summary>
        [Association("IncidentReferenceszDurationUnit")]
        [Persistent("DurationUnitID")]
        public DurationUnit DurationUnit
        {
            get { return fDurationUnit; }
            set { SetPropertyValue<DurationUnit>("DurationUnit", ref fDurationUnit, value); }
        }

        [PersistentAlias("Iif(DurationUnit is null, null, DurationUnit.Name)")]
        public string DurationUnitName
        {
            get { return (string)(EvaluateAlias("DurationUnitName")); }
        }

        [Association("IncidentReferencesRevision")]
        [Persistent("RaisedAgainstRevisionID")]
        public Revision RaisedAgainstRevision
        {
            get { return fRaisedAgainstRevision; }
            set
            {
                SetPropertyValue<Revision>("RaisedAgainstRevision", ref fRaisedAgainstRevision, value);
            }
        }

        /// <summary>
        /// Plain persistent reference with no Association, so only the RaisedFromQuestionID column
        /// is stored and no paired collection exists.
        /// </summary>
        [Persistent("RaisedFromQuestionID")]
        public AuditChecklistQuestion RaisedFromQuestion
        {
            get { return fRaisedFromQuestion; }
            set { SetPropertyValue<AuditChecklistQuestion>("RaisedFromQuestion", ref fRaisedFromQuestion, value); }
        }

        /// <summary>
        /// Hidden from reports, with a 600-character column; this class neither fills nor reads it,
        /// so whoever sets Number must also set this if the two are to match.
        /// </summary>
        [ReportBrowsable(false)]
        [Size(600)]
        public string NumberSort
        {
            get => _numberSort;
            set => SetPropertyValue(nameof(NumberSort), ref _numberSort, value);
        }
        
        /// <summary>
        /// Returns an empty string rather than null when no revision is set, unlike the other
        /// aliases here, so a null test will not detect a missing revision.
        /// </summary>
        [PersistentAlias("Iif(RaisedAgainstRevision is not null, RaisedAgainstRevision.Title, '')")]
        public string RevisionDescription
        {
            get { return (string)(EvaluateAlias("RevisionDescription")); }
        }

        #region Non-Persistent Properties

        /// <summary>
        /// Whole days from raised to closed. ClosedDate null gives 0. Raised on the 3rd and closed
        /// on the 10th gives 7. Raised and closed on the same day gives 1, since the difference is
        /// not above 0, and a null RaisedDate with a ClosedDate also gives 1.
        /// </summary>
        [PersistentAlias("Iif(ClosedDate is null, 0, Iif(RaisedDate is not null and DateDiffDay(RaisedDate, ClosedDate) > 0, DateDiffDay(RaisedDate, ClosedDate), 1))")]
        public int ReactionTime
        {
            get
            {
                return (int)(EvaluateAlias("ReactionTime"));
            }
        }
        

        /// <summary>
        /// True only when no stage is still open and the incident is not already Closed; an
        /// incident with no stages at all passes the stage test.
        /// </summary>
        [PersistentAlias("CanCloseIncident And Not(Closed)")]
        public bool CanClose
        {
            get { return (bool)EvaluateAlias("CanClose"); }
        }
        
        /// <summary>
        /// Counts child stages whose Closed flag is False and is true when that count is 0. It is
        /// private yet still usable by the CanClose alias, because aliases refer to members by
        /// name.
        /// </summary>
        [PersistentAlias("[IncidentStages][Closed = False].Count() = 0")]
        private bool CanCloseIncident
        {
            get { return (bool)EvaluateAlias("CanCloseIncident"); }
        }

        /// <summary>
        /// ClosedDateTime, ClosedByPerson and Status must all be set before Status.ID is compared
        /// with 2; if any is missing the result is False, even when the status ID is 2.
        /// </summary>
        [PersistentAlias("Iif (Not IsNull(ClosedDateTime) And Not IsNull(ClosedByPerson) And Not IsNull(Status), Status.ID = 2, False)")]
        public bool Closed
        {
            get { return (bool)EvaluateAlias("Closed"); }
        }
        #endregion

        #region Collections

        /// <summary>
        /// GetCollection returns the association collection XPO keeps for this object, filled from
        /// child rows whose foreign key points at this incident.
        /// </summary>
        [Association("BatchReferencesIncident", typeof(Batch))]
        public XPCollection<Batch> Batches { get { return GetCollection<Batch>("Batches"); } }

        [DisplayName("Attachments")]
        [Association("IncidentAttachmentReferencesIncident", typeof(IncidentAttachment))]
        public XPCollection<IncidentAttachment> IncidentAttachments { get { return GetCollection<IncidentAttachment>("IncidentAttachments"); } }

        [DisplayName("Notes")]
        [Association("IncidentNoteReferencesIncident", typeof(IncidentNote))]
        public XPCollection<IncidentNote> IncidentNotes { get { return GetCollection<IncidentNote>("IncidentNotes"); } }

        /// <summary>
        /// Child stages; CanCloseIncident filters them in its alias, Stages and
        /// IncidentStagesCollection return this same collection, and StagesCount counts the same
        /// rows with its own query.
        /// </summary>
        [DisplayName("Stages")]
        [Association("IncidentStageReferencesIncident", typeof(IncidentStage))]
        public XPCollection<IncidentStage> IncidentStages { get { return GetCollection<IncidentStage>("IncidentStages"); } }

        [DisplayName("OccurrenceIncident")]
        [Association("xOccurrenceIncidentStageNonConformanceReferencesIncident", typeof(OccurrenceIncidentStageNonConformance))]
        public XPCollection<OccurrenceIncidentStageNonConformance> OccurrenceIncidentStageNonConformances { get { return GetCollection<OccurrenceIncidentStageNonConformance>("OccurrenceIncidentStageNonConformances"); } }

        [DisplayName("Equipment Items")]
        [Association("IncidentEquipmentItems", typeof(IncidentEquipmentItem))]
        public XPCollection<IncidentEquipmentItem> IncidentEquipmentItems { get { return GetCollection<IncidentEquipmentItem>("IncidentEquipmentItems"); } }

        #endregion
        #region IncidentFolders
        /// <summary>
        /// On the client side this returns the query-built, cached collection below instead of the
        /// association collection, so the two sides can differ in which objects they hold.
        /// </summary>
        [ReportBrowsable(false)]
        [DisplayName("CA/PA Folders")]
        [Association("Incident-IncidentFolders", typeof(IncidentFolderIncident))]
        public XPCollection<IncidentFolderIncident> IncidentFolders => IsClientSide ? IncidentFoldersClientSide : GetCollection<IncidentFolderIncident>("IncidentFolders");

        /// <summary>
        /// Not saved to the database; this class neither sets nor reads it.
        /// </summary>
        [DisplayName("Folder Name")]
        [NonPersistent]
        public string CurrentFolderName { get; set; }

        /// <summary>
        /// Cache for IncidentFoldersClientSide. Once built it is reused for the life of this
        /// object, so folder links added or removed afterwards do not show up in it.
        /// </summary>
        private XPCollection<IncidentFolderIncident> _incidentFoldersClientSide = null;
        private XPCollection<IncidentFolderIncident> IncidentFoldersClientSide
        {
            get
            {
                if(_incidentFoldersClientSide != null) return _incidentFoldersClientSide;
                
                // Joins each folder to the link rows whose incident ID equals this object's ID, so
                // only folders linked to this incident are returned.
                var incidentFoldersAssociations = from folder in Session.Query<IncidentFolder>()
                                                  join keys in Session.Query<IncidentFolderIncident>() on folder.ID equals keys.IncidentFolder.ID
                                                  where keys.Incident.ID == ID
                                                  select folder;
                var incidentFoldersAssociationsList = incidentFoldersAssociations.ToList();
                // Each folder found is wrapped in a new IncidentFolderIncident keyed by that
                // folder and this incident, instead of returning the stored link rows themselves.
                var incidentFolders = incidentFoldersAssociationsList.Select(folder => new IncidentFolderIncident(Session) { Key = new IncidentFolderIncidentKey() { IncidentFolder = folder, Incident = this } }).ToList();
                // The false argument turns off loading from the database, so the collection holds
                // only the objects added to it next.
                _incidentFoldersClientSide = new XPCollection<IncidentFolderIncident>(Session, false);
                // With no folders, the empty collection is still cached, so later reads skip the
                // query.
                if(incidentFolders.Any()) 
                    _incidentFoldersClientSide.AddRange(incidentFolders);
                
                return _incidentFoldersClientSide;
            }
        }
        #endregion

        /// <summary>
        /// Built anew on every read: the join runs again and a new collection is returned, so
        /// reading it repeatedly repeats the query. Standards come through the
        /// IncidentAreaOfStandard link rows, not through RaisedAgainstAreaOfStandard.
        /// </summary>
        [NonPersistent()]
        [MemberDesignTimeVisibility(false)]
        public XPCollection<AreaOfStandard> RelatedStandards
        {
            get
            {
                var incidentStandards = from aos in Session.Query<AreaOfStandard>()
                                        join keys in Session.Query<IncidentAreaOfStandard>() on aos.ID equals keys.AreaOfStandard.ID
                                        where keys.Incident.ID == ID
                                        select aos;
                return new XPCollection<AreaOfStandard>(Session, incidentStandards.ToList());
            }
        }

        #region Security
        /// <summary>
        /// Security rows for this incident, reached through the Incident-Security association and
        /// hidden from reports.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("Incident-Security")]
        public XPCollection<IncidentSecurity> IncidentSecurities { get { return GetCollection<IncidentSecurity>("IncidentSecurities"); } }
        #endregion

        /// <summary>
        /// int.MinValue marks a count not yet taken; the getter returns this sentinel whenever it
        /// cannot count, so callers must treat it as unknown rather than as a number.
        /// </summary>
        private int mStagesCount = int.MinValue; 
        public int StagesCount
        {
            get
            {
                // Counts only when the session is usable and the object is neither loading nor
                // saving, then caches the result. For example, three stage rows pointing at this
                // ID give 3 on the first valid read, and 3 on every later read even if stages are
                // added or removed afterwards.
                if (OblaVo.Bacchus.Xpo.Common.XpoExtensions.GetSessionValid(this) && !IsLoading && !IsSaving && mStagesCount == int.MinValue)
                    mStagesCount = (int)(Session.Evaluate<IncidentStage>(new AggregateOperand(string.Empty, Aggregate.Count), new BinaryOperator("Incident.ID", ID)));

                return mStagesCount;
            }
        }

        private int mBatchesCount = int.MinValue;
        public int BatchesCount
        {
            get
            {
                // Same sentinel and caching rules as StagesCount, counting Batch rows whose
                // Incident.ID equals this ID.
                if (OblaVo.Bacchus.Xpo.Common.XpoExtensions.GetSessionValid(this) && !IsLoading && !IsSaving && mBatchesCount == int.MinValue)
                    mBatchesCount = (int)(Session.Evaluate<Batch>(new AggregateOperand(string.Empty, Aggregate.Count), new BinaryOperator("Incident.ID", ID)));

                return mBatchesCount;
            }
        }

        /// <summary>
        /// Both properties return the IncidentStages collection itself, hidden from reports, so
        /// changes made through either show up in the other and in IncidentStages.
        /// </summary>
        [ReportBrowsable(false)]
        public XPCollection<IncidentStage> Stages { get { return IncidentStages; } }
        [ReportBrowsable(false)]
        public XPCollection<IncidentStage> IncidentStagesCollection { get { return IncidentStages; } }

        /// <summary>
        /// Builds a link object the same way IncidentFoldersClientSide does: a new
        /// IncidentFolderIncident in this Session keyed by the given folder and this incident.
        /// </summary>
        IncidentFolderIncident CreateFolderIncident(IncidentFolder folder) => new IncidentFolderIncident(Session) { Key = new IncidentFolderIncidentKey() { IncidentFolder = folder, Incident = this } };

        #endregion
    }
}
