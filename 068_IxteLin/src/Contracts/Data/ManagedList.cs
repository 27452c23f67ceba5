using System;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// List of managed list items.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class ManagedList
    {
        /// <summary>
        /// Type of the managed list
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public ManagedListType ListType;

        /// <summary>
        /// If the list is a hierarchical list.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool IsHierarchy;

        /// <summary>
        /// Items in the list. For a hierarchical list, child items point to their parent through
        /// ParentID.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public ManagedListItem[] Items;

        /// <summary>
        /// Name of the reference list; applies when ListType is ReferenceList.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string ReferenceListName;
    }
}
