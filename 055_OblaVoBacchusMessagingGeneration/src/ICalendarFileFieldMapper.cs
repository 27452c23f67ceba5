using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.Messaging.Generation {
    /// <summary>
    /// The iCalendar field mappings of a message setting (MessageSettingContainer.ICalendarFieldMappings,
    /// stored as this class's XML): the names of the record's properties that fill each calendar field.
    /// </summary>
    [Serializable]
    public class ICalendarFileFieldMapper {
        public ICalendarFileFieldMapper() {
            DescriptionFields = new List<string>();
            SummaryFields = new List<string>();
        }

        public string ProdID { get; set; }
        public bool IsCancellation { get; set; }
        public int SequenceNumber { get; set; }

        /// <summary>
        /// A record whose ExclusionField property equals ExclusionValue gets no calendar entry.
        /// </summary>
        public string ExclusionField { get; set; }
        public object ExclusionValue { get; set; }

        /// <summary>
        /// A property holding an iCalendar recurrence rule; when set, it replaces the start and end dates.
        /// </summary>
        public string RecurrenceInfo { get; set; }
        public string StartDateField { get; set; }
        public string EndDateField { get; set; }

        /// <summary>
        /// Without an end date field, the end is the start plus this amount of DurationUnit.
        /// </summary>
        public string StartDateDeltaField { get; set; }
        public string StartDateDeltaDurationField { get; set; }

        public string LocationField { get; set; }
        public List<string> DescriptionFields { get; set; }
        public string DescriptionFieldFormat { get; set; }
        public List<string> SummaryFields { get; set; }
        public string SummaryFieldFormat { get; set; }
    }
}
