namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OccurrenceIncidentTemplateOwnershipSprocs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OccurrenceIncidentTemplateOwnershipSprocs() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.OccurrenceIncidentTemplateOwnershipSprocs", typeof(OccurrenceIncidentTemplateOwnershipSprocs).Assembly);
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
        
        internal static string SAlterDeleteOccurrenceIncidentTemplateAddStagesEtc {
            get {
                return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentTemplateAddStagesEtc", resourceCulture);
            }
        }
        
        internal static string SAlterDeleteOccurrenceIncidentTemplateOwnershipByPK_AddRiskAssessments {
            get {
                return ResourceManager.GetString("SAlterDeleteOccurrenceIncidentTemplateOwnershipByPK_AddRiskAssessments", resourceCulture);
            }
        }
        
        internal static string SAlterDeleteOcurrenceIncidentTemplateOwnershipByPK {
            get {
                return ResourceManager.GetString("SAlterDeleteOcurrenceIncidentTemplateOwnershipByPK", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewOccurrenceIncidentTemplateStageLocationActionOwner_ChangePersonIDToOwnerPersonID {
            get {
                return ResourceManager.GetString("SAlterInsertNewOccurrenceIncidentTemplateStageLocationActionOwner_ChangePersonIDToOwnerPersonID", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateIDAddStages {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateIDAddStages", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_AddActions {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_AddActions", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_IncludeRiskAssessments {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_IncludeRiskAssessments", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByTemplateID_FixForSelect {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByTemplateID_FixForSelect", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID_AddDisplayData {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID_AddDisplayData", resourceCulture);
            }
        }
        
        internal static string SCreateDeleteOccurrenceIncidentTemplateOwnershipByPK {
            get {
                return ResourceManager.GetString("SCreateDeleteOccurrenceIncidentTemplateOwnershipByPK", resourceCulture);
            }
        }
        
        internal static string SCreateDeleteOccurrenceIncidentTemplateOwnershipsByTemplateID {
            get {
                return ResourceManager.GetString("SCreateDeleteOccurrenceIncidentTemplateOwnershipsByTemplateID", resourceCulture);
            }
        }
        
        internal static string SCreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByPK {
            get {
                return ResourceManager.GetString("SCreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByPK", resourceCulture);
            }
        }
        
        internal static string SCreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByTemplateOwnerID {
            get {
                return ResourceManager.GetString("SCreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByTemplateOwnerID", resourceCulture);
            }
        }
        
        internal static string SCreateDeleteOccurrenceIncidentTemplateStagesByTemplateID {
            get {
                return ResourceManager.GetString("SCreateDeleteOccurrenceIncidentTemplateStagesByTemplateID", resourceCulture);
            }
        }
        
        internal static string SCreateInsertNewOccurrenceIncidentTemplatEOwnership {
            get {
                return ResourceManager.GetString("SCreateInsertNewOccurrenceIncidentTemplatEOwnership", resourceCulture);
            }
        }
        
        internal static string SCreateInsertNewOccurrenceIncidentTemplateRiskAssessmentOwner {
            get {
                return ResourceManager.GetString("SCreateInsertNewOccurrenceIncidentTemplateRiskAssessmentOwner", resourceCulture);
            }
        }
        
        internal static string SCreateInsertNewOccurrenceIncidentTemplateStageLocationActionOwner {
            get {
                return ResourceManager.GetString("SCreateInsertNewOccurrenceIncidentTemplateStageLocationActionOwner", resourceCulture);
            }
        }
        
        internal static string SCreateInsertNewOccurrenceIncidentTemplateStageLocationOwner {
            get {
                return ResourceManager.GetString("SCreateInsertNewOccurrenceIncidentTemplateStageLocationOwner", resourceCulture);
            }
        }
        
        internal static string SCreateSelectOccurrenceIncidentTemplateOwnershipsByPK {
            get {
                return ResourceManager.GetString("SCreateSelectOccurrenceIncidentTemplateOwnershipsByPK", resourceCulture);
            }
        }
        
        internal static string SCreateSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByParentID {
            get {
                return ResourceManager.GetString("SCreateSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByParentID", resourceCulture);
            }
        }
        
        internal static string SCreateSelectOccurrenceIncidentTemplateStageLocationActionOwnersByOwnershipID {
            get {
                return ResourceManager.GetString("SCreateSelectOccurrenceIncidentTemplateStageLocationActionOwnersByOwnershipID", resourceCulture);
            }
        }
        
        internal static string SCreateSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID {
            get {
                return ResourceManager.GetString("SCreateSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID", resourceCulture);
            }
        }
        
        internal static string SCreateUpdateOccurrenceIncidentTemplateOwnershipByPK {
            get {
                return ResourceManager.GetString("SCreateUpdateOccurrenceIncidentTemplateOwnershipByPK", resourceCulture);
            }
        }
        
        internal static string SCreateUpdateOccurrenceIncidentTemplateRiskAssessmentLocationOwnerByPK {
            get {
                return ResourceManager.GetString("SCreateUpdateOccurrenceIncidentTemplateRiskAssessmentLocationOwnerByPK", resourceCulture);
            }
        }
        
        internal static string SCreateUpdateOccurrenceIncidentTemplateStageLocationActionOwnerByPK {
            get {
                return ResourceManager.GetString("SCreateUpdateOccurrenceIncidentTemplateStageLocationActionOwnerByPK", resourceCulture);
            }
        }
        
        internal static string SCreateUpdateOccurrenceIncidentTemplateStageLocationOwnerByPK {
            get {
                return ResourceManager.GetString("SCreateUpdateOccurrenceIncidentTemplateStageLocationOwnerByPK", resourceCulture);
            }
        }
        
        internal static string SDeleteOccurrenceIncidentTemplateRiskAssessmentOwnerByPK {
            get {
                return ResourceManager.GetString("SDeleteOccurrenceIncidentTemplateRiskAssessmentOwnerByPK", resourceCulture);
            }
        }
        
        internal static string SDeleteOccurrenceIncidentTemplateStageLocationActionOwnerByPK {
            get {
                return ResourceManager.GetString("SDeleteOccurrenceIncidentTemplateStageLocationActionOwnerByPK", resourceCulture);
            }
        }
    }
}
