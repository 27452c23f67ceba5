/*
 * Signals layout XML whose root element fails the header check. LayoutXmlReader.ValidateXml throws
 * it without a message.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Core.Utils.FormLayout
{
    [Serializable]
    public class InvalidOccurrenceReportFormLayoutException : Exception
    {
        public InvalidOccurrenceReportFormLayoutException()
        {
        }

        public InvalidOccurrenceReportFormLayoutException(string message)
            : base(message)
        {
        }

        public InvalidOccurrenceReportFormLayoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// This serialization constructor, paired with [Serializable], lets the exception be
        /// rebuilt when it is deserialized.
        /// </summary>
        protected InvalidOccurrenceReportFormLayoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
