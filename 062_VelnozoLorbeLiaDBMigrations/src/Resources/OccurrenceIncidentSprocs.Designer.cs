namespace Velnozo.LorbeLia.DBMigrations.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class OccurrenceIncidentSprocs
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal OccurrenceIncidentSprocs()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.OccurrenceIncidentSprocs", typeof(OccurrenceIncidentSprocs).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AlterOccurrenceIncidentLazyLoadSprocForRiskAssessments
        {
            get { return ResourceManager.GetString("AlterOccurrenceIncidentLazyLoadSprocForRiskAssessments", resourceCulture); }
        }

        internal static string BC7561_BC7564_FetchClassificationsByIncidentID
        {
            get { return ResourceManager.GetString("BC7561_BC7564_FetchClassificationsByIncidentID", resourceCulture); }
        }

        internal static string BC7561_BC7564_FetchIncidentByPK
        {
            get { return ResourceManager.GetString("BC7561_BC7564_FetchIncidentByPK", resourceCulture); }
        }

        internal static string BC7561_BC7564_FetchRiskAssessmentsByIncidentID
        {
            get { return ResourceManager.GetString("BC7561_BC7564_FetchRiskAssessmentsByIncidentID", resourceCulture); }
        }

        internal static string FetchClassificationBC7343
        {
            get { return ResourceManager.GetString("FetchClassificationBC7343", resourceCulture); }
        }

        internal static string FetchIncidentBC7343
        {
            get { return ResourceManager.GetString("FetchIncidentBC7343", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentTemplateActionByPK
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentTemplateActionByPK", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentTemplateClassificationByPK
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentTemplateClassificationByPK", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentTemplateRiskAssessmentByPK
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentTemplateRiskAssessmentByPK", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentTemplateStageByPK
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentTemplateStageByPK", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentTemplateStageTeamMemberByPK
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentTemplateStageTeamMemberByPK", resourceCulture); }
        }

        internal static string SAddDeleteOccurrenceIncidentTemplateStageWorkflowByPK
        {
            get { return ResourceManager.GetString("SAddDeleteOccurrenceIncidentTemplateStageWorkflowByPK", resourceCulture); }
        }

        internal static string SAddInsertNewOccurrenceIncidentTemplateAction
        {
            get { return ResourceManager.GetString("SAddInsertNewOccurrenceIncidentTemplateAction", resourceCulture); }
        }

        internal static string SAddInsertNewOccurrenceIncidentTemplateClassification
        {
            get { return ResourceManager.GetString("SAddInsertNewOccurrenceIncidentTemplateClassification", resourceCulture); }
        }

        internal static string SAddInsertNewOccurrenceIncidentTemplateRiskAssessment
        {
            get { return ResourceManager.GetString("SAddInsertNewOccurrenceIncidentTemplateRiskAssessment", resourceCulture); }
        }

        internal static string SAddInsertNewOccurrenceIncidentTemplateStage
        {
            get { return ResourceManager.GetString("SAddInsertNewOccurrenceIncidentTemplateStage", resourceCulture); }
        }

        internal static string SAddInsertNewOccurrenceIncidentTemplateStageTeamMember
        {
            get { return ResourceManager.GetString("SAddInsertNewOccurrenceIncidentTemplateStageTeamMember", resourceCulture); }
        }

        internal static string SAddInsertNewOccurrenceIncidentTemplateStageWorkflow
        {
            get { return ResourceManager.GetString("SAddInsertNewOccurrenceIncidentTemplateStageWorkflow", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateActionsByTemplateID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateActionsByTemplateID", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateActionsByTemplateStageID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateActionsByTemplateStageID", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateClassificationsByTemplateID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateClassificationsByTemplateID", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateRiskAssessmentsByTemplateID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateRiskAssessmentsByTemplateID", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateStagesByTemplateID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateStagesByTemplateID", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateStageTeamMembersByTemplateStageID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateStageTeamMembersByTemplateStageID", resourceCulture); }
        }

        internal static string SAddSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID
        {
            get { return ResourceManager.GetString("SAddSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentTemplateActionByPK
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentTemplateActionByPK", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentTemplateRiskAssessmentByPK
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentTemplateRiskAssessmentByPK", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentTemplateStageByPK
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentTemplateStageByPK", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentTemplateStageTeamMember
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentTemplateStageTeamMember", resourceCulture); }
        }

        internal static string SAddUpdateOccurrenceIncidentTemplateStageWorkflowByPK
        {
            get { return ResourceManager.GetString("SAddUpdateOccurrenceIncidentTemplateStageWorkflowByPK", resourceCulture); }
        }

        internal static string SAlterDeleteOccurrenceIncidentTemplateClassification_FixUpgrade
        {
            get { return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentTemplateClassification_FixUpgrade", resourceCulture); }
        }

        internal static string SAlterDeleteOccurrenceIncidentTemplateStageByPK_AddActionDeletion
        {
            get { return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentTemplateStageByPK_AddActionDeletion", resourceCulture); }
        }

        internal static string SAlterDeleteOccurrenceIncidentTemplateStageByPK_FixDeleteWorkflowsAndTeamMembers
        {
            get { return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentTemplateStageByPK_FixDeleteWorkflowsAndTeamMembers", resourceCulture); }
        }

        internal static string SAlterInsertNewOccurrenceIncidentTemplate_AddIsRelational
        {
            get { return ResourceManager.GetString("SAlterInsertNewOccurrenceIncidentTemplate_AddIsRelational", resourceCulture); }
        }

        internal static string SAlterInsertNewOccurrenceIncidentTemplateClassification_FixTemplateID
        {
            get { return ResourceManager.GetString("SAlterInsertNewOccurrenceIncidentTemplateClassification_FixTemplateID", resourceCulture); }
        }

        internal static string SAlterInsertNewOccurrenceIncidentTemplateRiskAssessment
        {
            get { return ResourceManager.GetString("SAlterInsertNewOccurrenceIncidentTemplateRiskAssessment", resourceCulture); }
        }

        internal static string SAlterInsertNewReportType_AddConfidentialByDefault
        {
            get { return ResourceManager.GetString("SAlterInsertNewReportType_AddConfidentialByDefault", resourceCulture); }
        }

        internal static string SAlterInsertNewReportType_AddLocationIsMandatory
        {
            get { return ResourceManager.GetString("SAlterInsertNewReportType_AddLocationIsMandatory", resourceCulture); }
        }

        internal static string SAlterSelectDefaultOccurrenceIncidentTemplate_AddIsRelational
        {
            get { return ResourceManager.GetString("SAlterSelectDefaultOccurrenceIncidentTemplate_AddIsRelational", resourceCulture); }
        }

        internal static string SAlterSelectDefaultOccurrenceIncidentTemplate_AddNestedCollections
        {
            get { return ResourceManager.GetString("SAlterSelectDefaultOccurrenceIncidentTemplate_AddNestedCollections", resourceCulture); }
        }

        internal static string SAlterSelectDefaultOccurrenceIncidentTemplateByPKIncludeAllData
        {
            get { return ResourceManager.GetString("SAlterSelectDefaultOccurrenceIncidentTemplateByPKIncludeAllData", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentByPKBC8129
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentByPKBC8129", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidenTemplateStageTeamMembersByTemplateStageIDReplace
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidenTemplateStageTeamMembersByTemplateStageIDReplace", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateByPK_AddActions
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateByPK_AddActions", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateByPK_AddIsRelational
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateByPK_AddIsRelational", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateByPK_AddNestedFetchesForCollections
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateByPK_AddNestedFetchesForCollections", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateByPK_AddOwnerships
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateByPK_AddOwnerships", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateByPK_AddTeamMembers
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateByPK_AddTeamMembers", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateClassification_FixUpgrade
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateClassification_FixUpgrade", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateStagesByTemplateID_addActions
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateStagesByTemplateID_addActions", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateStagesByTemplateID_AddIDColumn
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateStagesByTemplateID_AddIDColumn", resourceCulture); }
        }

        internal static string SAlterSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID_AddStageTypeID
        {
            get { return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID_AddStageTypeID", resourceCulture); }
        }

        internal static string SalterSelectOccurrenceRoutedRecipients_IncludeAny
        {
            get { return ResourceManager.GetString("SalterSelectOccurrenceRoutedRecipients_IncludeAny", resourceCulture); }
        }

        internal static string SAlterSelectReportTypeByPK_AddConfidentialByDefault
        {
            get { return ResourceManager.GetString("SAlterSelectReportTypeByPK_AddConfidentialByDefault", resourceCulture); }
        }

        internal static string SAlterSelectReportTypeByPK_AddLocationIsMandatory
        {
            get { return ResourceManager.GetString("SAlterSelectReportTypeByPK_AddLocationIsMandatory", resourceCulture); }
        }

        internal static string SAlterSelectReportTypes_AddConfidentialByDefault
        {
            get { return ResourceManager.GetString("SAlterSelectReportTypes_AddConfidentialByDefault", resourceCulture); }
        }

        internal static string SAlterSelectReportTypes_AddLocationIsMandatory
        {
            get { return ResourceManager.GetString("SAlterSelectReportTypes_AddLocationIsMandatory", resourceCulture); }
        }

        internal static string SAlterUpdateOccurrenceIncidentRiskAssessmentByTemplateID_AddUseCurrentUserIDColumn
        {
            get { return ResourceManager.GetString("SAlterUpdateOccurrenceIncidentRiskAssessmentByTemplateID_AddUseCurrentUserIDColumn", resourceCulture); }
        }

        internal static string SAlterUpdateOccurrenceIncidentTemplateByPK_AddIsRelational
        {
            get { return ResourceManager.GetString("SAlterUpdateOccurrenceIncidentTemplateByPK_AddIsRelational", resourceCulture); }
        }

        internal static string SAlterUpdateReportTypeByPK_AddConfidentialByDefault
        {
            get { return ResourceManager.GetString("SAlterUpdateReportTypeByPK_AddConfidentialByDefault", resourceCulture); }
        }

        internal static string SAlterUpdateReportTypeByPK_AddLocationIsMandatory
        {
            get { return ResourceManager.GetString("SAlterUpdateReportTypeByPK_AddLocationIsMandatory", resourceCulture); }
        }

        internal static string SInsertOccurrenceIncidentAddedRevisionFields
        {
            get { return ResourceManager.GetString("SInsertOccurrenceIncidentAddedRevisionFields", resourceCulture); }
        }

        internal static string SSelectOccurrenceIncidentByPKAddedRevisionField
        {
            get { return ResourceManager.GetString("SSelectOccurrenceIncidentByPKAddedRevisionField", resourceCulture); }
        }

        internal static string SSelectOccurrenceIncidentByPKIncludeFindingStageID
        {
            get { return ResourceManager.GetString("SSelectOccurrenceIncidentByPKIncludeFindingStageID", resourceCulture); }
        }

        internal static string SSelectOccurrenceIncidentRiskAssessmentByIncidentID
        {
            get { return ResourceManager.GetString("SSelectOccurrenceIncidentRiskAssessmentByIncidentID", resourceCulture); }
        }

        internal static string SUpdateOccurrenceIncidentSprocAddRevisionField
        {
            get { return ResourceManager.GetString("SUpdateOccurrenceIncidentSprocAddRevisionField", resourceCulture); }
        }

        internal static string SUpdateSelectOccurrenceIncidentByPKBC7561
        {
            get { return ResourceManager.GetString("SUpdateSelectOccurrenceIncidentByPKBC7561", resourceCulture); }
        }
    }
}
