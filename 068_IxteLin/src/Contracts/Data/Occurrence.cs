using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents a MOR, CR, or event.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class Occurrence
    {
        /// <summary>
        /// Confidentiality status.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsConfidential;

        /// <summary>
        /// Id of the occurrence.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID;

        /// <summary>
        /// If the occurrence is a MOR.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsMOR;

        /// <summary>
        /// If the occurrence is the main record.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsMain;

        /// <summary>
        /// If the occurrence is rejected.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsRejected;

        /// <summary>
        /// The occurrence number.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// Title of the occurrence.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Title;

        /// <summary>
        /// Incident number of the occurrence. If this is not set, a new incident record
        /// will be created when the occurrence is saved.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string IncidentNumber;

        /// <summary>
        /// Title of the incident.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string IncidentTitle;

        /// <summary>
        /// Name of the report type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ReportTypeName;

        /// <summary>
        /// Person who recorded the occurrence.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string RecordedByPersonName;

        /// <summary>
        /// Person who reported the occurrence.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ReportedByPersonName;

        /// <summary>
        /// Date the occurrence was recorded.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<System.DateTime> RecordedDate;

        /// <summary>
        /// Date the occurrence was reported.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<System.DateTime> ReportedDate;

        /// <summary>
        /// Date incident report was sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<System.DateTime> IncidentReportSentDate;

        /// <summary>
        /// Status of the incident record.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string IncidentStatusName;

        /// <summary>
        /// Occurrence attachments.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Attachment[] Attachments = new Attachment[0];

        /// <summary>
        /// Occurrence data fields.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DataField[] DataFields;

        /// <summary>
        /// Occurrence notes.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Note[] Notes = new Note[0];

        /// <summary>
        /// Business rules that had been broken when the service returns a MOR.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public BrokenRule[] BrokenRules = new BrokenRule[0];
    }
}
