/*
 * Data contract for a managed list with its type, hierarchy flag and update time; only Items and
 * ReferenceListName are omitted when null.
 */
namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class ManagedList
    {
        [DataMember]
        public ManagedListType ListType;

        [DataMember]
        public bool IsHierarchy;

        [DataMember(EmitDefaultValue = false)]
        public ManagedListItem[] Items;

        [DataMember(EmitDefaultValue = false)]
        public string ReferenceListName;

        /// <summary>
        /// Always sent, as DateTime.MinValue if never set.
        /// </summary>
        [DataMember]
        public DateTime LastUpdated;
    }
}
