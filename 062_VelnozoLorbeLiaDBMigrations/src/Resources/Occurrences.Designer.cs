namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Occurrences {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Occurrences() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Occurrences", typeof(Occurrences).Assembly);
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
        
        internal static string SAddCountValidatorsSproc {
            get {
                return ResourceManager.GetString("SAddCountValidatorsSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectReportTypeLazyLoadData {
            get {
                return ResourceManager.GetString("SAddSelectReportTypeLazyLoadData", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewOccurrenceSproc20111110 {
            get {
                return ResourceManager.GetString("SAlterInsertNewOccurrenceSproc20111110", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewReportTypeSprocAddImageData {
            get {
                return ResourceManager.GetString("SAlterInsertNewReportTypeSprocAddImageData", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceByPKBC8129 {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceByPKBC8129", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceByPKSproc20111110 {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceByPKSproc20111110", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceIncidentByPKSproc20111114 {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceIncidentByPKSproc20111114", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrencesByIncidentIDBC8129 {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrencesByIncidentIDBC8129", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrencesByIncidentIDSproc20111110 {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrencesByIncidentIDSproc20111110", resourceCulture);
            }
        }
        
        internal static string SAlterSelectReportTypeByPKAddImageFileName {
            get {
                return ResourceManager.GetString("SAlterSelectReportTypeByPKAddImageFileName", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateOccurrenceByPKSproc20111110 {
            get {
                return ResourceManager.GetString("SAlterUpdateOccurrenceByPKSproc20111110", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateReportTypeByPKSprocAddImageData {
            get {
                return ResourceManager.GetString("SAlterUpdateReportTypeByPKSprocAddImageData", resourceCulture);
            }
        }
        
        internal static string SCreateSelectActionRecipientCountForOccurrence {
            get {
                return ResourceManager.GetString("SCreateSelectActionRecipientCountForOccurrence", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewMandatoryOccurrences {
            get {
                return ResourceManager.GetString("SMetricConditionNewMandatoryOccurrences", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewMandatoryOccurrences2 {
            get {
                return ResourceManager.GetString("SMetricConditionNewMandatoryOccurrences2", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewMandatoryOccurrences3 {
            get {
                return ResourceManager.GetString("SMetricConditionNewMandatoryOccurrences3", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewMandatoryOccurrences4 {
            get {
                return ResourceManager.GetString("SMetricConditionNewMandatoryOccurrences4", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewMandatoryOccurrences5 {
            get {
                return ResourceManager.GetString("SMetricConditionNewMandatoryOccurrences5", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewNonMandatoryOccurrences {
            get {
                return ResourceManager.GetString("SMetricConditionNewNonMandatoryOccurrences", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewNonMandatoryOccurrences2 {
            get {
                return ResourceManager.GetString("SMetricConditionNewNonMandatoryOccurrences2", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewNonMandatoryOccurrences3 {
            get {
                return ResourceManager.GetString("SMetricConditionNewNonMandatoryOccurrences3", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewNonMandatoryOccurrences4 {
            get {
                return ResourceManager.GetString("SMetricConditionNewNonMandatoryOccurrences4", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewNonMandatoryOccurrences5 {
            get {
                return ResourceManager.GetString("SMetricConditionNewNonMandatoryOccurrences5", resourceCulture);
            }
        }
        
        internal static string SMetricConditionNewOccurrences {
            get {
                return ResourceManager.GetString("SMetricConditionNewOccurrences", resourceCulture);
            }
        }
    }
}
