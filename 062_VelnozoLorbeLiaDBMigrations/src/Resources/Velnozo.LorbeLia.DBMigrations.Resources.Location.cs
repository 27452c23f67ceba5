/*
 * Exposes named string entries from the Location resource set as static properties, each reading
 * the entry whose key is the literal string in its getter. Every property goes through one
 * ResourceManager that is built on first use and kept in a static field. Every property also
 * passes the one shared culture held by Culture, so setting Culture changes what every later read
 * returns.
 */
namespace Velnozo.LorbeLia.DBMigrations.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Location {
        
        /// <summary>
        /// Cached manager; null until ResourceManager is first read, after which every property
        /// reuses the same instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every lookup; while it stays null, ResourceManager.GetString falls
        /// back to the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor does nothing, and no member needs an instance because every member is
        /// static.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Location() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Lazy creation: the manager is built only while the field is still null, so later
                // reads skip construction.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's manifest name in the
                    // assembly holding Location. If no such resources exist, the constructor still
                    // succeeds, and GetString throws MissingManifestResourceException on the first
                    // property read.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Location", typeof(Location).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Changing this value affects all properties of Location at once, because they share
            // the static field. It has no effect on Messaging, which keeps its own culture.
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string LocationPathInsert {
            get {
                // Each read performs a fresh lookup. GetString returns null when the key is absent
                // from the resources for the chosen culture and its fallbacks.
                return ResourceManager.GetString("LocationPathInsert", resourceCulture);
            }
        }
        
        internal static string LocationPathUpdate {
            get {
                return ResourceManager.GetString("LocationPathUpdate", resourceCulture);
            }
        }
        
        internal static string SAddDeleteLocationByPKSproc {
            get {
                return ResourceManager.GetString("SAddDeleteLocationByPKSproc", resourceCulture);
            }
        }
        
        internal static string SAddHideLocationByPKSproc {
            get {
                return ResourceManager.GetString("SAddHideLocationByPKSproc", resourceCulture);
            }
        }
        
        internal static string SAddInsertNewLocationSproc {
            get {
                return ResourceManager.GetString("SAddInsertNewLocationSproc", resourceCulture);
            }
        }
        
        internal static string SAddPromoteLocationByPKSproc {
            get {
                return ResourceManager.GetString("SAddPromoteLocationByPKSproc", resourceCulture);
            }
        }
        
        internal static string SAddSecurity_GetHierarchicalPath_yLocationSproc {
            get {
                return ResourceManager.GetString("SAddSecurity_GetHierarchicalPath_yLocationSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectLocationByPathSproc {
            get {
                return ResourceManager.GetString("SAddSelectLocationByPathSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectLocationByPKSproc {
            get {
                return ResourceManager.GetString("SAddSelectLocationByPKSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectLocationsByParentIDSproc {
            get {
                return ResourceManager.GetString("SAddSelectLocationsByParentIDSproc", resourceCulture);
            }
        }
        
        internal static string SAddSelectLocationsSproc {
            get {
                return ResourceManager.GetString("SAddSelectLocationsSproc", resourceCulture);
            }
        }
        
        internal static string SAddUpdateLocationByPKSproc {
            get {
                return ResourceManager.GetString("SAddUpdateLocationByPKSproc", resourceCulture);
            }
        }
        
        internal static string SAddUpdateLocationVisibilityByParentIDSproc {
            get {
                return ResourceManager.GetString("SAddUpdateLocationVisibilityByParentIDSproc", resourceCulture);
            }
        }
        
        internal static string SSelectLocationHierarchyByPK {
            get {
                return ResourceManager.GetString("SSelectLocationHierarchyByPK", resourceCulture);
            }
        }
        
        internal static string yLocationChangeNotification {
            get {
                // Same pattern as the other properties, but with a key that starts in lowercase.
                // Lookups are case-sensitive by default, so the key must match the resource entry
                // name exactly.
                return ResourceManager.GetString("yLocationChangeNotification", resourceCulture);
            }
        }
    }
}
