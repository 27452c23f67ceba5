/*
 * Builds the text of an iCalendar attachment from any business object by reading its properties
 * through reflection, with property names and formats taken from an XML field mapping.
 * GenerateICalendarAttachment deserializes the mapping and checks the exclusion rule.
 * GenerateICalText then writes the calendar and event entries in a fixed order from
 * ICalendarStrings templates. Dates come from GetDates, which picks a recurrence rule, a timed
 * start and end, or an all-day range; summary, description and location come from GetFormattedText
 * and GetNonRequiredString. Every property read goes through GetData, so a missing property gives
 * null rather than an exception, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml.Serialization;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.Messaging.Resources;
using System.Text.RegularExpressions;
using DurationTypes = OblaVo.Bacchus.BusinessObjects.Common.DurationUnit;

namespace OblaVo.Bacchus.Messaging.Generation {
    /// <summary>
    /// Generator to produce iCalendar attachment files.
    /// </summary>
    public class ICalendarAttachmentGenerator {
        /// <summary>
        /// T and Z are kept as literal text. GetStandardDates converts to UTC before using this
        /// format, so a local 14:30 at UTC+2 is written with the time part 123000 and a trailing Z.
        /// </summary>
        private const string DateTimeFormat = "yyyyMMddTHHmmssZ";
        /// <summary>
        /// Date-only form used for all-day events, with no time or zone part.
        /// </summary>
        private const string AllDayEventDateFormat = "yyyyMMdd";

        /// <summary>
        /// Generates an iCalendar message attachment.
        /// </summary>
        /// <param name="fieldsXml">The xml containing the field mappings.</param>
        /// <param name="data">The data to map.</param>
        /// <param name="includeGoTo">Specifies whether to include a lorbelia goto.</param>
        /// <param name="organiser">Specifies the organiser of the event.</param>
        /// <param name="webGoToLink">Old web goto link to include.</param>
        /// <param name="newWebGoToLink">Web goto link to include.</param>
        /// <returns>A string containing the contents of an iCalendar attachment.</returns>
        public static ICalendarAttachment GenerateICalendarAttachment(string fieldsXml, object data, GotoInclude includeGoTo, string organiser, string webGoToLink, string newWebGoToLink, string gotoFileData) {
            // The XML is deserialized on every call; malformed or null XML makes the
            // deserialization throw, and that exception is not caught here.
            ICalendarFileFieldMapper fieldMappings = GetiCalendarFieldMappings(fieldsXml);
            if (fieldMappings != null) {
                // A null mapping and an excluded record both yield null rather than an attachment,
                // so callers must handle a missing attachment.
                if (IsDataExcludedFromICalendar(fieldMappings, data) == false) {
                    StringBuilder iCalText = GenerateICalText(fieldMappings, data, organiser, includeGoTo, webGoToLink, newWebGoToLink, gotoFileData);
                    return new ICalendarAttachment(iCalText.ToString());
                }
            }
            return null;
        }

        #region Private Methods

        private static ICalendarFileFieldMapper GetiCalendarFieldMappings(string iCalendarFieldsXml) {
            ICalendarFileFieldMapper mapper = null;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ICalendarFileFieldMapper));
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(iCalendarFieldsXml);
            using (var ms = new MemoryStream(byteArray)) {
                mapper = (ICalendarFileFieldMapper) xmlSerializer.Deserialize(ms);
            }
            return mapper;
        }

        private static bool IsDataExcludedFromICalendar(ICalendarFileFieldMapper fieldMappings, object data) {
            // Exclusion needs all three: a named field, a non-null configured value, and that
            // value's Equals accepting the property's current value. If the configured value is a
            // string, it matches only a string property value, and a missing property gives null.
            return ((string.IsNullOrEmpty(fieldMappings.ExclusionField) == false) && 
                    (fieldMappings.ExclusionValue != null) && 
                    (fieldMappings.ExclusionValue.Equals(GetData(fieldMappings.ExclusionField, data))));
        }

        private static StringBuilder GenerateICalText(
            ICalendarFileFieldMapper fieldMappings, 
            object data, 
            string organiser,
            GotoInclude includeGoTo,
            string webGoToLink,
            string newWebGoToLink,
            string goToFileData) {

            StringBuilder iCalText = new StringBuilder();

            iCalText.AppendLine(ICalendarStrings.SBeginCalendarEntry);
            iCalText.AppendFormat(ICalendarStrings.SProdIDEntry, fieldMappings.ProdID);
            iCalText.AppendLine();

            iCalText.AppendLine(ICalendarStrings.SVersionEntry);
            // IsCancellation only switches the method entry between the cancel and request forms;
            // the rest of the event is written the same way.
            iCalText.AppendFormat(ICalendarStrings.SMethodEntry, (fieldMappings.IsCancellation ? ICalendarStrings.SMethodCancel : ICalendarStrings.SMethodRequest));
            iCalText.AppendLine();
            
            iCalText.AppendLine(ICalendarStrings.SBeginEventEntry);
            // The attachment entry is written whenever the data is non-null, including an empty
            // string; its display name comes from the messaging resource strings.
            if (goToFileData != null) {
                iCalText.AppendLine(string.Format(ICalendarStrings.SFileAttachmentEntry, MessagingStrings.GetResourceString("SLocateRecordAttachmentName"), goToFileData));
            }
            // A null or empty organiser is written as an empty value rather than skipping the
            // entry.
            iCalText.AppendFormat(ICalendarStrings.SOrganiserEntry, (!string.IsNullOrEmpty(organiser) ? organiser : ""));
            iCalText.AppendLine();
            iCalText.AppendFormat(ICalendarStrings.SDateStampEntry, DateTime.Now.ToString(DateTimeFormat));
            iCalText.AppendLine();
            // GetDates returns either the recurrence rule or a start and end pair already joined
            // by a newline, so AppendLine only closes the block.
            iCalText.AppendLine(GetDates(fieldMappings, data));
            // Two description entries are written, one from each description builder. Each gets
            // its link only when includeGoTo carries the NewOnly flag; otherwise the null link
            // makes the builder return the plain description.
            iCalText.AppendFormat(ICalendarStrings.SDescriptionEntry, GetWebDescription(fieldMappings, data, ((includeGoTo & GotoInclude.NewOnly) == GotoInclude.NewOnly) ? webGoToLink : null));
            iCalText.AppendLine();
            iCalText.AppendFormat(ICalendarStrings.SDescriptionEntry, GetNewWebDescription(fieldMappings, data, ((includeGoTo & GotoInclude.NewOnly) == GotoInclude.NewOnly) ? newWebGoToLink : null));
            iCalText.AppendLine();
            // With no location field configured the location is empty; with one configured but no
            // value, GetNonRequiredString gives the not-specified text.
            iCalText.AppendFormat(ICalendarStrings.SLocationEntry, (!string.IsNullOrEmpty(fieldMappings.LocationField) ? GetNonRequiredString(fieldMappings.LocationField, data) : ""));
            iCalText.AppendLine();
            iCalText.AppendFormat(ICalendarStrings.SSummaryEntry, GetFormattedText(fieldMappings.SummaryFields, fieldMappings.SummaryFieldFormat, data));
            iCalText.AppendLine();
            // The sequence value comes from the mapping, not the data, so the caller's XML decides
            // it.
            iCalText.AppendFormat(ICalendarStrings.SSequenceNoEntry, fieldMappings.SequenceNumber);
            iCalText.AppendLine();
            // The UID is built from the record's type and ID, so repeat sends for the same record
            // share one UID even when it was loaded again.
            iCalText.AppendFormat(ICalendarStrings.SUIDEntry, GetUID(data));
            iCalText.AppendLine();
            iCalText.AppendLine(ICalendarStrings.SEndEventEntry);

            iCalText.AppendLine(ICalendarStrings.SEndCalendarEntry);
            return iCalText;
        }

        private static string GetDates(ICalendarFileFieldMapper fieldMappings, object data) {
            // Use Rule if present instead of Start and End Date
            object ruleField = GetData(fieldMappings.RecurrenceInfo, data);
            // A null property, or one whose text is empty, falls through to the start and end
            // fields. For example, FREQ=WEEKLY;COUNT=5; is returned with COUNT=4;, while a COUNT
            // at the very end with no trailing semicolon is not matched and stays unchanged.
            if (!string.IsNullOrEmpty(ruleField != null ? ruleField.ToString() : null)) {

                // We don't want the recurring event to include the supplied event, so subtract
                // one on count rule.
                return Regex.Replace(ruleField.ToString(), @"COUNT=\d+;",
                    m => string.Format("COUNT={0};", int.Parse(Regex.Match(m.Value, @"\d+").Value) - 1));
            }
            // A failed parse leaves startDate at DateTime.MinValue, whose time is midnight, so the
            // event takes the all-day form.
            object startDtField = GetData(fieldMappings.StartDateField, data);
            DateTime startDate;
            bool isStart = DateTime.TryParse(startDtField.ToString(), out startDate);
            DateTime endDate = startDate;

            // An end field is used whenever one is named, and a bad parse there sets endDate to
            // DateTime.MinValue. Without an end field, a start at exactly midnight keeps endDate
            // equal to the start and gives a one-day all-day event; only a start with a time of
            // day is extended by a duration.
            if (fieldMappings.EndDateField != null) {
                object endDtField = GetData(fieldMappings.EndDateField, data);
                bool isEnd = DateTime.TryParse(endDtField.ToString(), out endDate);
            }
            else if(startDate.TimeOfDay.Ticks > 0) {
                endDate = GetEndDateFromDuration(startDate, fieldMappings, data);
            }

            // A midnight time on either side means all-day. For example, a 09:00 start with a
            // 2-hour duration ends at 11:00 and takes the timed form, while a fallback end at
            // midnight makes the whole event all-day.
            if ((startDate.TimeOfDay.Ticks == 0) || (endDate.TimeOfDay.Ticks == 0)) {
                return GetAllDayEventDates(startDate, endDate);
            }
            else {
                return GetStandardDates(startDate, endDate);
            }
        }

        private static DateTime GetEndDateFromDuration(DateTime startDate, ICalendarFileFieldMapper fieldMappings, object data) {
            // Amount and unit are both read as text and parsed. A missing property gives an empty
            // string, which fails to parse and leaves zero.
            object startDateDeltaField = GetData(fieldMappings.StartDateDeltaField, data);
            int startDateDelta;
            bool isDeltaSuccess = Int32.TryParse(Convert.ToString(startDateDeltaField), out startDateDelta);

            object startDateDeltaDurationField = GetData(fieldMappings.StartDateDeltaDurationField, data);
            int startDateDeltaDuration;
            bool isTypeSuccess = Int32.TryParse(Convert.ToString(startDateDeltaDurationField), out startDateDeltaDuration);

            // Only a positive amount with a unit matching Hours, Days, Months or Years extends the
            // start; for example, 3 with the Days value adds three days and keeps the start time.
            // Anything else falls back to the start's date at midnight, which GetDates then writes
            // as an all-day event.
            if ((startDateDelta > 0) && (startDateDeltaDuration > 0)) {
                switch (startDateDeltaDuration) {
                    case (int)DurationTypes.Hours:
                        return startDate.AddHours(startDateDelta);
                    case (int)DurationTypes.Days:
                        return startDate.AddDays(startDateDelta);
                    case (int)DurationTypes.Months:
                        return startDate.AddMonths(startDateDelta);
                    case (int)DurationTypes.Years:
                        return startDate.AddYears(startDateDelta);
                    default:
                        break;
                }
            }

            // If above falls.
            return startDate.Date;
        }

        private static string GetStandardDates(DateTime startDate, DateTime endDate) {
            // Both ends are converted from local time to UTC to match the Z suffix, then joined by
            // Environment.NewLine.
            return string.Format("{0}{1}{2}", 
                string.Format(ICalendarStrings.SStartDateEntry, startDate.ToUniversalTime().ToString(DateTimeFormat)),
                System.Environment.NewLine,
                string.Format(ICalendarStrings.SEndDateEntry, endDate.ToUniversalTime().ToString(DateTimeFormat)));
        }

        private static string GetAllDayEventDates(DateTime startDate, DateTime endDate) {
            // All-day dates are written without UTC conversion. One day is added to the end
            // because the iCalendar end date of an all-day event is exclusive, so a start and end
            // on the same date give an end one day later.
            return string.Format("{0}{1}{2}", 
                string.Format(ICalendarStrings.SStartDateAllDayEventEntry, startDate.ToString(AllDayEventDateFormat)),
                System.Environment.NewLine,
                string.Format(ICalendarStrings.SEndDateAllDayEventEntry, endDate.AddDays(1).ToString(AllDayEventDateFormat)));
        }

        //Web Only
        private static string GetWebDescription(ICalendarFileFieldMapper fieldMappings, object data, string webGoToLink) {
            string description = GetDescription(fieldMappings, data);
            // Add 2 line breakes and a web goto as the last line if one has been applied.
            if (!string.IsNullOrEmpty(webGoToLink)) {
                // The \\n in source becomes a backslash and n in the output, the escaped line
                // break of iCalendar text, so the link sits on its own line followed by a blank
                // line. Without a link, the description instead ends with a real newline
                // character.
                return string.Format("{0}\\n{1} {2}\\n\\n", description, ICalendarStrings.SQPulseWebGoto, webGoToLink);
            }
            else {
                return string.Format("{0}\n", description);
            }
        }

        private static string GetNewWebDescription(ICalendarFileFieldMapper fieldMappings, object data, string newWebGoToLink) {
            string description = GetDescription(fieldMappings, data);
            // Add 2 line breakes and a web goto as the last line if one has been applied.
            if (!string.IsNullOrEmpty(newWebGoToLink)) {
                // Same layout as GetWebDescription, but with the new-link label and link.
                return string.Format("{0}\\n{1} {2}\\n\\n", description, ICalendarStrings.SQPulseNewWebGoto, newWebGoToLink);
            }
            else {
                return string.Format("{0}\n", description);
            }
        }        

        private static string GetDescription(ICalendarFileFieldMapper fieldMappings, object data) {
            return GetFormattedText(fieldMappings.DescriptionFields, fieldMappings.DescriptionFieldFormat, data);
        }

        private static string GetFormattedText(System.Collections.Generic.List<string> fields, string formatField, object data) {
            // Each field name becomes one positional argument, so placeholders {0}, {1}… follow
            // the order of the fields, and a placeholder beyond the field count makes
            // string.Format throw. With no format, only {0}, the first field, is used. For
            // example, fields Title and Area with format "{0} ({1})" and an empty Area give the
            // title followed by the not-specified text in brackets.
            object[] parms = new object[fields.Count];
            for (int i = 0; i < fields.Count; i++) {
                parms[i] = GetNonRequiredString(fields[i], data);
            }
            return string.Format(!string.IsNullOrEmpty(formatField) ? formatField : "{0}", parms);
        }

        private static string GetUID(object data) {
            // The ID property is unboxed straight to int, so it must exist and hold an int; a null
            // or any other type throws here.
            int id = (int)GetData("ID", data);
            string className = data.GetType().Name;
            // Built from the type and ID only, so every load of the record gives the same UID. The
            // ID fills the middle part too, keeping the Type-ID-ID form of events already sent.
            return string.Format("{0}-{1}-{1}", className, id);
        }

        private static string GetNonRequiredString(string field, object data) {
            object dataValue = GetData(field, data);
            // A null value, or one whose text is empty, is replaced by the not-specified text, so
            // templates never get an empty slot.
            if ((dataValue != null) && !string.IsNullOrEmpty(dataValue.ToString())) {
                return dataValue.ToString();
            }
            return ICalendarStrings.SItemNotSpecified;
        }

        private static object GetData(string field, object data) {
            PropertyInfo propertyInfo = null;
            try {
                // The lookup covers public, non-public and static properties. An ambiguous name, a
                // null field or null data throws inside the try and, like a missing property, ends
                // as null.
                propertyInfo = data.GetType().GetProperty(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            }
            catch (Exception) { }

            // The instance is passed even for static properties, which GetValue ignores for them.
            if (propertyInfo != null)
                return propertyInfo.GetValue(data, null);
            else
                return null;
        }

        #endregion
    }
}
