namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Escalation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Escalation() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Escalation", typeof(Escalation).Assembly);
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
        
        internal static string SAlterSelectGroupEscalationPointRecipientsByEscalationPointConditionID {
            get {
                return ResourceManager.GetString("SAlterSelectGroupEscalationPointRecipientsByEscalationPointConditionID", resourceCulture);
            }
        }
        
        internal static string SUpdatedChangeRequestImplDueBaseFilter {
            get {
                return ResourceManager.GetString("SUpdatedChangeRequestImplDueBaseFilter", resourceCulture);
            }
        }
        
        internal static string SUpdatedChangeRequestImplOverdueBaseFilter {
            get {
                return ResourceManager.GetString("SUpdatedChangeRequestImplOverdueBaseFilter", resourceCulture);
            }
        }
        
        internal static string SUpdatedDeleteActivityItemFolderByPKBC7769 {
            get {
                return ResourceManager.GetString("SUpdatedDeleteActivityItemFolderByPKBC7769", resourceCulture);
            }
        }
        
        internal static string SUpdatedIncidentActionDueEscalationFieldsData {
            get {
                return ResourceManager.GetString("SUpdatedIncidentActionDueEscalationFieldsData", resourceCulture);
            }
        }
        
        internal static string SUpdatedIncidentStageDueEscalationFieldsData {
            get {
                return ResourceManager.GetString("SUpdatedIncidentStageDueEscalationFieldsData", resourceCulture);
            }
        }
        
        internal static string SUpdatedSelectPersonEscalationPointRecipientsBC7870 {
            get {
                return ResourceManager.GetString("SUpdatedSelectPersonEscalationPointRecipientsBC7870", resourceCulture);
            }
        }
    }
}
