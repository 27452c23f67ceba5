/*
 * Describes one file of an attachment in the v1.2 contract, with its paths, size and modification
 * time.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class AttachmentItem
    {
        [DataMember(EmitDefaultValue = false)]
        public string DisplayFileName;
        [DataMember(EmitDefaultValue = false)]
        public string AbsolutePath;
        [DataMember(EmitDefaultValue = false)]
        public string RelativePath;
        [DataMember(EmitDefaultValue = false)]
        public long FileSize;
        /// <summary>
        /// An unset DateTime equals DateTime.MinValue and is omitted; IsIndex at false and FileSize
        /// at 0 are dropped the same way.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime ModifiedDate;
        [DataMember(EmitDefaultValue = false)]
        public bool IsIndex;
        /// <summary>
        /// AttachmentType is written even at its default value.
        /// </summary>
        [DataMember]
        public AttachmentItemType AttachmentType;
    }
}
