namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Constraints {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Constraints() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Constraints", typeof(Constraints).Assembly);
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
        
        internal static string SAllowSingleSignOnQuery {
            get {
                return ResourceManager.GetString("SAllowSingleSignOnQuery", resourceCulture);
            }
        }
        
        internal static string SDropConstraintFormat {
            get {
                return ResourceManager.GetString("SDropConstraintFormat", resourceCulture);
            }
        }
        
        internal static string SSelectManagedListCreatedByFKConstraints {
            get {
                return ResourceManager.GetString("SSelectManagedListCreatedByFKConstraints", resourceCulture);
            }
        }
        
        internal static string SSetIdentityInsertOff {
            get {
                return ResourceManager.GetString("SSetIdentityInsertOff", resourceCulture);
            }
        }
        
        internal static string SSetIdentityInsertOn {
            get {
                return ResourceManager.GetString("SSetIdentityInsertOn", resourceCulture);
            }
        }
        
        internal static string SStaticRoleNameQuery {
            get {
                return ResourceManager.GetString("SStaticRoleNameQuery", resourceCulture);
            }
        }
    }
}
