/*
 * Builds populated SecurityGraphNode instances from database rows. GetNode picks the node class,
 * loads the descriptor, fetches one row through SecurityGraphProvider and calls Populate.
 * GetChildNodes does the same for each child row under a parent, after turning the parent's ID
 * into the value the child table stores.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Common;

namespace ZenteRio
{
    internal class SecurityGraphNodeFactory
    {
        #region resolver methods
        /// <summary>
        /// Document and DocumentReview rows store a DocumentID, so a parent revision ID is
        /// converted through the provider first. Every other child type uses the parent's ID as is.
        /// </summary>
        private static int ResolveParentID(int parentID, SecurityGraphNodeDescriptor childDescriptor, string connectionString)
        {
            SecurableObjectType childType = childDescriptor.SecurableType;
            switch (childType)
            {
                case SecurableObjectType.Document:
                case SecurableObjectType.DocumentReview:
                    return SecurityGraphProvider.GetDocumentIdForRevisionID(parentID, connectionString);
                default:
                    return parentID;
            }
        }

        #endregion

        #region get node methods

        public static SecurityGraphNode GetNode(SecurableObjectType type, int instanceID, string connectionString)
        {
            var node = GetNode(type);
            // Populate calls DocumentSecurityGraphNode.ResolveProperties, which throws without a
            // connection string, so this assignment has to happen before Populate runs.
            if (type == SecurableObjectType.Revision)
            {
                ((DocumentSecurityGraphNode)node).ConnectionString = connectionString;
            }
            SecurityGraphNodeDescriptor mapping = SecurityGraphNodeDescriptor.GetMappingForType(type);
            Dictionary<string, object> row = SecurityGraphProvider.GetRow(mapping, instanceID, connectionString);
            node.Populate(row);
            return node;
        }

        private static SecurityGraphNode GetNode(SecurableObjectType type)
        {
            switch (type)
            {
                case SecurableObjectType.Revision:
                    return new DocumentSecurityGraphNode();
                case SecurableObjectType.PersonRelatedPerson:
                    return new PersonRelatedPersonSecurityGraphNode();
                default:
                    return new SecurityGraphNode(type);
            }
        }

        /// <summary>
        /// Nodes built here get no ConnectionString, so childType must not be Revision, and none of
        /// the descriptors lists it as a child type. The result is empty when the provider returns
        /// no rows.
        /// </summary>
        public static List<SecurityGraphNode> GetChildNodes(SecurableObjectType childType, SecurityGraphNode parent, string connectionString)
        {
            var retVal = new List<SecurityGraphNode>();
            SecurityGraphNodeDescriptor mapping = SecurityGraphNodeDescriptor.GetMappingForType(childType);
            // This uses the parent's ID as parsed by Populate, so a parent whose key failed to
            // parse queries with 0.
            var resolvedParentID = ResolveParentID(parent.ID, mapping, connectionString);
            List<Dictionary<string, object>> rows = SecurityGraphProvider.GetChildRows(mapping, resolvedParentID, connectionString);
            rows.ForEach(row =>
            {
                var node = GetNode(childType);
                node.Populate(row);
                retVal.Add(node);
            });

            return retVal;
        }
        #endregion
    }
}
