/*
 * Defines a named, described approval template with a UseDraftApproved flag and three related
 * collections: document types, approver templates and document action templates. GetCollection
 * loads each collection through its association name. XPO pairs the two ends only when the related
 * type declares the same name.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class ApprovalTemplate : DocumentBaseObject
    {
        public ApprovalTemplate(Session session) : base(session) { }

        string _fName;
        public string Name
        {
            get
            {
                return _fName;
            }

            set
            {
                SetPropertyValue("Name", ref _fName, value);
            }
        }

        string _fDescription;
        public string Description
        {
            get
            {
                return _fDescription;
            }

            set
            {
                SetPropertyValue("Description", ref _fDescription, value);
            }
        }

        /// <summary>
        /// Stored boolean flag; nothing in this class reads it.
        /// </summary>
        bool _fUseDraftApproved;
        public bool UseDraftApproved
        {
            get { return _fUseDraftApproved; }
            set { SetPropertyValue("UseDraftApproved", ref _fUseDraftApproved, value); }
        }

        /// <summary>
        /// ReportBrowsable(false) on this collection and the two below keeps them out of the report
        /// designer's field list.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("DocumentTypesyDocumentType", typeof(DocumentType))]
        public XPCollection<DocumentType> DocumentTypes { get { return GetCollection<DocumentType>("DocumentTypes"); } }

        [ReportBrowsable(false)]
        [Association("ApproverTemplatesApproverTemplate", typeof(ApproverTemplate))]
        public XPCollection<ApproverTemplate> ApproverTemplates { get { return GetCollection<ApproverTemplate>("ApproverTemplates"); } }

        [ReportBrowsable(false)]
        [Association("DocumentActionTemplatesDocumentActionTemplate", typeof(DocumentActionTemplate))]
        public XPCollection<DocumentActionTemplate> DocumentActionTemplates { get { return GetCollection<DocumentActionTemplate>("DocumentActionTemplates"); } }
    }
}
