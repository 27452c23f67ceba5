namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Documents {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Documents() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Documents", typeof(Documents).Assembly);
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
        
        internal static string SAddDeleteDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAddDeleteDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SAddInsertNewDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAddInsertNewDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAddSelectDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SAddUpdateDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAddUpdateDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SAlterCountDocumentReferencesIncludeIncidentReference {
            get {
                return ResourceManager.GetString("SAlterCountDocumentReferencesIncludeIncidentReference", resourceCulture);
            }
        }
        
        internal static string SAlterCountRevisionReferencesSprocIncludeIncidentReference {
            get {
                return ResourceManager.GetString("SAlterCountRevisionReferencesSprocIncludeIncidentReference", resourceCulture);
            }
        }
        
        internal static string SAlterInsertNewDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAlterInsertNewDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SAlterSelectApprovalItemsSprocBC7546 {
            get {
                return ResourceManager.GetString("SAlterSelectApprovalItemsSprocBC7546", resourceCulture);
            }
        }
        
        internal static string SAlterSelectApprovalItemsSprocBC7546Fix2 {
            get {
                return ResourceManager.GetString("SAlterSelectApprovalItemsSprocBC7546Fix2", resourceCulture);
            }
        }
        
        internal static string SAlterSelectDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAlterSelectDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SAlterSproc_SelectCopyHolderByPK {
            get {
                return ResourceManager.GetString("SAlterSproc_SelectCopyHolderByPK", resourceCulture);
            }
        }
        
        internal static string SAlterSproc_SelectCopyHoldersByRevisionIDOnRevisionID {
            get {
                return ResourceManager.GetString("SAlterSproc_SelectCopyHoldersByRevisionIDOnRevisionID", resourceCulture);
            }
        }
        
        internal static string SAlterUpdateDocumentTagSproc {
            get {
                return ResourceManager.GetString("SAlterUpdateDocumentTagSproc", resourceCulture);
            }
        }
        
        internal static string SCreateGetLatestRevisionIDUDF {
            get {
                return ResourceManager.GetString("SCreateGetLatestRevisionIDUDF", resourceCulture);
            }
        }
    }
}
