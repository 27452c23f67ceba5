/*
 * Serializable data contract carrying one department's description, used inside a document's
 * related-items list.
 */
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Common
{
    [DataContract]
    public class DepartmentContract
    {
        [DataMember]
        public string DepartmentDescription { get; set; }
    }
}
