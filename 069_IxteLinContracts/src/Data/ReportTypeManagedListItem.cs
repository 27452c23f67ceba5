/*
 * Adds four always-written members to the ManagedListItem data contract, so their false and 0
 * values still appear in the output.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class ReportTypeManagedListItem : ManagedListItem
    {
        [DataMember]
        public bool ConfidentialByDefault;
        [DataMember]
        public bool LocationIsMandatory;
        [DataMember]
        public bool HasImageData;
        [DataMember]
        public int FormID;
    }
}
