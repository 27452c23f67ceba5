/*
 * Name and value pair of strings; both are always emitted, a null written as nil.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Namespace="http://www.services.example/IxteLin/v1.2/")]
    public class ReferenceListItemCustomField
    {
        [DataMember]
        public string Name;

        [DataMember]
        public string Value;
    }
}
