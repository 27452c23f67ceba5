/*
 * Defines a persisted document type that XPO stores under the given table name and arranges into a
 * tree through a self-referencing parent and children association. Each type can point to an
 * approval template, from which a read-only draft-approval flag is derived, and it owns a
 * collection of documents. The tree is also exposed through IXpoHierarchicalNode so generic
 * hierarchy code can walk it by name, parent and children.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.Xpo.Common;
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{

    [DevExpress.Xpo.Persistent("yDocumentType")]
    public class DocumentType : DocumentBaseObject, IXpoHierarchicalNode
    {
        private bool _IsVisible;
        private ApprovalTemplate _fApprovalTemplate = default(ApprovalTemplate);
        private DocumentType _Parent = default(DocumentType);
        bool _PasswordOnExport = false;
        string _fCalculatedPath = default(string);

        private string _fName;

        public DocumentType(Session session) :
            base(session) { }
        [Size(200)]
        public String Name
        {
            get { return _fName; }
            // SetPropertyValue stores the value and raises XPO's change notification, so the
            // session knows the object must be saved.
            set { SetPropertyValue<String>("Name", ref _fName, value); }
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get { return _fCalculatedPath; }
            set { SetPropertyValue<string>("CalculatedPath", ref _fCalculatedPath, value); }
        }

        public bool PasswordOnExport
        {
            get { return _PasswordOnExport; }
            set { SetPropertyValue<bool>("PasswordOnExport", ref _PasswordOnExport, value); }
        }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set { SetPropertyValue<bool>("IsVisible", ref _IsVisible, value); }
        }

        [Association("DocumentTypesyDocumentType")]
        [PersistentAttribute("ApprovalTemplateID")]
        public ApprovalTemplate ApprovalTemplate
        {
            get { return _fApprovalTemplate; }
            set { SetPropertyValue<ApprovalTemplate>("ApprovalTemplate", ref _fApprovalTemplate, value); }
        }

        /// <summary>
        /// XPO evaluates this criteria expression and can also use it in queries: a type with no
        /// template yields false; otherwise it yields the template's UseDraftApproved value.
        /// </summary>
        [PersistentAlias("Iif(ApprovalTemplate is null, false, ApprovalTemplate.UseDraftApproved)")]
        public bool UseDraftApproved
        {
            get { return (bool)EvaluateAlias("UseDraftApproved"); }

        }


        /// <summary>
        /// This shares its association name with Children, so XPO pairs the two ends, and the
        /// parent's key is stored in the ParentID column.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("DocumentType-Children")]
        [PersistentAttribute("ParentID")]
        public DocumentType Parent
        {
            get { return _Parent; }
            set { SetPropertyValue<DocumentType>("Parent", ref _Parent, value); }
        }

        [ReportBrowsable(false)]
        [Association("DocumentType-Children")]
        public XPCollection<DocumentType> Children
        {
            get { return GetCollection<DocumentType>("Children"); }
        }

        [ReportBrowsable(false)]
        [Association("DocumentReferencesyDocumentType", typeof(Document))]
        public XPCollection<Document> Documents
        {
            get { return GetCollection<Document>("Documents"); }
        }

        #region IXpoHierarchicalNode Members

        /// <summary>
        /// These explicit implementations forward to the typed properties, so the interface members
        /// do not clash with the public ones.
        /// </summary>
        string IXpoHierarchicalNode.Name
        {
            get { return this.Name; }
        }

        IXpoHierarchicalNode IXpoHierarchicalNode.Parent
        {
            get { return this.Parent; }
        }

        IEnumerable<IXpoHierarchicalNode> IXpoHierarchicalNode.Children
        {
            // The cast relies on IEnumerable covariance, because DocumentType implements
            // IXpoHierarchicalNode.
            get { return (IEnumerable<IXpoHierarchicalNode>)this.Children; }
        }

        #endregion
    }

}
