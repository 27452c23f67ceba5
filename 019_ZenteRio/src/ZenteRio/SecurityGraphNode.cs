/*
 * Holds one secured record as a graph node. The constructor copies its type's descriptor settings,
 * and Populate loads a row into Properties, parses the key and parent columns into ID and
 * ParentID, and calls the ResolveProperties hook that subclasses override.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Common;

namespace ZenteRio
{
    public class SecurityGraphNode
    {
        private readonly string _ParentIDField;
        private readonly string _PKField;

        public SecurableObjectType SecurableObjectType { get; private set; }

        public SecurityGraphNode(SecurableObjectType type)
        {
            var mapping = SecurityGraphNodeDescriptor.GetMappingForType(type);
            IsRoot = mapping.IsRootType;
            ChildCollectionTypes = mapping.ChildCollectionTypes;
            ParentSecurableObjectType = mapping.ParentSecurableType;
            _ParentIDField = mapping.ParentIDField;
            _PKField = mapping.PKField;
            SecurableObjectType = type;
        }
        public Dictionary<string, object> Properties { get; protected set; }
        public bool IsRoot { get; private set; }
        public List<SecurableObjectType> ChildCollectionTypes { get; private set; }
        public int ID { get; protected set; }
        public SecurableObjectType ParentSecurableObjectType { get; protected set; }
        public int ParentID { get; protected set; }

        public void Populate(Dictionary<string, object> row)
        {
            // Building a new dictionary means that Add calls made by ResolveProperties overrides
            // never change the caller's row.
            var convertedRow = new Dictionary<string, object>();
            foreach (var kvp in row)
            {
                convertedRow.Add(kvp.Key, kvp.Value);
            }
            Properties = convertedRow;
            int id;
            // A missing key column throws KeyNotFoundException. A value of 42 or "42" gives ID 42,
            // and a non-numeric value leaves ID unchanged (0 on a new node).
            if (!string.IsNullOrEmpty(_PKField) && int.TryParse(convertedRow[_PKField].ToString(), out id))
            {
                ID = id;
            }
            // This runs after ID is set but before ParentID, so an override can read ID and
            // Properties but not ParentID.
            ResolveProperties(ID);
            // Root types have no parent column, so ParentID stays 0.
            if (string.IsNullOrEmpty(_ParentIDField))
            {
                return;
            }
            int parentId;
            if (int.TryParse(convertedRow[_ParentIDField].ToString(), out parentId))
            {
                ParentID = parentId;
            }
        }
        public virtual void ResolveProperties(int objectId) { }
    }
}
