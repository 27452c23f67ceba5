/*
 * Data contract of optional incident search filters; every member uses EmitDefaultValue = false,
 * so each null filter is left out of the message entirely.
 */
namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class IncidentQuery
    {
        [DataMember(EmitDefaultValue = false)]
        public string Number;

        [DataMember(EmitDefaultValue = false)]
        public string ReportTypeName;

        [DataMember(EmitDefaultValue = false)]
        public string StatusName;

        /// <summary>
        /// StatusIDs is dropped only when null; an empty array is still sent, so null and empty
        /// reach the receiver differently.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int[] StatusIDs;

        [DataMember(EmitDefaultValue = false)]
        public string PriorityName;

        [DataMember(EmitDefaultValue = false)]
        public string OwnerName;

        /// <summary>
        /// Dates come in OnOrBefore and OnOrAfter pairs for event, created, closed and modified
        /// dates; each end is its own nullable, so one end can be sent without the other.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? EventDateOnOrBefore;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? EventDateOnOrAfter;

        /// <summary>
        /// IsMandatory is a bool?, so false is still sent and only null omits the filter.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? IsMandatory;

        [DataMember(EmitDefaultValue = false)]
        public string Keywords;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? DateCreatedOnOrBefore;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? DateCreatedOnOrAfter;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ClosedDateOnOrBefore;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ClosedDateOnOrAfter;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ModifiedDateOnOrBefore;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ModifiedDateOnOrAfter;

        [DataMember(EmitDefaultValue = false)]
        public int? ClassificationItemID;

        [DataMember(EmitDefaultValue = false)]
        public int? ClassificationItemType;
    }
}
