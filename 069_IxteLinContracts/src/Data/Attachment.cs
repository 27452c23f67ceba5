/*
 * Groups an attachment's file items under one record in the v1.2 contract.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class Attachment
    {
        /// <summary>
        /// ID and Name are always written, even at 0 or null, unlike the optional members below.
        /// </summary>
        [DataMember]
        public int ID;
        [DataMember]
        public string Name;
        [DataMember(EmitDefaultValue = false)]
        public AttachmentStorageType StorageType;
        [DataMember(EmitDefaultValue = false)]
        public AttachmentItem[] Items;
    }
}
