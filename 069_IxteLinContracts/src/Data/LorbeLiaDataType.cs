/*
 * Generic two-member contract; Value and IsSet are both always serialized, even at their defaults.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class LorbeLiaDataType<T>
    {
        [DataMember]
        public T Value;
        [DataMember]
        public bool IsSet;
    }
}
