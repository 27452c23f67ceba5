/*
 * Holds the fixed set of custom property names that are written into produced Word and PDF files.
 * They are static read-only strings, so the code that writes a property and the code that later
 * looks it up use the same key. The first group names document metadata, and the second names
 * system flags for session, edit state and protection settings. The class has no access modifier,
 * so it is internal and only code in the same assembly can read these names.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Property tag names written into generated Word and PDF documents. The field names use the
    /// Bacchus prefix but the stored values use LorbeLia, and the stored strings are what existing
    /// documents carry, so changing a value breaks matching against documents already produced.
    /// </summary>
    class DocumentWordPDFTags
    {
        /// <summary>
        /// Metadata tags: each names one value describing the database, the current user and time,
        /// or a detail of the document and its revision, such as owner, review history, approvals
        /// and related documents, processes, departments and change requests.
        /// </summary>
        public static readonly string Bacchus_DatabaseAlias = "LorbeLia_DatabaseAlias";
        public static readonly string Bacchus_CurrentUserName = "LorbeLia_CurrentUserName";
        public static readonly string Bacchus_CurrentDateTime = "LorbeLia_CurrentDateTime";
        public static readonly string Bacchus_DocNumber = "LorbeLia_DocNumber";
        public static readonly string Bacchus_DocTitle = "LorbeLia_DocTitle";
        public static readonly string Bacchus_DocType = "LorbeLia_DocType";
        public static readonly string Bacchus_DocStatus = "LorbeLia_DocStatus";
        public static readonly string Bacchus_DocRevisionNumber = "LorbeLia_DocRevisionNumber";
        public static readonly string Bacchus_DocOwner = "LorbeLia_DocOwner";
        public static readonly string Bacchus_DocAuthor = "LorbeLia_DocAuthor";
        public static readonly string Bacchus_DocActiveDate = "LorbeLia_DocActiveDate";
        public static readonly string Bacchus_DocReviewDate = "LorbeLia_DocReviewDate";
        public static readonly string Bacchus_DocChangeDetails = "LorbeLia_DocChangeDetails";
        public static readonly string Bacchus_DocLastReviewOwner = "LorbeLia_DocLastReviewOwner";
        public static readonly string Bacchus_DocLastReviewDate = "LorbeLia_DocLastReviewDate";
        public static readonly string Bacchus_DocLastReviewDetails = "LorbeLia_DocLastReviewDetails";
        public static readonly string Bacchus_DocLastReviewActions = "LorbeLia_DocLastReviewActions";
        public static readonly string Bacchus_DocApprovals = "LorbeLia_DocApprovals";
        public static readonly string Bacchus_DocRelatedDocuments = "LorbeLia_DocRelatedDocuments";
        public static readonly string Bacchus_DocRelatedProcesses = "LorbeLia_DocRelatedProcesses";
        public static readonly string Bacchus_DocRelatedDepartments = "LorbeLia_DocRelatedDepartments";
        public static readonly string Bacchus_DocRelatedAreaOfStandard = "LorbeLia_DocRelatedAreaOfStandard";
        public static readonly string Bacchus_DocChangeRequestsRaisedAgainst = "LorbeLia_DocChangeRequestsRaisedAgainst";
        public static readonly string Bacchus_DocChangeRequestsImplemented = "LorbeLia_DocChangeRequestsImplemented";

        /// <summary>
        /// System tags: every value in this group starts with LorbeLiaSys_ rather than LorbeLia_.
        /// The names cover whether the file came from this system, whether it is being edited and
        /// which session produced it.
        /// </summary>
        public static readonly string BacchusSys_IsBacchusDocument = "LorbeLiaSys_IsBacchusDocument";
        public static readonly string BacchusSys_IsDocBeingEdited = "LorbeLiaSys_IsDocBeingEdited";
        public static readonly string BacchusSys_SessionID = "LorbeLiaSys_SessionID";
        /// <summary>
        /// Protection flags: the Enable entries name copy, print, preview, save as, edit, send and
        /// publish. The Protect entries further down name save, send and publish, and the last
        /// entry names the strong password setting.
        /// </summary>
        public static readonly string BacchusSys_SecProtectDocEnableCopy = "LorbeLiaSys_SecProtectDocEnableCopy";
        public static readonly string BacchusSys_SecProtectDocEnablePrint = "LorbeLiaSys_SecProtectDocEnablePrint";
        public static readonly string BacchusSys_SecProtectDocEnablePrintPreview = "LorbeLiaSys_SecProtectDocEnablePrintPreview";
        public static readonly string BacchusSys_SecProtectDocEnableSaveAs = "LorbeLiaSys_SecProtectDocEnableSaveAs";
        public static readonly string BacchusSys_SecProtectDocEnableEdit = "LorbeLiaSys_SecProtectDocEnableEdit";
        public static readonly string BacchusSys_SecProtectDocEnableSend = "LorbeLiaSys_SecProtectDocEnableSend";
        public static readonly string BacchusSys_SecProtectDocEnablePublish = "LorbeLiaSys_SecProtectDocEnablePublish";
        public static readonly string BacchusSys_SecProtectDocProtectSave = "LorbeLiaSys_SecProtectDocProtectSave";
        public static readonly string BacchusSys_SecProtectDocProtectSend = "LorbeLiaSys_SecProtectDocProtectSend";
        public static readonly string BacchusSys_SecProtectDocProtectPublish = "LorbeLiaSys_SecProtectDocProtectPublish";
        public static readonly string BacchusSys_SecProtectDocUseStrongPassword = "LorbeLiaSys_SecProtectDocUseStrongPassword";
    }

}
