namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents an item in a managed list.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class ManagedListItem
    {
        /// <summary>
        /// Id of the managed list item.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public int ID;

        /// <summary>
        /// Id of the parent managed list item. Used to denote a child item in a hierarchy.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public int ParentID;

        /// <summary>
        /// Name of the managed list item.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string Name;

        /// <summary>
        /// Full path to the item.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string FullPath;

        /// <summary>
        /// True if the item has been archived.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool IsArchived;
    }
}
