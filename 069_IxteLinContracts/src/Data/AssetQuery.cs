using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Asset search criteria; a null member leaves that criterion out. Names are managed list
    /// item names.
    /// </summary>
    [DataContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
    public class AssetQuery
    {
        [DataMember(EmitDefaultValue = false)]
        public string AssetType;
        [DataMember(EmitDefaultValue = false)]
        public string Location;
        /// <summary>
        /// Nullable, so null (left out) means no filter on availability, while false is still
        /// written and filters for unavailable assets.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? IsAvailable;
        [DataMember(EmitDefaultValue = false)]
        public string UnavailableReason;
        [DataMember(EmitDefaultValue = false)]
        public bool? IsArchived;
        [DataMember(EmitDefaultValue = false)]
        public string ActivityType;
        /// <summary>
        /// Either bound may be null, which leaves that end of the range open.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DueDateOnOrAfter;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DueDateOnOrBefore;
        [DataMember(EmitDefaultValue = false)]
        public string ActivityTypeOwner;
        [DataMember(EmitDefaultValue = false)]
        public string Keywords;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
    }
}
