namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ROIncidentBOs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ROIncidentBOs() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.ROIncidentBOs", typeof(ROIncidentBOs).Assembly);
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
        
        internal static string SAddSelectROOccurrenceIncidentActionsByOccurrenceStageIDSproc {
            get {
                return ResourceManager.GetString("SAddSelectROOccurrenceIncidentActionsByOccurrenceStageIDSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID {
            get {
                return ResourceManager.GetString("SAddSelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID", resourceCulture);
            }
        }
        
        internal static string SAddSelectROTeamMembers {
            get {
                return ResourceManager.GetString("SAddSelectROTeamMembers", resourceCulture);
            }
        }
        
        internal static string SCalculateCanCloseOccurrenceIncidentStage {
            get {
                return ResourceManager.GetString("SCalculateCanCloseOccurrenceIncidentStage", resourceCulture);
            }
        }
        
        internal static string SCalculateCanCloseOccurrenceIncidentStageAction {
            get {
                return ResourceManager.GetString("SCalculateCanCloseOccurrenceIncidentStageAction", resourceCulture);
            }
        }
        
        internal static string SCalculateCanDeleteOccurrenceIncidentActionSproc {
            get {
                return ResourceManager.GetString("SCalculateCanDeleteOccurrenceIncidentActionSproc", resourceCulture);
            }
        }
        
        internal static string SCalculateCanEditOccurrenceIncidentActionSproc {
            get {
                return ResourceManager.GetString("SCalculateCanEditOccurrenceIncidentActionSproc", resourceCulture);
            }
        }
        
        internal static string SCalculateCanReopenOccurrenceIncidentStage {
            get {
                return ResourceManager.GetString("SCalculateCanReopenOccurrenceIncidentStage", resourceCulture);
            }
        }
    }
}
