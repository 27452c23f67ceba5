/*
 * Describes one recorded occurrence: its report type, dates, flags, linked incident summary, data
 * fields, notes, attachments and broken rules. Every member has EmitDefaultValue = false, so null
 * strings and dates, zero ints and false flags are omitted.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Occurrence
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public string ReportTypeName;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? RecordedDate;
        [DataMember(EmitDefaultValue = false)]
        public string RecordedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string ReportedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ReportedDate;
        [DataMember(EmitDefaultValue = false)]
        public bool IsConfidential;
        [DataMember(EmitDefaultValue = false)]
        public bool IsMOR;
        [DataMember(EmitDefaultValue = false)]
        public bool IsMain;
        [DataMember(EmitDefaultValue = false)]
        public bool IsRejected;
        [DataMember(EmitDefaultValue = false)]
        public string Title;
        [DataMember(EmitDefaultValue = false)]
        public string LocationName;
        [DataMember(EmitDefaultValue = false)]
        public string IncidentNumber;
        [DataMember(EmitDefaultValue = false)]
        public string IncidentTitle;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? IncidentReportSentDate;
        [DataMember(EmitDefaultValue = false)]
        public string IncidentStatusName;
        [DataMember(EmitDefaultValue = false)]
        public DataField[] DataFields;
        [DataMember(EmitDefaultValue = false)]
        public int IncidentId;
        /// <summary>
        /// The empty-array initializers run only when an Occurrence is built with new.
        /// DataContractSerializer calls no constructors or field initializers, so a deserialized
        /// instance whose payload lacks Notes, Attachments or BrokenRules holds null for that
        /// member.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Note[] Notes = new Note[0];
        /// <summary>
        /// A non-null empty array is not a default value, so these three arrays are written as
        /// empty elements even when they hold nothing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Attachment[] Attachments = new Attachment[0];
        [DataMember(EmitDefaultValue = false)]
        public BrokenRule[] BrokenRules = new BrokenRule[0];
    }
}
