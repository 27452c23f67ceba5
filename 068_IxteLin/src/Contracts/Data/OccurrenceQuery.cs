namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a query filter to be used to retrieve a list of occurrences.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class OccurrenceQuery
    {
        /// <summary>
        /// Occurrence number.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// Keywords for search within title and details.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Keywords;

        /// <summary>
        /// Name of the person who recorded the occurrence.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string RecordedByPersonName;

        /// <summary>
        /// Name of the report type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ReportTypeName;

        /// <summary>
        /// Set to true if record is mandatory, otherwise false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<bool> IsMandatory;

        /// <summary>
        /// Specifies the criteria to filter occurrences by status.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<OccurrenceStatusQueryCriteria> Status;

        /// <summary>
        /// Date on or before which the record was reported.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<System.DateTime> ReportedOnOrBefore;

        /// <summary>
        /// Date on or after which the record was reported.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<System.DateTime> ReportedOnOrAfter;

        /// <summary>
        /// Represents dynamic field conditions.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DynamicFieldCondition[] DynamicFieldConditions;
    }
}
