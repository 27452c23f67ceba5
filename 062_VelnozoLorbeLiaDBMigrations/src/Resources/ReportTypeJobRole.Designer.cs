namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ReportTypeJobRole {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ReportTypeJobRole() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.ReportTypeJobRole", typeof(ReportTypeJobRole).Assembly);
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
        
        internal static string SAddDeleteReportTypeJobRoleSproc {
            get {
                return ResourceManager.GetString("SAddDeleteReportTypeJobRoleSproc", resourceCulture);
            }
        }
        
        internal static string SAddInsertNewReportTypeJobRoleSproc {
            get {
                return ResourceManager.GetString("SAddInsertNewReportTypeJobRoleSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectReportTypeJobRolesByReportTypeIDSproc {
            get {
                return ResourceManager.GetString("SAddSelectReportTypeJobRolesByReportTypeIDSproc", resourceCulture);
            }
        }
        
        internal static string SAlterSelectReportTypeJobRolesByReportTypeIDSproc {
            get {
                return ResourceManager.GetString("SAlterSelectReportTypeJobRolesByReportTypeIDSproc", resourceCulture);
            }
        }
        
        internal static string SAlterSelectReportTypeJobRolesByReportTypeIDSproc20120803120001 {
            get {
                return ResourceManager.GetString("SAlterSelectReportTypeJobRolesByReportTypeIDSproc20120803120001", resourceCulture);
            }
        }
    }
}
