/*
 * Adds document facts to a revision node: when Populate calls ResolveProperties with the revision
 * ID, SecurityGraphProvider maps it to a document ID, and that document's type and related
 * department IDs are stored in Properties.
 */
using System;
using OblaVo.Bacchus.Security.Common;

namespace ZenteRio
{
    internal class DocumentSecurityGraphNode : SecurityGraphNode
    {
        public DocumentSecurityGraphNode()
            : base(SecurableObjectType.Revision)
        {   
        }
        public String ConnectionString { get; set; }
        public override void ResolveProperties(int objectId)
        {
            // ResolveProperties runs inside Populate, so ConnectionString has to be set before a
            // Revision node is populated.
            if (String.IsNullOrEmpty(ConnectionString))
            {
                throw new Exception("ConnectionString was null. make sure it's set.");
            }

            int documentId = SecurityGraphProvider.GetDocumentIdForRevisionID(objectId, ConnectionString);
            int documentType = SecurityGraphProvider.GetDocumentType(documentId, ConnectionString);
            string relatedDepartmentIDs = SecurityGraphProvider.GetRelatedDepartmentIDs(documentId, ConnectionString);

            Properties.Add("DocumentTypeID", documentType);
            Properties.Add("DocumentRelatedDepartmentID", relatedDepartmentIDs);
        }
    }
}
