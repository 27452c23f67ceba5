/*
 * Describes one non-conformance finding as a flat data contract made only of public fields. Every
 * member except AuditFindingType has EmitDefaultValue = false, so null strings, zero integers and
 * false booleans are left out of the serialized form. DataContractSerializer leaves a member that
 * is missing from incoming data at its type default, so a receiver cannot tell an omitted member
 * from one sent as null, 0 or false. Dates, costs and related people and entities are carried as
 * strings or names, not as typed values or nested objects. No Order is set, so members are written
 * in alphabetical order of name, not in declaration order.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class NonConformanceFinding
    {
        /// <summary>
        /// This is the only member written even at its default value, so a receiver always finds it
        /// in the payload.
        /// </summary>
        [DataMember]
        public AuditFindingType AuditFindingType;
        [DataMember(EmitDefaultValue = false)]
        public string Type;
        /// <summary>
        /// An OccurrenceIncidentID of 0 is omitted when writing and reads back as 0 when absent, so
        /// the value round-trips but the element does not appear.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int OccurrenceIncidentID;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public string Details;
        [DataMember(EmitDefaultValue = false)]
        public string Status;
        /// <summary>
        /// Only true is written; a payload without CanClose is read as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool CanClose;
        [DataMember(EmitDefaultValue = false)]
        public int StatusID;
        /// <summary>
        /// As with CanClose, a sender that leaves DeleteIncident false produces no element for it.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool DeleteIncident;
        [DataMember(EmitDefaultValue = false)]
        public int OwnerPersonID;
        /// <summary>
        /// Target, raised and closed dates are strings, so their format is whatever the producer
        /// writes; nothing in this type parses or checks them.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string TargetDate;
        [DataMember(EmitDefaultValue = false)]
        public string NonConformanceSourceTypePath;
        [DataMember(EmitDefaultValue = false)]
        public string AuditTitle;
        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string RecordedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string RaisingName;
        [DataMember(EmitDefaultValue = false)]
        public string RaisingPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string RaisingCustomerPath;
        [DataMember(EmitDefaultValue = false)]
        public string RaisingContactName;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainst;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstName;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstDepartmentPath;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstSupplierPath;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstAreaOfStandardPath;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstProcessDescription;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstRevisionTitle;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedDate;
        [DataMember(EmitDefaultValue = false)]
        public string ClosedDate;
        [DataMember(EmitDefaultValue = false)]
        public string ClosedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string RootCausePath;
        [DataMember(EmitDefaultValue = false)]
        public string ResolutionPath;
        [DataMember(EmitDefaultValue = false)]
        public string StatusName;
        [DataMember(EmitDefaultValue = false)]
        public string SeverityName;
        [DataMember(EmitDefaultValue = false)]
        public string FaultCategoryPath;
        [DataMember(EmitDefaultValue = false)]
        public string RaisedAgainstProductServiceDescription;
        [DataMember(EmitDefaultValue = false)]
        public string CurrencyName;
        [DataMember(EmitDefaultValue = false)]
        public string CurrencySymbol;
        /// <summary>
        /// Cost values are strings sent beside CurrencyName and CurrencySymbol; TotalCostString is
        /// a separate member and is not computed here from Cost1String to Cost5String.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Cost1String;
        [DataMember(EmitDefaultValue = false)]
        public string Cost2String;
        [DataMember(EmitDefaultValue = false)]
        public string Cost3String;
        [DataMember(EmitDefaultValue = false)]
        public string Cost4String;
        [DataMember(EmitDefaultValue = false)]
        public string Cost5String;
        [DataMember(EmitDefaultValue = false)]
        public string TotalCostString;
        [DataMember(EmitDefaultValue = false)]
        public string DurationUnitName;
        /// <summary>
        /// Time1 to Time5 and TotalTime are plain ints, so a value of 0 is omitted; TotalTime is
        /// stored as given and is not summed from the others in this type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Time1;
        [DataMember(EmitDefaultValue = false)]
        public int Time2;
        [DataMember(EmitDefaultValue = false)]
        public int Time3;
        [DataMember(EmitDefaultValue = false)]
        public int Time4;
        [DataMember(EmitDefaultValue = false)]
        public int Time5;
        [DataMember(EmitDefaultValue = false)]
        public int TotalTime;
        [DataMember(EmitDefaultValue = false)]
        public string Keywords;
        /// <summary>
        /// The user-defined fields mix path, plain and person-name strings; each is independent,
        /// and any that are null are dropped from the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField1Path;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField2Path;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField3;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField4;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField5PersonName;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField6PersonName;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField7;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField8;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        /// <summary>
        /// Like every int here, an ID of 0 is omitted, so a finding with no ID set serializes
        /// without an ID element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID;
    }
}
