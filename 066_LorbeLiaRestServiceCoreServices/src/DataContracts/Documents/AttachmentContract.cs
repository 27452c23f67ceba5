/*
 * Data contract, serialized as Attachment, that describes one file attached to a document: its
 * identifier, display name, size, extension and full path, plus two flags marking it as embedded
 * or as an index.
 */
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract(Name="Attachment")]
    public class AttachmentContract
    {
        [DataMember]
        public int AttachmentID { get; set; }

        [DataMember]
        public string DisplayFileName { get; set; }

        [DataMember]
        public long FileSize { get; set; }

        [DataMember]
        public string Extension { get; set; }

        [DataMember]
        public string FullPath { get; set; }

        [DataMember]
        public bool IsEmbedded { get; set; }

        [DataMember]
        public bool IsIndex { get; set; }
    }
}
