/*
 * Serves the Messaging resource set as static string properties, each fetching the entry whose key
 * is the literal in its getter. It uses the same scheme as Location but keeps separate static
 * state: its own lazily built ResourceManager and its own culture, so the two classes can be given
 * different cultures independently. Keys with near-identical names, such as those sharing a BC7904
 * suffix, are distinct entries with no link between them in this class. Which entries are read,
 * and in what order, is left to the callers.
 */
namespace Velnozo.LorbeLia.DBMigrations.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Messaging {
        
        /// <summary>
        /// Null until the first read of ResourceManager; from then on it is shared by every
        /// property of Messaging.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Shared lookup culture for every property here. Null means GetString uses the current
        /// thread's UI culture at the moment of each read, so results can differ between threads.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Empty constructor: there is no instance state, so callers use the static members
        /// directly.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messaging() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Construction happens only while no manager has been stored; once assigned, the
                // field is never reset in this class.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name ties this class to the embedded resources named
                    // Velnozo.LorbeLia.DBMigrations.Resources.Messaging in the assembly holding
                    // Messaging. Renaming either side without the other makes property reads throw
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velnozo.LorbeLia.DBMigrations.Resources.Messaging", typeof(Messaging).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Example: if Culture is set to a culture with no matching satellite resources,
                // each GetString falls back through parent cultures to the neutral resources
                // rather than failing.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AuditDueEscalationMessageBodyDefectiveBC7904 {
            get {
                // Looked up on every read and not stored. GetString gives null if this key is
                // absent, so callers receive null rather than an exception for a missing entry.
                return ResourceManager.GetString("AuditDueEscalationMessageBodyDefectiveBC7904", resourceCulture);
            }
        }
        
        internal static string AuditObservationDeletedMessageBodyDefectiveBC7949 {
            get {
                return ResourceManager.GetString("AuditObservationDeletedMessageBodyDefectiveBC7949", resourceCulture);
            }
        }
        
        internal static string AuditObservationRaisedMessageBodyDefectiveBC7948 {
            get {
                return ResourceManager.GetString("AuditObservationRaisedMessageBodyDefectiveBC7948", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shares the BC7904 suffix with several keys below, but each is a separate resource name
        /// fetched independently.
        /// </summary>
        internal static string AuditOverdueEscalationMessageBodyDefectiveBC7904 {
            get {
                return ResourceManager.GetString("AuditOverdueEscalationMessageBodyDefectiveBC7904", resourceCulture);
            }
        }
        
        internal static string SAuditDueEscalationMessageSelectBodyQuery {
            get {
                return ResourceManager.GetString("SAuditDueEscalationMessageSelectBodyQuery", resourceCulture);
            }
        }
        
        internal static string SAuditObservationDeletedMessageSelectBodyQuery {
            get {
                return ResourceManager.GetString("SAuditObservationDeletedMessageSelectBodyQuery", resourceCulture);
            }
        }
        
        internal static string SAuditObservationRaisedMessageSelectBodyQuery {
            get {
                return ResourceManager.GetString("SAuditObservationRaisedMessageSelectBodyQuery", resourceCulture);
            }
        }
        
        internal static string SAuditOverdueEscalationMessageSelectBodyQuery {
            get {
                return ResourceManager.GetString("SAuditOverdueEscalationMessageSelectBodyQuery", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is exactly what the resource entry holds for the effective culture;
        /// this class does no processing on it.
        /// </summary>
        internal static string SDefaultCondition {
            get {
                return ResourceManager.GetString("SDefaultCondition", resourceCulture);
            }
        }
        
        internal static string SDeleteIncidentOwnerRecipientsFromOccurrenceMessages {
            get {
                return ResourceManager.GetString("SDeleteIncidentOwnerRecipientsFromOccurrenceMessages", resourceCulture);
            }
        }
        
        internal static string SInsertActionOwnershipMessageSetting {
            get {
                return ResourceManager.GetString("SInsertActionOwnershipMessageSetting", resourceCulture);
            }
        }
        
        internal static string SInsertNewOccurrenceWorkloadMessage {
            get {
                return ResourceManager.GetString("SInsertNewOccurrenceWorkloadMessage", resourceCulture);
            }
        }
        
        internal static string SInsertNewOccurrenceWorkloadMessageSettingCondition {
            get {
                return ResourceManager.GetString("SInsertNewOccurrenceWorkloadMessageSettingCondition", resourceCulture);
            }
        }
        
        internal static string SInsertStageCanStartMessageSetting {
            get {
                return ResourceManager.GetString("SInsertStageCanStartMessageSetting", resourceCulture);
            }
        }
        
        internal static string SInsertUnroutedOccurrenceMessage {
            get {
                return ResourceManager.GetString("SInsertUnroutedOccurrenceMessage", resourceCulture);
            }
        }
        
        internal static string SInsertUnroutedOccurrenceMessageSettingCondition {
            get {
                return ResourceManager.GetString("SInsertUnroutedOccurrenceMessageSettingCondition", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal key, not the property name, drives the lookup. Renaming the property alone
        /// keeps it working, while renaming the resource entry alone makes this property return
        /// null.
        /// </summary>
        internal static string SSelectCatchAllRecipient {
            get {
                return ResourceManager.GetString("SSelectCatchAllRecipient", resourceCulture);
            }
        }
        
        internal static string SSelectOccurrenceIncidentOwnerDynamicRoleID {
            get {
                return ResourceManager.GetString("SSelectOccurrenceIncidentOwnerDynamicRoleID", resourceCulture);
            }
        }
        
        internal static string SSelectOccurrenceMessageConditionID {
            get {
                return ResourceManager.GetString("SSelectOccurrenceMessageConditionID", resourceCulture);
            }
        }
        
        internal static string UpdatedAuditDeletedMessageBodyBC7949 {
            get {
                return ResourceManager.GetString("UpdatedAuditDeletedMessageBodyBC7949", resourceCulture);
            }
        }
        
        internal static string UpdatedAuditDueEscalationMessageBC7904 {
            get {
                return ResourceManager.GetString("UpdatedAuditDueEscalationMessageBC7904", resourceCulture);
            }
        }
        
        internal static string UpdatedAuditObservationRaisedBody {
            get {
                return ResourceManager.GetString("UpdatedAuditObservationRaisedBody", resourceCulture);
            }
        }
        
        internal static string UpdatedAuditOverdueEscalationBodyMessage2BC7904 {
            get {
                return ResourceManager.GetString("UpdatedAuditOverdueEscalationBodyMessage2BC7904", resourceCulture);
            }
        }
        
        internal static string UpdatedAuditOverdueEscalationMessageBodyBC7904 {
            get {
                return ResourceManager.GetString("UpdatedAuditOverdueEscalationMessageBodyBC7904", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last entry. A new resource entry needs a new property of the same form, with a matching
        /// literal key, to be read through a named member here.
        /// </summary>
        internal static string UpdatedAuditOverdueEscalationMessageBodyDefectiveBC7904 {
            get {
                return ResourceManager.GetString("UpdatedAuditOverdueEscalationMessageBodyDefectiveBC7904", resourceCulture);
            }
        }
    }
}
