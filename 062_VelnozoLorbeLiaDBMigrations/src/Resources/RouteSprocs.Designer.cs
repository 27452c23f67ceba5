namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RouteSprocs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RouteSprocs() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.RouteSprocs", typeof(RouteSprocs).Assembly);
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
        
        internal static string SAlterInsertNewRouteTargetMessageSetting_AddMandatory {
            get {
                return ResourceManager.GetString("SAlterInsertNewRouteTargetMessageSetting_AddMandatory", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewRoute_RemoveMandatory {
            get {
                return ResourceManager.GetString("SAlterInsertNewRoute_RemoveMandatory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectOccurrenceRoutedRecipients_UpdateToRemoveMandatoryFromRoute {
            get {
                return ResourceManager.GetString("SAlterSelectOccurrenceRoutedRecipients_UpdateToRemoveMandatoryFromRoute", resourceCulture);
            }
        }
        
        internal static string SAlterSelectRouteByPK_RemoveMandatory {
            get {
                return ResourceManager.GetString("SAlterSelectRouteByPK_RemoveMandatory", resourceCulture);
            }
        }
        
        internal static string SAlterSelectRouteTargetMessageSettingByRouteTargetID_AddMandatory {
            get {
                return ResourceManager.GetString("SAlterSelectRouteTargetMessageSettingByRouteTargetID_AddMandatory", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateRouteByPK_RemoveMandatory {
            get {
                return ResourceManager.GetString("SAlterUpdateRouteByPK_RemoveMandatory", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateRouteTargetMessageSetting_AddMandatory {
            get {
                return ResourceManager.GetString("SAlterUpdateRouteTargetMessageSetting_AddMandatory", resourceCulture);
            }
        }
    }
}
