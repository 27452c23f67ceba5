namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ServiceSprocs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ServiceSprocs() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.ServiceSprocs", typeof(ServiceSprocs).Assembly);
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
        
        internal static string SAuthenticateSignatureADLogin {
            get {
                return ResourceManager.GetString("SAuthenticateSignatureADLogin", resourceCulture);
            }
        }
        
        internal static string SLDAPLogin {
            get {
                return ResourceManager.GetString("SLDAPLogin", resourceCulture);
            }
        }
        
        internal static string SUpdatedLDAPLogin {
            get {
                return ResourceManager.GetString("SUpdatedLDAPLogin", resourceCulture);
            }
        }
        
        internal static string SUpdatedLDAPLogin2 {
            get {
                return ResourceManager.GetString("SUpdatedLDAPLogin2", resourceCulture);
            }
        }
        
        internal static string SUpdatedLDAPLogin3 {
            get {
                return ResourceManager.GetString("SUpdatedLDAPLogin3", resourceCulture);
            }
        }
        
        internal static string SUpdatedLogin {
            get {
                return ResourceManager.GetString("SUpdatedLogin", resourceCulture);
            }
        }
        
        internal static string SUpdatedLoginCI {
            get {
                return ResourceManager.GetString("SUpdatedLoginCI", resourceCulture);
            }
        }
    }
}
