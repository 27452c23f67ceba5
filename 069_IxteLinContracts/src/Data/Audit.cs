/*
 * Describes an audit record as a WCF data contract: schedule, baseline, actual, agreement and
 * closure times, people and status identifiers, counters, and nested arrays of auditors, auditees,
 * checklists, scope items, notes, findings, broken rules and attachments. The class holds no
 * logic. Every member carries EmitDefaultValue = false, so a sender chooses which parts to
 * transmit by leaving the others at null. No member sets Order, so DataContractSerializer writes
 * elements sorted by name rather than in declaration order.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// The contract namespace must match what clients expect for these types. Changing it, or
    /// renaming any field, changes the wire names, because each DataMember takes its name from its
    /// field.
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class Audit
    {
        /// <summary>
        /// Almost every member is nullable so that null can mean "not supplied". A nullable member
        /// that holds null is omitted from the message.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ScheduledStart;
        /// <summary>
        /// The schedule can be carried in several separate members, such as ScheduledEnd,
        /// ScheduledEndDateTime and ScheduledEndCalendar. The contract does not link them, so a
        /// sender must fill whichever ones its receiver reads.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ScheduledEnd;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ActualStart;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ActualEnd;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? Closed;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? AgreedOn;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? FindingsCompleteDateTime;
        /// <summary>
        /// The ID and the description travel as separate members. A receiver can get one without
        /// the other, since each is omitted on its own when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? AuditCategoryID;
        [DataMember(EmitDefaultValue = false)]
        public string AuditCategoryDescription;
        [DataMember(EmitDefaultValue = false)]
        public string SeriesInfo;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public string Title;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? BaseLineStateDateTime;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? BaseLineStartDateTime;
        /// <summary>
        /// The wire name follows this field's spelling exactly. Renaming the field would change the
        /// serialized element name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? BaseLindEndDateTime;
        [DataMember(EmitDefaultValue = false)]
        public int? BaselineDuration;
        /// <summary>
        /// Because the type is a nullable enum, its default is null rather than the enum's zero
        /// member. A unit that holds the zero member is therefore still written, and only null is
        /// dropped.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DurationUnit? BaselineDurationUnitID;
        [DataMember(EmitDefaultValue = false)]
        public string BaselineDurationUnitName;
        /// <summary>
        /// Unlike the neighbouring schedule fields, this member is a string rather than a
        /// DateTime?, so its value is serialized as plain text.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ScheduledStartDate;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ScheduledEndDateTime;
        /// <summary>
        /// For bool? only null is omitted, so false is sent explicitly. That differs from
        /// AuditFinding.CanClose and Auditor.IsLeadAuditor, where false is never written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? AllDayEvent;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ScheduledEndCalendar;
        [DataMember(EmitDefaultValue = false)]
        public int? ScheduledDuration;
        [DataMember(EmitDefaultValue = false)]
        public DurationUnit? ScheduledDurationUnitID;
        [DataMember(EmitDefaultValue = false)]
        public string ScheduledDurationUnitName;
        [DataMember(EmitDefaultValue = false)]
        public string ScheduledDisplayDuration;
        [DataMember(EmitDefaultValue = false)]
        public bool? ScheduleConfirmed;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ActualStartDateTime;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ActualEndDateTime;
        [DataMember(EmitDefaultValue = false)]
        public int? ActualDuration;
        [DataMember(EmitDefaultValue = false)]
        public DurationUnit? ActualDurationUnitID;
        [DataMember(EmitDefaultValue = false)]
        public string ActualDurationUnitName;
        [DataMember(EmitDefaultValue = false)]
        public string ActualDisplayDuration;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? AgreedOnDateTime;
        [DataMember(EmitDefaultValue = false)]
        public bool? HasBeenAgreed;
        [DataMember(EmitDefaultValue = false)]
        public int? AgreedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string AgreedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? TargetDateTime;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ClosedDateTime;
        [DataMember(EmitDefaultValue = false)]
        public int? ClosedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string ClosedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField1ID;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField1Description;
        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField2ID;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField2Description;
        [DataMember(EmitDefaultValue = false)]
        public int? StatusID;
        [DataMember(EmitDefaultValue = false)]
        public string StatusName;
        /// <summary>
        /// Like the other status members, this is independent of StatusID and StatusName. Each of
        /// the three is written or dropped separately.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? StatusIndicator;
        [DataMember(EmitDefaultValue = false)]
        public string Overview;
        [DataMember(EmitDefaultValue = false)]
        public int? CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public Auditor[] AuditorsCollection;
        [DataMember(EmitDefaultValue = false)]
        public Auditee[] AuditeesCollection;
        [DataMember(EmitDefaultValue = false)]
        public AuditChecklist[] AuditChecklistsCollection;
        [DataMember(EmitDefaultValue = false)]
        public AuditScopeItem[] AuditScopeItemsCollection;
        [DataMember(EmitDefaultValue = false)]
        public Note[] AuditNotesCollection;
        [DataMember(EmitDefaultValue = false)]
        public AuditFinding[] AuditFindingsCollection;
        /// <summary>
        /// The lower-case first letter becomes part of the serialized member name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NonConformanceFinding[] auditNonConformanceFindingsCollection;
        /// <summary>
        /// These lead-auditor members sit beside the IsLeadAuditor flags inside AuditorsCollection.
        /// Nothing here forces the name, the person ID and those flags to agree.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string LeadAuditor;
        [DataMember(EmitDefaultValue = false)]
        public int? LeadAuditorPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string MainScopeItem;
        [DataMember(EmitDefaultValue = false)]
        public int? MainScopeID;
        [DataMember(EmitDefaultValue = false)]
        public AuditScopeItemType? MainScopeType;
        /// <summary>
        /// Counts are sent independently of the arrays they describe. For example, ScopeItemCount =
        /// 2 with AuditScopeItemsCollection left null writes the count but no scope-item elements.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ScopeItemCount;
        [DataMember(EmitDefaultValue = false)]
        public bool? CanClose;
        [DataMember(EmitDefaultValue = false)]
        public bool? CanAccept;
        [DataMember(EmitDefaultValue = false)]
        public int? NumberOfIncidents;
        [DataMember(EmitDefaultValue = false)]
        public int? NumberOfOutstandingIncidents;
        [DataMember(EmitDefaultValue = false)]
        public int? NumberOfObservations;
        [DataMember(EmitDefaultValue = false)]
        public int? NumberOfInitiatives;
        [DataMember(EmitDefaultValue = false)]
        public int? TotalFindingsCount;
        /// <summary>
        /// AuditorsCount and AuditeesCount are not derived from AuditorsCollection.Length or
        /// AuditeesCollection.Length. A sender that fills both must keep them equal itself.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? AuditorsCount;
        [DataMember(EmitDefaultValue = false)]
        public int? AuditeesCount;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        /// <summary>
        /// This identifier is a string, while MainScopeID and the other ID members are int?. It is
        /// omitted only when null, so an empty string is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ScopeDepartmentID;
        /// <summary>
        /// Being int?, an ID of 0 is written and only null is dropped. By contrast, the int IDs of
        /// Auditee, Auditor and AuditChecklist vanish from the message when they are 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ID;
        /// <summary>
        /// Null is omitted from the message. An empty array is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public BrokenRule[] BrokenRulesCollection;
        /// <summary>
        /// The array is dropped when null. Each Attachment inside it always writes its ID and Name,
        /// even when they hold 0 or null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Attachment[] Attachments;
    }
}
