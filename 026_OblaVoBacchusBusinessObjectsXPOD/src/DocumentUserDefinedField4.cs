/*
 * Stores one entry of the fourth user-defined document field in table yDocumentUserDefinedField4,
 * with a name, visibility flag, optional parent id and stored path string. Documents lists the
 * documents that reference the entry through their own named association. Its layout matches the
 * other DocumentUserDefinedField classes apart from table and association names.
 */
using DevExpress.Xpo;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("yDocumentUserDefinedField4")]
    public class DocumentUserDefinedField4 : DocumentBaseObject
    {
        private string _fCalculatedPath;
        private string _fName;
        private int? _fParentId;
        private bool _fIsVisible;

        public DocumentUserDefinedField4(Session session) : base(session) { }

        /// <summary>
        /// Browsable(false) hides this from property grids; null means no parent id is stored.
        /// </summary>
        [Browsable(false)]
        public int? ParentId
        {
            get { return _fParentId; }
            set
            {
                SetPropertyValue("ParentID", ref _fParentId, value);
            }
        }

        /// <summary>
        /// Holds up to 2000 characters; this class only stores the path and never computes it, so
        /// whoever sets it must keep it current.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return _fCalculatedPath; }
            set
            {
                SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value);
            }
        }

        [Size(200)]
        public string Name
        {
            get { return _fName; }
            set
            {
                SetPropertyValue("Name", ref _fName, value);
            }
        }

        public bool IsVisible
        {
            get { return _fIsVisible; }
            set
            {
                SetPropertyValue("IsVisible", ref _fIsVisible, value);
            }
        }

        [Association("DocumentReferencesyDocumentUserDefinedField4")]
        [ReportBrowsable(false)]
        public XPCollection<Document> Documents
        {
            get { return GetCollection<Document>("Documents"); }
        }
    }
}
