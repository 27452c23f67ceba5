namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Audits {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Audits() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Audits", typeof(Audits).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AlterSelectAuditUpdateDataBC8268 {
            get {
                return ResourceManager.GetString("AlterSelectAuditUpdateDataBC8268", resourceCulture);
            }
        }
        
        internal static string AuditChecklistDetailsOriginalReport {
            get {
                return ResourceManager.GetString("AuditChecklistDetailsOriginalReport", resourceCulture);
            }
        }
        
        internal static string AuditChecklistOriginalReport {
            get {
                return ResourceManager.GetString("AuditChecklistOriginalReport", resourceCulture);
            }
        }
        
        internal static string AuditChecklistTemplateOriginalReport {
            get {
                return ResourceManager.GetString("AuditChecklistTemplateOriginalReport", resourceCulture);
            }
        }
        
        internal static string AuditReportOriginal {
            get {
                return ResourceManager.GetString("AuditReportOriginal", resourceCulture);
            }
        }
        
        internal static string AuditSummaryOriginalReport {
            get {
                return ResourceManager.GetString("AuditSummaryOriginalReport", resourceCulture);
            }
        }
        
        internal static string DeleteAuditCheckoutByID {
            get {
                return ResourceManager.GetString("DeleteAuditCheckoutByID", resourceCulture);
            }
        }
        
        internal static string SAddDetachNCAuditQuestionIDSproc {
            get {
                return ResourceManager.GetString("SAddDetachNCAuditQuestionIDSproc", resourceCulture);
            }
        }
        
        internal static string SAddDisassociateChecklistQuestionsFromIncidentSproc {
            get {
                return ResourceManager.GetString("SAddDisassociateChecklistQuestionsFromIncidentSproc", resourceCulture);
            }
        }
        
        internal static string SAddDissociateAuditQuestionFromObservation {
            get {
                return ResourceManager.GetString("SAddDissociateAuditQuestionFromObservation", resourceCulture);
            }
        }
        
        internal static string SAddNewCreateAuditIncidentViaWizardToExistingUsers {
            get {
                return ResourceManager.GetString("SAddNewCreateAuditIncidentViaWizardToExistingUsers", resourceCulture);
            }
        }
        
        internal static string SAddNewDisassociateAuditQuestionFromIncidentSproc {
            get {
                return ResourceManager.GetString("SAddNewDisassociateAuditQuestionFromIncidentSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectAuditChecklistTemplateMixedAvailableScoreUsageSproc {
            get {
                return ResourceManager.GetString("SAddSelectAuditChecklistTemplateMixedAvailableScoreUsageSproc", resourceCulture);
            }
        }
        
        internal static string SAlterAuditTableAddSQL2005CompatibleScheduledEndDateSearchable {
            get {
                return ResourceManager.GetString("SAlterAuditTableAddSQL2005CompatibleScheduledEndDateSearchable", resourceCulture);
            }
        }
        
        internal static string SAlterDeleteAuditByPKSproc {
            get {
                return ResourceManager.GetString("SAlterDeleteAuditByPKSproc", resourceCulture);
            }
        }
        
        internal static string SAlterDeleteAuditSproc {
            get {
                return ResourceManager.GetString("SAlterDeleteAuditSproc", resourceCulture);
            }
        }
        
        internal static string SAlterDetachIncidentFromAuditByPK {
            get {
                return ResourceManager.GetString("SAlterDetachIncidentFromAuditByPK", resourceCulture);
            }
        }
        
        internal static string SAlterInsertAuditeeSproc {
            get {
                return ResourceManager.GetString("SAlterInsertAuditeeSproc", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistQuestionAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistQuestionAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistQuestionAddNotApplicable {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistQuestionAddNotApplicable", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistQuestionAddPredefinedResponseData {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistQuestionAddPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistQuestionMoveResponseParameters {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistQuestionMoveResponseParameters", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistQuestionSprocAddActualScore {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistQuestionSprocAddActualScore", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistTemplateQuestionAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistTemplateQuestionAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditChecklistTemplateQuestionCorrectTableName {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditChecklistTemplateQuestionCorrectTableName", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewAuditObservation {
            get {
                return ResourceManager.GetString("SAlterInsertNewAuditObservation", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewBankQuestionAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterInsertNewBankQuestionAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistQuestionByChecklistIDAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistQuestionByChecklistIDAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistQuestionByChecklistIDAddPredefinedResponse {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistQuestionByChecklistIDAddPredefinedResponse", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistQuestionByPKAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistQuestionByPKAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistQuestionByPKAddNotApplicable {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistQuestionByPKAddNotApplicable", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistQuestionsByAuditChecklistIDAddNotApplicable {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistQuestionsByAuditChecklistIDAddNotApplicable", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistTemplateQuestionByPKAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistTemplateQuestionByPKAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditChecklistTemplateQuestionsByTemplateIDAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterSelectAuditChecklistTemplateQuestionsByTemplateIDAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditIncidentFindingsByAuditIDAddRaisedFromQuestion {
            get {
                return ResourceManager.GetString("SAlterSelectAuditIncidentFindingsByAuditIDAddRaisedFromQuestion", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditObservationByPK {
            get {
                return ResourceManager.GetString("SAlterSelectAuditObservationByPK", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditObservationsByAuditIDOnAuditID {
            get {
                return ResourceManager.GetString("SAlterSelectAuditObservationsByAuditIDOnAuditID", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditScopeItemsSproc {
            get {
                return ResourceManager.GetString("SAlterSelectAuditScopeItemsSproc", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditUpdateDataAddNACheck {
            get {
                return ResourceManager.GetString("SAlterSelectAuditUpdateDataAddNACheck", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditUpdateDataAddTotalScores {
            get {
                return ResourceManager.GetString("SAlterSelectAuditUpdateDataAddTotalScores", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditUpdateDataScopeItemFix {
            get {
                return ResourceManager.GetString("SAlterSelectAuditUpdateDataScopeItemFix", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditUpdateDataSprocAddAuditCheckouts {
            get {
                return ResourceManager.GetString("SAlterSelectAuditUpdateDataSprocAddAuditCheckouts", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditUpdateDataSprocBC7321Fix2 {
            get {
                return ResourceManager.GetString("SAlterSelectAuditUpdateDataSprocBC7321Fix2", resourceCulture);
            }
        }
        
        internal static string SAlterSelectAuditUpdateData_31_08_2011 {
            get {
                return ResourceManager.GetString("SAlterSelectAuditUpdateData_31_08_2011", resourceCulture);
            }
        }
        
        internal static string SAlterSelectBankQuestionByPKAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterSelectBankQuestionByPKAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectBankQuestionImmediateChildrenAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterSelectBankQuestionImmediateChildrenAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistQuestionAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistQuestionAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistQuestionByPKAddActualScore {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistQuestionByPKAddActualScore", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistQuestionByPKAddPredefinedResponseData {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistQuestionByPKAddPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistQuestionByPKMoveResponseParameters {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistQuestionByPKMoveResponseParameters", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistQuestionByPK_BC8171 {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistQuestionByPK_BC8171", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistTemplateQuestionAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistTemplateQuestionAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditChecklistTemplateQuestionByPKFixAllowEditPartial {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditChecklistTemplateQuestionByPKFixAllowEditPartial", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateAuditObservationByPK {
            get {
                return ResourceManager.GetString("SAlterUpdateAuditObservationByPK", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateBankQuestionAddIsCategory {
            get {
                return ResourceManager.GetString("SAlterUpdateBankQuestionAddIsCategory", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateBankQuestionByPKBC8243 {
            get {
                return ResourceManager.GetString("SAlterUpdateBankQuestionByPKBC8243", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateBankQuestionToUseIsCategoryParameter {
            get {
                return ResourceManager.GetString("SAlterUpdateBankQuestionToUseIsCategoryParameter", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateChecklistQuestionByPK {
            get {
                return ResourceManager.GetString("SAlterUpdateChecklistQuestionByPK", resourceCulture);
            }
        }
        
        internal static string SClearAuditChecklistQuestionScoreData {
            get {
                return ResourceManager.GetString("SClearAuditChecklistQuestionScoreData", resourceCulture);
            }
        }
        
        internal static string SCreateDeleteAuditCheckoutByAuditIDAndPersonID {
            get {
                return ResourceManager.GetString("SCreateDeleteAuditCheckoutByAuditIDAndPersonID", resourceCulture);
            }
        }
        
        internal static string SCreateInsertNewAuditCheckoutSproc {
            get {
                return ResourceManager.GetString("SCreateInsertNewAuditCheckoutSproc", resourceCulture);
            }
        }
        
        internal static string SCreateSelectAuditCheckoutsByAuditIDSproc {
            get {
                return ResourceManager.GetString("SCreateSelectAuditCheckoutsByAuditIDSproc", resourceCulture);
            }
        }
        
        internal static string SDeleteAuditWizardPermissionFromPeopleAndGroups {
            get {
                return ResourceManager.GetString("SDeleteAuditWizardPermissionFromPeopleAndGroups", resourceCulture);
            }
        }
        
        internal static string SInsertAuditChecklistCreateForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditChecklistCreateForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditChecklistDeleteForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditChecklistDeleteForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditChecklistEditForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditChecklistEditForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditChecklistFromTemplateForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditChecklistFromTemplateForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditChecklistReviewReport {
            get {
                return ResourceManager.GetString("SInsertAuditChecklistReviewReport", resourceCulture);
            }
        }
        
        internal static string SInsertAuditConfirmScheduleForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditConfirmScheduleForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditReadChecklistForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditReadChecklistForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditRescheduleForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditRescheduleForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SInsertAuditRespondChecklistForAuditEditUsers {
            get {
                return ResourceManager.GetString("SInsertAuditRespondChecklistForAuditEditUsers", resourceCulture);
            }
        }
        
        internal static string SMoveAuditChecklistQuestionScoreDataToActualScoreColumn {
            get {
                return ResourceManager.GetString("SMoveAuditChecklistQuestionScoreDataToActualScoreColumn", resourceCulture);
            }
        }
        
        internal static string SSelectAuditChecklistReportID {
            get {
                return ResourceManager.GetString("SSelectAuditChecklistReportID", resourceCulture);
            }
        }
        
        internal static string SSelectAuditChecklistTemplateReportID {
            get {
                return ResourceManager.GetString("SSelectAuditChecklistTemplateReportID", resourceCulture);
            }
        }
        
        internal static string SSelectAuditReportID {
            get {
                return ResourceManager.GetString("SSelectAuditReportID", resourceCulture);
            }
        }
        
        internal static string SSelectAuditSummaryReportID {
            get {
                return ResourceManager.GetString("SSelectAuditSummaryReportID", resourceCulture);
            }
        }
        
        internal static string SSelectChecklistDetailsReportID {
            get {
                return ResourceManager.GetString("SSelectChecklistDetailsReportID", resourceCulture);
            }
        }
        
        internal static string SUpdateAuditChecklistDetailsReport {
            get {
                return ResourceManager.GetString("SUpdateAuditChecklistDetailsReport", resourceCulture);
            }
        }
        
        internal static string SUpdateAuditChecklistReport {
            get {
                return ResourceManager.GetString("SUpdateAuditChecklistReport", resourceCulture);
            }
        }
        
        internal static string SUpdateAuditChecklistTemplateReport {
            get {
                return ResourceManager.GetString("SUpdateAuditChecklistTemplateReport", resourceCulture);
            }
        }
        
        internal static string SUpdateAuditReport {
            get {
                return ResourceManager.GetString("SUpdateAuditReport", resourceCulture);
            }
        }
        
        internal static string SUpdateAuditSummaryReport {
            get {
                return ResourceManager.GetString("SUpdateAuditSummaryReport", resourceCulture);
            }
        }
        
        internal static string SUpdateBankQuestionZeroNegativeAvailableScores {
            get {
                return ResourceManager.GetString("SUpdateBankQuestionZeroNegativeAvailableScores", resourceCulture);
            }
        }
        
        internal static string SUpdateInsertNewAuditChecklistTemplateQuestionWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateInsertNewAuditChecklistTemplateQuestionWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SUpdateInsertNewBankQuestionWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateInsertNewBankQuestionWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditChecklistQuestionByChecklistIDSprocAddActualScore {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditChecklistQuestionByChecklistIDSprocAddActualScore", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditChecklistQuestionByPKAddPredefinedResponse {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditChecklistQuestionByPKAddPredefinedResponse", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditChecklistQuestionByPKSprocAddActualScore {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditChecklistQuestionByPKSprocAddActualScore", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditChecklistTemplateQuestionByAuditChecklistTemplateIDWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditChecklistTemplateQuestionByAuditChecklistTemplateIDWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditChecklistTemplateQuestionByPKWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditChecklistTemplateQuestionByPKWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditCheckoutsByAuditIDSproc {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditCheckoutsByAuditIDSproc", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectAuditUpdateDataAddNotApplicable {
            get {
                return ResourceManager.GetString("SUpdateSelectAuditUpdateDataAddNotApplicable", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectBankQuestionByPKWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateSelectBankQuestionByPKWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SUpdateSelectBankQuestionImmediateChildrenByPKWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateSelectBankQuestionImmediateChildrenByPKWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string SUpdateTemplateQuestionZeroNegativeAvailableScores {
            get {
                return ResourceManager.GetString("SUpdateTemplateQuestionZeroNegativeAvailableScores", resourceCulture);
            }
        }
        
        internal static string SUpdateUpdateAuditChecklistTemplateQuestionByPK {
            get {
                return ResourceManager.GetString("SUpdateUpdateAuditChecklistTemplateQuestionByPK", resourceCulture);
            }
        }
        
        internal static string SUpdateUpdateBankQuestionByPKWithPredefinedResponseData {
            get {
                return ResourceManager.GetString("SUpdateUpdateBankQuestionByPKWithPredefinedResponseData", resourceCulture);
            }
        }
        
        internal static string UpdateSelectAuditUpdateDataBC8169 {
            get {
                return ResourceManager.GetString("UpdateSelectAuditUpdateDataBC8169", resourceCulture);
            }
        }
    }
}
