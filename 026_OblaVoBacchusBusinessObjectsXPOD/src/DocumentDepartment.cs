/*
 * Maps the xDocumentDepartment link table, pairing one Document with one Department through a
 * composite key.
 */
using System.Xml.Serialization;
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("xDocumentDepartment")]
    public class DocumentDepartment : XPLiteObject
    {
        /// <summary>
        /// XmlIgnore keeps the composite key out of XML serialization.
        /// </summary>
        [Key, Persistent, XmlIgnore, ReportBrowsable(false)]
        public DocumentDepartmentKey Key;

        /// <summary>
        /// These aliases have no setters and only read parts of the key, so the link is changed by
        /// assigning Key.
        /// </summary>
        [PersistentAlias("Key.Document"), ReportBrowsable(false)]
        public Document Document
        {
            get
            {
                return (Document) (EvaluateAlias("Document"));
            }
        }

        [PersistentAlias("Key.Department")]
        public Department Department
        {
            get
            {
                return (Department)(EvaluateAlias("Department"));
            }
        }

        public DocumentDepartment(Session session) : base(session) { }
    }
}
