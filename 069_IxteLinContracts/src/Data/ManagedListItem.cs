/*
 * Data contract for one list entry; the KnownType attributes let the serializer accept the two
 * derived item types wherever a ManagedListItem is declared, such as ManagedList.Items.
 */
namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    [KnownType(typeof(ReportTypeManagedListItem))]
    [KnownType(typeof(CustomReferenceListItem))]
    public class ManagedListItem
    {
        [DataMember]
        public int ID;

        /// <summary>
        /// A ParentID of 0 is left out of the message, so a 0 and a missing ParentID deserialize
        /// identically.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;

        [DataMember]
        public string Name;

        [DataMember(EmitDefaultValue = false)]
        public string FullPath;

        [DataMember(EmitDefaultValue = false)]
        public bool IsArchived;

        [DataMember]
        public string Version;     
    }
}
