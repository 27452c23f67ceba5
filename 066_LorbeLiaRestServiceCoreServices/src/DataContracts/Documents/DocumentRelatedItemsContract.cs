/*
 * Data contract grouping items linked to a document; it holds only an array of related
 * departments.
 */
using LorbeLiaRestService.CoreServices.DataContracts.Common;
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract]
    public class DocumentRelatedItemsContract
    {
        [DataMember]
        public DepartmentContract[] RelatedDepartments { get; set; }
    }
}
