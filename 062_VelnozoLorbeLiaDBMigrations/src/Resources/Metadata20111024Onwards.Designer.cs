namespace Velnozo.LorbeLia.DBMigrations.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Metadata20111024Onwards {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Metadata20111024Onwards() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Metadata20111024Onwards", typeof(Metadata20111024Onwards).Assembly);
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
        
        internal static string Metadata20111109 {
            get {
                return ResourceManager.GetString("Metadata20111109", resourceCulture);
            }
        }
        
        internal static string MetadataIncludingDocumentTags {
            get {
                return ResourceManager.GetString("MetadataIncludingDocumentTags", resourceCulture);
            }
        }
        
        internal static string MetadataIncludingDocumentTagsFK {
            get {
                return ResourceManager.GetString("MetadataIncludingDocumentTagsFK", resourceCulture);
            }
        }
    }
}
