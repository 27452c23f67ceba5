/*
 * Data contract, serialized as DocumentStandard, that pairs a standard's name with its
 * description.
 */
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract(Name="DocumentStandard")]
    public class DocumentStandardContract
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
