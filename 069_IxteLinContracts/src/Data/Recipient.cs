/*
 * To is an int that is omitted when 0, while Cc and Bcc are strings that are omitted when null.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Recipient
    {
        [DataMember(EmitDefaultValue = false)]
        public int To;
        [DataMember(EmitDefaultValue = false)]
        public string Cc;
        [DataMember(EmitDefaultValue = false)]
        public string Bcc;
    }
}
