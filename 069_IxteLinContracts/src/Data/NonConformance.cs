/*
 * Data contract for one non-conformance record: who raised it and what it was raised against, its
 * dates, costs and times, root cause, resolution, status, severity and fault category references,
 * user-defined fields, and nested stages, batches, notes, equipment and attachments. Every member
 * uses EmitDefaultValue = false, so a member holding its type's default is left out of the
 * serialized message. For the many nullable members that default is null, so 0, false or an empty
 * string still go over the wire, while the few non-nullable members lose a 0 or false value. The
 * type is plain fields with no logic, so agreement between related members rests with whoever
 * fills it in.
 */
namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class NonConformance
    {
        #region Incident Info

        /// <summary>
        /// Most references are carried twice, as a nullable ID and a readable Path, Name, Title or
        /// Description string; the two are separate fields, and setting one neither fills nor
        /// checks the other.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? IncidentSourceTypeID;

        [DataMember(EmitDefaultValue = false)]
        public string IncidentSourceTypePath;

        [DataMember(EmitDefaultValue = false)]
        public int? AuditID;

        [DataMember(EmitDefaultValue = false)]
        public int? IncidentTemplateID;

        [DataMember(EmitDefaultValue = false)]
        public string AuditTitle;

        [DataMember(EmitDefaultValue = false)]
        public int? AuditStatus;

        [DataMember(EmitDefaultValue = false)]
        public int? OwnerPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;

        [DataMember(EmitDefaultValue = false)]
        public int? RecordedByPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string RecordedByPersonName;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisingPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisingPersonName;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisingCustomerID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisingCustomerPath;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisingContactID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisingContactName;

        /// <summary>
        /// RaisingName and RaisingPersonOrCustomer are free strings beside the person, customer and
        /// contact pairs above; no field here ties them to whichever of those is set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string RaisingName;

        [DataMember(EmitDefaultValue = false)]
        public string RaisingPersonOrCustomer;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstSupplierID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstSupplierPath;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstRevisionID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstRevisionTitle;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstDepartmentID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstDepartmentPath;

        /// <summary>
        /// RaisedAgainst is a string, not an enum, so this contract fixes no set of allowed values;
        /// it sits beside seven ID pairs for supplier, revision, department, area of standard,
        /// person, process and product or service.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainst;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstName;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstAreaOfStandardID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstAreaOfStandardPath;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstPersonName;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstProcessID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstProcessDescription;

        [DataMember(EmitDefaultValue = false)]
        public int? RaisedAgainstProductServiceID;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstProductServiceDescription;

        [DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// Each date appears twice, as a string (RaisedDate) and as a nullable DateTime
        /// (RaisedDateTime); the same holds for the target and closed dates, and nothing in the
        /// class converts between the two forms.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string RaisedDate;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? RaisedDateTime;

        [DataMember(EmitDefaultValue = false)]
        public string TargetDate;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? TargetDateTime;

        [DataMember(EmitDefaultValue = false)]
        public string ClosedDate;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ClosedDateTime;

        [DataMember(EmitDefaultValue = false)]
        public int? ClosedByPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string ClosedByPersonName;

        [DataMember(EmitDefaultValue = false)]
        public string Details;

        [DataMember(EmitDefaultValue = false)]
        public int? CurrencyID;

        [DataMember(EmitDefaultValue = false)]
        public string CurrencyName;

        [DataMember(EmitDefaultValue = false)]
        public string CurrencySymbol;

        /// <summary>
        /// Five cost slots, each a nullable decimal with a matching string; TotalCost is a separate
        /// stored member and no code here sums Cost1 to Cost5 into it, so any agreement with the
        /// slots is up to the sender.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal? Cost1;

        [DataMember(EmitDefaultValue = false)]
        public string Cost1String;

        [DataMember(EmitDefaultValue = false)]
        public decimal? Cost2;

        [DataMember(EmitDefaultValue = false)]
        public string Cost2String;

        [DataMember(EmitDefaultValue = false)]
        public decimal? Cost3;

        [DataMember(EmitDefaultValue = false)]
        public string Cost3String;

        [DataMember(EmitDefaultValue = false)]
        public decimal? Cost4;

        [DataMember(EmitDefaultValue = false)]
        public string Cost4String;

        [DataMember(EmitDefaultValue = false)]
        public decimal? Cost5;

        [DataMember(EmitDefaultValue = false)]
        public string Cost5String;

        [DataMember(EmitDefaultValue = false)]
        public decimal? TotalCost;

        [DataMember(EmitDefaultValue = false)]
        public string TotalCostString;

        /// <summary>
        /// Time1 to Time5 and TotalTime are nullable ints; as with the costs, TotalTime is stored,
        /// not computed from the five slots.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? Time1;

        [DataMember(EmitDefaultValue = false)]
        public int? Time2;

        [DataMember(EmitDefaultValue = false)]
        public int? Time3;

        [DataMember(EmitDefaultValue = false)]
        public int? Time4;

        [DataMember(EmitDefaultValue = false)]
        public int? Time5;

        [DataMember(EmitDefaultValue = false)]
        public int? TotalTime;

        [DataMember(EmitDefaultValue = false)]
        public DurationUnit? DurationUnit;

        [DataMember(EmitDefaultValue = false)]
        public string DurationUnitName;

        [DataMember(EmitDefaultValue = false)]
        public int? RootCauseID;

        [DataMember(EmitDefaultValue = false)]
        public string RootCausePath;

        [DataMember(EmitDefaultValue = false)]
        public int? ResolutionID;

        [DataMember(EmitDefaultValue = false)]
        public string ResolutionPath;

        /// <summary>
        /// Typed with the generic LorbeLiaDataType rather than a nullable int, unlike the other IDs
        /// here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public LorbeLiaDataType<int> StatusID;

        [DataMember(EmitDefaultValue = false)]
        public string StatusName;

        [DataMember(EmitDefaultValue = false)]
        public int? SeverityID;

        [DataMember(EmitDefaultValue = false)]
        public string SeverityName;

        [DataMember(EmitDefaultValue = false)]
        public int? FaultCategoryID;

        [DataMember(EmitDefaultValue = false)]
        public string FaultCategoryPath;

        [DataMember(EmitDefaultValue = false)]
        public string Keywords;

        /// <summary>
        /// The eight user-defined fields differ in shape: 1 and 2 are ID plus path, 3 and 4 string
        /// plus DateTime, 5 and 6 person ID plus name, 7 and 8 plain strings; their meaning isn't
        /// fixed by this contract.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField1ID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField1Path;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField2ID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField2Path;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField3;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? UserDefinedField3DateTime;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField4;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? UserDefinedField4DateTime;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField5PersonID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField5PersonName;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField6PersonID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField6PersonName;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField7;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField8;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedBy;

        [DataMember(EmitDefaultValue = false)]
        public string RaisedByExternal;

        /// <summary>
        /// LastFindingClosed is a plain bool, so false is never written and a receiver can't tell
        /// false from absent, unlike the bool? members IsOverdue, Closed and CanClose below, which
        /// send false and drop only null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool LastFindingClosed;

        [DataMember(EmitDefaultValue = false)]
        public int? ReactionTime;

        /// <summary>
        /// CreatedByPersonID is a non-nullable int, so 0 is dropped on the wire and reads back as
        /// 0, while the other person IDs are nullable and do send 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int CreatedByPersonID;

        [DataMember(EmitDefaultValue = false)]
        public int? OccurrenceIncidentStageID;

        [DataMember(EmitDefaultValue = false)]
        public int? NonConformanceIncidentStageID;

        [DataMember(EmitDefaultValue = false)]
        public int? OccurrenceIncidentID;

        [DataMember(EmitDefaultValue = false)]
        public string OccurrenceIncidentStageDescription;

        [DataMember(EmitDefaultValue = false)]
        public bool? IsOverdue;

        [DataMember(EmitDefaultValue = false)]
        public bool? Closed;

        [DataMember(EmitDefaultValue = false)]
        public bool? CanClose;

        /// <summary>
        /// No DataMember Name is given, so each field's name is its element name in the message:
        /// renaming nonConformanceStages, even just capitalizing it, changes the contract for
        /// existing clients. Members without an Order are sorted alphabetically by
        /// DataContractSerializer, so moving fields within this file doesn't change their order in
        /// the message.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NonConformanceStage[] nonConformanceStages;

        /// <summary>
        /// Nested arrays are omitted only when null; an empty array is still sent, so choosing null
        /// or empty changes what the receiver sees.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NonConformanceBatch[] BatchesCollection;

        [DataMember(EmitDefaultValue = false)]
        public Note[] Notes;

        [DataMember(EmitDefaultValue = false)]
        public EquipmentItem[] EquipmentItems;

        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;

        [DataMember(EmitDefaultValue = false)]
        public int? AssociatedDocumentID;

        [DataMember(EmitDefaultValue = false)]
        public string AssociatedDocumentDescription;

        [DataMember(EmitDefaultValue = false)]
        public string RevisionDescription;

        [DataMember(EmitDefaultValue = false)]
        public DocumentRevisionStatus DocumentStatus;

        /// <summary>
        /// Being nullable, ID and ParentID are sent whenever they hold a value, including 0, and
        /// are left out only when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ID;

        [DataMember(EmitDefaultValue = false)]
        public int? ParentID;

        [DataMember(EmitDefaultValue = false)]
        public BrokenRule[] BrokenRulesCollection;

        [DataMember(EmitDefaultValue = false)]
        public Attachment[] Attachments;

        #endregion    
    }
}
