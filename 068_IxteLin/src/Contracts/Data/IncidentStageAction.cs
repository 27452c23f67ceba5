/*
 * Carries one action of an incident stage: its numbers, description, owner and whether and when it
 * was closed. Every member is omitted from the message while it holds its default value.
 */
using System;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents an action taken during an incident stage.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class IncidentStageAction
    {
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string ShortNumber;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// A non-nullable DateTime, so an unset value is DateTime.MinValue, which is left out when
        /// serialized.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public DateTime ClosedDateTime;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// False is the default, so an open action sends no IsClosed element, and a reader that
        /// finds none gets false.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool IsClosed;

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;
    }
}
