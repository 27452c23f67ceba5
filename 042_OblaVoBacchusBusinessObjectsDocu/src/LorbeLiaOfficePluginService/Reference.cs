namespace OblaVo.Bacchus.BusinessObjects.Documents.LorbeLiaOfficePluginService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentData", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Con" +
        "tracts")]
    [System.SerializableAttribute()]
    public partial class DocumentData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowCopyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowEditField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowPrintField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowPrintPreviewField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowPublishField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowSaveAsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowSendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DocumentApproval[] ApprovalsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DocumentChangeRequest[] ChangeRequestsImplementedInRevisionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DocumentChangeRequest[] ChangeRequestsRaisedAgainstRevisionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrentUserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DatabaseAliasField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DefaultLanguageIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocActiveDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocAuthorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocChangeDetailsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocOwnerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocReviewDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocRevisionNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocTitleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsBacchusDocumentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDocBeingEditedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPublishProtectedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSaveAsProtectedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSendProtectedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LanaguageIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastReviewDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastReviewDetailsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastReviewOwnerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OfficePluginLicensedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RelatedAreaOfStandard[] RelatedAreaOfStandardsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RelatedDepartment[] RelatedDepartmentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RelatedDocument[] RelatedDocumentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RelatedProcess[] RelatedProcessesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RequireAddinField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DocumentReviewAction[] ReviewActionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UseStrongPasswordField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowCopy {
            get {
                return this.AllowCopyField;
            }
            set {
                if ((this.AllowCopyField.Equals(value) != true)) {
                    this.AllowCopyField = value;
                    this.RaisePropertyChanged("AllowCopy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowEdit {
            get {
                return this.AllowEditField;
            }
            set {
                if ((this.AllowEditField.Equals(value) != true)) {
                    this.AllowEditField = value;
                    this.RaisePropertyChanged("AllowEdit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowPrint {
            get {
                return this.AllowPrintField;
            }
            set {
                if ((this.AllowPrintField.Equals(value) != true)) {
                    this.AllowPrintField = value;
                    this.RaisePropertyChanged("AllowPrint");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowPrintPreview {
            get {
                return this.AllowPrintPreviewField;
            }
            set {
                if ((this.AllowPrintPreviewField.Equals(value) != true)) {
                    this.AllowPrintPreviewField = value;
                    this.RaisePropertyChanged("AllowPrintPreview");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowPublish {
            get {
                return this.AllowPublishField;
            }
            set {
                if ((this.AllowPublishField.Equals(value) != true)) {
                    this.AllowPublishField = value;
                    this.RaisePropertyChanged("AllowPublish");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowSaveAs {
            get {
                return this.AllowSaveAsField;
            }
            set {
                if ((this.AllowSaveAsField.Equals(value) != true)) {
                    this.AllowSaveAsField = value;
                    this.RaisePropertyChanged("AllowSaveAs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowSend {
            get {
                return this.AllowSendField;
            }
            set {
                if ((this.AllowSendField.Equals(value) != true)) {
                    this.AllowSendField = value;
                    this.RaisePropertyChanged("AllowSend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentApproval[] Approvals {
            get {
                return this.ApprovalsField;
            }
            set {
                if ((object.ReferenceEquals(this.ApprovalsField, value) != true)) {
                    this.ApprovalsField = value;
                    this.RaisePropertyChanged("Approvals");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentChangeRequest[] ChangeRequestsImplementedInRevision {
            get {
                return this.ChangeRequestsImplementedInRevisionField;
            }
            set {
                if ((object.ReferenceEquals(this.ChangeRequestsImplementedInRevisionField, value) != true)) {
                    this.ChangeRequestsImplementedInRevisionField = value;
                    this.RaisePropertyChanged("ChangeRequestsImplementedInRevision");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentChangeRequest[] ChangeRequestsRaisedAgainstRevision {
            get {
                return this.ChangeRequestsRaisedAgainstRevisionField;
            }
            set {
                if ((object.ReferenceEquals(this.ChangeRequestsRaisedAgainstRevisionField, value) != true)) {
                    this.ChangeRequestsRaisedAgainstRevisionField = value;
                    this.RaisePropertyChanged("ChangeRequestsRaisedAgainstRevision");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CurrentUser {
            get {
                return this.CurrentUserField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrentUserField, value) != true)) {
                    this.CurrentUserField = value;
                    this.RaisePropertyChanged("CurrentUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DatabaseAlias {
            get {
                return this.DatabaseAliasField;
            }
            set {
                if ((object.ReferenceEquals(this.DatabaseAliasField, value) != true)) {
                    this.DatabaseAliasField = value;
                    this.RaisePropertyChanged("DatabaseAlias");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultLanguageID {
            get {
                return this.DefaultLanguageIDField;
            }
            set {
                if ((this.DefaultLanguageIDField.Equals(value) != true)) {
                    this.DefaultLanguageIDField = value;
                    this.RaisePropertyChanged("DefaultLanguageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocActiveDate {
            get {
                return this.DocActiveDateField;
            }
            set {
                if ((object.ReferenceEquals(this.DocActiveDateField, value) != true)) {
                    this.DocActiveDateField = value;
                    this.RaisePropertyChanged("DocActiveDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocAuthor {
            get {
                return this.DocAuthorField;
            }
            set {
                if ((object.ReferenceEquals(this.DocAuthorField, value) != true)) {
                    this.DocAuthorField = value;
                    this.RaisePropertyChanged("DocAuthor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocChangeDetails {
            get {
                return this.DocChangeDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.DocChangeDetailsField, value) != true)) {
                    this.DocChangeDetailsField = value;
                    this.RaisePropertyChanged("DocChangeDetails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocNumber {
            get {
                return this.DocNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.DocNumberField, value) != true)) {
                    this.DocNumberField = value;
                    this.RaisePropertyChanged("DocNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocOwner {
            get {
                return this.DocOwnerField;
            }
            set {
                if ((object.ReferenceEquals(this.DocOwnerField, value) != true)) {
                    this.DocOwnerField = value;
                    this.RaisePropertyChanged("DocOwner");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocReviewDate {
            get {
                return this.DocReviewDateField;
            }
            set {
                if ((object.ReferenceEquals(this.DocReviewDateField, value) != true)) {
                    this.DocReviewDateField = value;
                    this.RaisePropertyChanged("DocReviewDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocRevisionNumber {
            get {
                return this.DocRevisionNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.DocRevisionNumberField, value) != true)) {
                    this.DocRevisionNumberField = value;
                    this.RaisePropertyChanged("DocRevisionNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocStatus {
            get {
                return this.DocStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.DocStatusField, value) != true)) {
                    this.DocStatusField = value;
                    this.RaisePropertyChanged("DocStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocTitle {
            get {
                return this.DocTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.DocTitleField, value) != true)) {
                    this.DocTitleField = value;
                    this.RaisePropertyChanged("DocTitle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocType {
            get {
                return this.DocTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.DocTypeField, value) != true)) {
                    this.DocTypeField = value;
                    this.RaisePropertyChanged("DocType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsBacchusDocument {
            get {
                return this.IsBacchusDocumentField;
            }
            set {
                if ((this.IsBacchusDocumentField.Equals(value) != true)) {
                    this.IsBacchusDocumentField = value;
                    this.RaisePropertyChanged("IsBacchusDocument");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDocBeingEdited {
            get {
                return this.IsDocBeingEditedField;
            }
            set {
                if ((this.IsDocBeingEditedField.Equals(value) != true)) {
                    this.IsDocBeingEditedField = value;
                    this.RaisePropertyChanged("IsDocBeingEdited");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPublishProtected {
            get {
                return this.IsPublishProtectedField;
            }
            set {
                if ((this.IsPublishProtectedField.Equals(value) != true)) {
                    this.IsPublishProtectedField = value;
                    this.RaisePropertyChanged("IsPublishProtected");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSaveAsProtected {
            get {
                return this.IsSaveAsProtectedField;
            }
            set {
                if ((this.IsSaveAsProtectedField.Equals(value) != true)) {
                    this.IsSaveAsProtectedField = value;
                    this.RaisePropertyChanged("IsSaveAsProtected");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSendProtected {
            get {
                return this.IsSendProtectedField;
            }
            set {
                if ((this.IsSendProtectedField.Equals(value) != true)) {
                    this.IsSendProtectedField = value;
                    this.RaisePropertyChanged("IsSendProtected");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LanaguageID {
            get {
                return this.LanaguageIDField;
            }
            set {
                if ((this.LanaguageIDField.Equals(value) != true)) {
                    this.LanaguageIDField = value;
                    this.RaisePropertyChanged("LanaguageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastReviewDate {
            get {
                return this.LastReviewDateField;
            }
            set {
                if ((object.ReferenceEquals(this.LastReviewDateField, value) != true)) {
                    this.LastReviewDateField = value;
                    this.RaisePropertyChanged("LastReviewDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastReviewDetails {
            get {
                return this.LastReviewDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.LastReviewDetailsField, value) != true)) {
                    this.LastReviewDetailsField = value;
                    this.RaisePropertyChanged("LastReviewDetails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastReviewOwner {
            get {
                return this.LastReviewOwnerField;
            }
            set {
                if ((object.ReferenceEquals(this.LastReviewOwnerField, value) != true)) {
                    this.LastReviewOwnerField = value;
                    this.RaisePropertyChanged("LastReviewOwner");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OfficePluginLicensed {
            get {
                return this.OfficePluginLicensedField;
            }
            set {
                if ((this.OfficePluginLicensedField.Equals(value) != true)) {
                    this.OfficePluginLicensedField = value;
                    this.RaisePropertyChanged("OfficePluginLicensed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RelatedAreaOfStandard[] RelatedAreaOfStandards {
            get {
                return this.RelatedAreaOfStandardsField;
            }
            set {
                if ((object.ReferenceEquals(this.RelatedAreaOfStandardsField, value) != true)) {
                    this.RelatedAreaOfStandardsField = value;
                    this.RaisePropertyChanged("RelatedAreaOfStandards");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RelatedDepartment[] RelatedDepartments {
            get {
                return this.RelatedDepartmentsField;
            }
            set {
                if ((object.ReferenceEquals(this.RelatedDepartmentsField, value) != true)) {
                    this.RelatedDepartmentsField = value;
                    this.RaisePropertyChanged("RelatedDepartments");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RelatedDocument[] RelatedDocuments {
            get {
                return this.RelatedDocumentsField;
            }
            set {
                if ((object.ReferenceEquals(this.RelatedDocumentsField, value) != true)) {
                    this.RelatedDocumentsField = value;
                    this.RaisePropertyChanged("RelatedDocuments");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RelatedProcess[] RelatedProcesses
        {
            get
            {
                return this.RelatedProcessesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.RelatedProcessesField, value) != true))
                {
                    this.RelatedProcessesField = value;
                    this.RaisePropertyChanged("RelatedProcesses");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RequireAddin {
            get {
                return this.RequireAddinField;
            }
            set {
                if ((this.RequireAddinField.Equals(value) != true)) {
                    this.RequireAddinField = value;
                    this.RaisePropertyChanged("RequireAddin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentReviewAction[] ReviewActions {
            get {
                return this.ReviewActionsField;
            }
            set {
                if ((object.ReferenceEquals(this.ReviewActionsField, value) != true)) {
                    this.ReviewActionsField = value;
                    this.RaisePropertyChanged("ReviewActions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseStrongPassword {
            get {
                return this.UseStrongPasswordField;
            }
            set {
                if ((this.UseStrongPasswordField.Equals(value) != true)) {
                    this.UseStrongPasswordField = value;
                    this.RaisePropertyChanged("UseStrongPassword");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentApproval", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Cont" +
        "racts")]
    [System.SerializableAttribute()]
    public partial class DocumentApproval : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ApprovalDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ApproverNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResponseField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApprovalDate {
            get {
                return this.ApprovalDateField;
            }
            set {
                if ((object.ReferenceEquals(this.ApprovalDateField, value) != true)) {
                    this.ApprovalDateField = value;
                    this.RaisePropertyChanged("ApprovalDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApproverName {
            get {
                return this.ApproverNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ApproverNameField, value) != true)) {
                    this.ApproverNameField = value;
                    this.RaisePropertyChanged("ApproverName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Response {
            get {
                return this.ResponseField;
            }
            set {
                if ((object.ReferenceEquals(this.ResponseField, value) != true)) {
                    this.ResponseField = value;
                    this.RaisePropertyChanged("Response");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
