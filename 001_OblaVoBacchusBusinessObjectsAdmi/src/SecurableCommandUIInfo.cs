/*
 * Turns a SecurableCommandID into the text and groupings used for it: a description and a display
 * name read from the embedded SecurableCommands resource table through one shared ResourceManager,
 * a securable object type, and a module key. The two text lookups fall back to generated English
 * strings when the table has no entry, so neither returns null. The object-type and module lookups
 * are separate switch tables with no shared state. A command can fall into differently named
 * groups in the two tables, and each table has its own default for commands it does not list. A
 * separate obsolete helper maps a module key to a fixed English filter label.
 */
using System;
using System.Text;

using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Holds only static members, and the private constructor below blocks outside code from
    /// creating an instance, so every caller goes straight through the static methods. Each method
    /// works only from its argument and the shared resource manager, so the methods can be called
    /// in any order.
    /// </summary>
    [Serializable()]
    public class SecurableCommandUIInfo
    {

        /// <summary>
        /// Leaving this private stops code outside the class from writing new
        /// SecurableCommandUIInfo(); nothing in the class calls it.
        /// </summary>
        private SecurableCommandUIInfo() { }

        /// <summary>
        /// Created by the static field initializer before the class is first used, then shared by
        /// the description and display-name lookups. The base name must match the embedded
        /// resource's full name inside this class's assembly. GetString looks up entries for the
        /// current UI culture and falls back to parent cultures and then the neutral resources. If
        /// no matching resource set can be found at all, GetString throws
        /// MissingManifestResourceException instead of returning null, and the null fallbacks below
        /// do not catch that case.
        /// </summary>
        private static System.Resources.ResourceManager rm
            = new System.Resources.ResourceManager(
                    "OblaVo.Bacchus.BusinessObjects.Administration.Resources.SecurableCommands",
                    typeof(SecurableCommandUIInfo).Assembly);

        /// <summary>
        /// Returns a localised description for a command, or a generated English placeholder when
        /// the resource table has no entry. Its keys carry a "Desc_" prefix, so they never collide
        /// with the display-name keys that GetSecurableCommandDisplayName reads from the same
        /// table.
        /// </summary>
        public static string GetSecurableCommandDescription(SecurableCommandID cmd)
        {
            // Builds the resource key from the enum member's name. For example,
            // SecurableCommandID.ProductAdd gives the key "Desc_ProductAdd". Renaming an enum
            // member therefore changes its key, and its existing resource entry stops matching.
            string retVal = rm.GetString("Desc_" + cmd.ToString());
            // Only a missing entry, which GetString reports as null, triggers the fallback. An
            // entry that exists but holds an empty string is returned unchanged. Tracing
            // ProductAdd with no entry gives "A Description of what 'ProductAdd' does."
            if (retVal == null)
                retVal = "A Description of what '" + cmd.ToString() + "' does.";
            return retVal;
        }

        /// <summary>
        /// Works like the description lookup but uses the bare enum name as the key. So ProductAdd
        /// is looked up under "ProductAdd", and with no entry it returns "Display Name for
        /// ProductAdd". The result is never null, so callers can use it without a null check.
        /// </summary>
        public static string GetSecurableCommandDisplayName(SecurableCommandID cmdID)
        {
            // Uses no prefix, so every display-name key is simply a member name of
            // SecurableCommandID, while the description keys in the same table all start with
            // "Desc_".
            string retVal = rm.GetString(cmdID.ToString());
            if (retVal == null)
                retVal = "Display Name for " + cmdID.ToString();
            return retVal;
        }

        /// <summary>
        /// Callers of this method get a compiler warning from the Obsolete attribute. The labels
        /// are hard-coded English literals and do not pass through the resource manager, so they
        /// stay the same whatever the UI culture.
        /// </summary>
        [Obsolete("Use customisation calls instead to map enum values to display values")]
        public static string GetSecurableCommandModuleFilterDisplayName(ModuleKey module)
        {
            // Only eight ModuleKey values have their own label here. Every other value, including
            // Core, DataMessage, Email, DocumentDistribution, Reporting, Dashboards, Risk,
            // Equipment and SystemConfiguration, which GetSecurableCommandModuleID can return,
            // drops to the default below.
            switch (module)
            {
                // The label does not repeat the enum name: AuditTrail shows as "General".
                // GetSecurableCommandModuleID returns AuditTrail for any command it does not list,
                // so when the two methods are chained, such a command is labelled "General".
                case ModuleKey.AuditTrail:
                    return "General";
                // AuditTransaction is labelled "CA/PA". GetSecurableCommandModuleID puts the
                // RegisterEntry, Complaint and preventive-action commands in this module, so all
                // of them show under this label.
                case ModuleKey.AuditTransaction:
                    return "CA/PA";
                case ModuleKey.Audits:
                    return "Audits";
                case ModuleKey.Documents:
                    return "Documents";
                case ModuleKey.Admin:
                    return "Administration";
                case ModuleKey.Customers:
                    return "Customers";
                case ModuleKey.Suppliers:
                    return "Suppliers";
                // Contact shows as "People", the group that GetSecurableCommandModuleID fills with
                // the Person, Contact and AdhocAttribute commands.
                case ModuleKey.Contact:
                    return "People";
                // Any module without its own case gets "Any". For example, ModuleKey.Reporting
                // returns "Any", so every report command passed through
                // GetSecurableCommandModuleID and then this method shows the same label.
                default:
                    return "Any";
            }
        }

        /// <summary>
        /// Classifies a command by the kind of object it works on. Commands are grouped by prefix,
        /// and each group returns one SecurableObjectType. Any command not listed, such as
        /// RegisterEntryRead, the AuditSchedule commands or DynamicReportRun, gets Generic from the
        /// default. The lists do not match the module table below member for member, so adding a
        /// command to one switch leaves the other unchanged.
        /// </summary>
        public static SecurableObjectType GetSecurableObjectType(SecurableCommandID cmdID)
        {
            // C# rejects duplicate case labels within one switch, so each command can appear at
            // most once here. Listing a command that is already in some group is a compile error,
            // not a silent second mapping.
            switch (cmdID)
            {
                // Only the AuditPlan commands get their own object type. The AuditSchedule,
                // AuditAction, AuditSelf, AuditObservation and AuditServicesReport commands, all
                // of which map to the Audits module below, are not listed and fall to Generic.
                case SecurableCommandID.AuditPlanAdd:
                case SecurableCommandID.AuditPlanAuthorise:
                case SecurableCommandID.AuditPlanUpdate:
                case SecurableCommandID.AuditPlanReview:
                case SecurableCommandID.AuditPlanApproveStatus:
                case SecurableCommandID.AuditPlanDateRangeCheck:
                case SecurableCommandID.AuditPlanStartedCheck:
                case SecurableCommandID.AuditPlanAuthorisedCheck:
                    return SecurableObjectType.AuditPlan;
                // RegisterEntryLockForEdit is classed here as an AuditTransaction object, even
                // though the module table puts it under Core. RegisterEntryRead, Print, Export,
                // Email and the Link, Note and History commands are not listed, so they resolve to
                // Generic.
                case SecurableCommandID.RegisterEntryAdd:
                case SecurableCommandID.RegisterEntrySave:
                case SecurableCommandID.RegisterEntryDelete:
                case SecurableCommandID.RegisterEntryUpdateStatus:
                case SecurableCommandID.RegisterEntryReview:
                case SecurableCommandID.RegisterEntryMarkComplete:
                case SecurableCommandID.RegisterEntryRejected:
                case SecurableCommandID.RegisterEntryApproveStatus:
                case SecurableCommandID.RegisterEntryLockForEdit:
                case SecurableCommandID.RegisterEntryAuditPopulate:
                case SecurableCommandID.RegisterEntryAuditCheck:
                case SecurableCommandID.RegisterEntryDueDateCheck:
                case SecurableCommandID.RegisterEntryAssign:
                case SecurableCommandID.RegisterEntryReopen:
                case SecurableCommandID.RegisterEntryCloseOut:
                case SecurableCommandID.RegisterEntryEscalate:
                case SecurableCommandID.RegisterEntryAcknowledge:
                    return SecurableObjectType.AuditTransaction;

                // CA & PA attachments

                case SecurableCommandID.RegisterEntryUpdateAttachments:
                // Attachment saves for register entries and complaints get their own
                // CaPaAttachments type and do not share the AuditTransaction type of the other
                // RegisterEntry commands. In the module table, both still map to AuditTransaction.
                case SecurableCommandID.ComplaintSaveAttachments:
                    return SecurableObjectType.CaPaAttachments;

                // Supplier preventive actions

                case SecurableCommandID.SupplierPreventiveActionMarkComplete:
                // These five supplier preventive-action commands form their own object type. The
                // module table puts them under AuditTransaction, not under Suppliers.
                case SecurableCommandID.SupplierPreventiveActionUpdate:
                case SecurableCommandID.SupplierPreventiveActionPopulate:
                case SecurableCommandID.SupplierPreventiveActionCheck:
                case SecurableCommandID.SupplierPreventiveActionReject:
                    return SecurableObjectType.SupplierPreventiveAction;

                // Customer preventive actions

                case SecurableCommandID.CustomerPreventiveActionMarkComplete:
                // The customer preventive-action group has six commands, including ApproveStatus.
                // In the module table they also map to AuditTransaction, not to Customers.
                case SecurableCommandID.CustomerPreventiveActionUpdate:
                case SecurableCommandID.CustomerPreventiveActionPopulate:
                case SecurableCommandID.CustomerPreventiveActionCheck:
                case SecurableCommandID.CustomerPreventiveActionReject:
                case SecurableCommandID.CustomerPreventiveActionApproveStatus:
                    return SecurableObjectType.CustomerPreventiveAction;

                // Document transactions, feedback, register updates, component install and
                // removal, and revision opening all share the Document type. Lock and unlock,
                // archive, restore, copy, print and email are not listed here, so they fall to
                // Generic, although the module table lists most of them under Documents.
                case SecurableCommandID.DocTransactionAdd:
                case SecurableCommandID.DocTransactionUpdate:
                case SecurableCommandID.DocTransactionRelease:
                case SecurableCommandID.DocTransactionDelete:
                case SecurableCommandID.DocTransactionReview:
                case SecurableCommandID.DocTransactionCheck:
                case SecurableCommandID.DocTransactionApprove:
                case SecurableCommandID.DocTransactionVetDocument:
                case SecurableCommandID.DocTransactionNewAudit:
                case SecurableCommandID.DocTransactionQualityReject:
                case SecurableCommandID.DocTransactionUpdateAttachments:
                case SecurableCommandID.DocTransactionFileCheck:
                case SecurableCommandID.DocTransactionEditorCheck:
                case SecurableCommandID.DocTransactionEngineerCheck:
                case SecurableCommandID.DocTransactionQualityCheck:
                case SecurableCommandID.DocFeedbackAdd:
                case SecurableCommandID.DocFeedbackUpdate:
                case SecurableCommandID.DocFeedbackDelete:
                case SecurableCommandID.DocFeedbackUpdateStatus:
                case SecurableCommandID.DocFeedbackSubmit:
                case SecurableCommandID.DocFeedbackUpdateFileRef:
                case SecurableCommandID.DocFeedbackUpdateAttachments:
                case SecurableCommandID.DocFeedbackSignOff:
                case SecurableCommandID.DocFeedbackAccepted:
                case SecurableCommandID.DocFeedbackReject:
                case SecurableCommandID.DocFeedbackCloseout:
                case SecurableCommandID.DocRegUpdate:
                case SecurableCommandID.DocumentTransactionComponentInstall:
                case SecurableCommandID.DocumentTransactionComponentRemove:
                case SecurableCommandID.DocTransactionWithdraw:
                case SecurableCommandID.DocTransactionSupersede:
                case SecurableCommandID.DocTransactionReinstate:
                case SecurableCommandID.DocumentOpenRevision:
                    return SecurableObjectType.Document;

                // Product commands have their own object type here, but in the module table they
                // sit under Documents.
                case SecurableCommandID.ProductAdd:
                case SecurableCommandID.ProductUpdate:
                case SecurableCommandID.ProductUpdateDuplicateCheck:
                case SecurableCommandID.ProductDelete:
                    return SecurableObjectType.Product;

                // Component types have their own type. DocumentComponentItem commands are not
                // listed and fall to Generic.
                case SecurableCommandID.DocumentComponentTypeAdd:
                case SecurableCommandID.DocumentComponentTypeUpdate:
                case SecurableCommandID.DocumentComponentTypeDelete:
                    return SecurableObjectType.DocumentComponentType;

                // Only RevisionAdd and RevisionAuthorisableAuthorise map to DocumentRevision.
                // RevisionAuthorisableRevise is not listed and resolves to Generic.
                case SecurableCommandID.RevisionAdd:
                case SecurableCommandID.RevisionAuthorisableAuthorise:
                    return SecurableObjectType.DocumentRevision;

                // Only adding and checking in templates give DocTemplate. Template read, delete
                // and the check commands fall to Generic.
                case SecurableCommandID.DocTemplateAddTemplate:
                case SecurableCommandID.DocTemplateCheckIn:
                    return SecurableObjectType.DocTemplate;

                // Customers

                case SecurableCommandID.CustomerAdd:
                // CustomerLockForEdit is classed here as a Customer object, while the module table
                // puts it under Core. The grade, service-agreement and review-meet commands
                // resolve to Generic.
                case SecurableCommandID.CustomerUpdate:
                case SecurableCommandID.CustomerDelete:
                case SecurableCommandID.CustomerDisable:
                case SecurableCommandID.CustomerLockForEdit:
                case SecurableCommandID.CustomerAddSearch:
                case SecurableCommandID.CustomerDeleteSearch:
                case SecurableCommandID.CustomerDuplicateCheck:
                case SecurableCommandID.CustomerUpdateAttachments:
                    return SecurableObjectType.Customer;
                // The self-service customer commands are separate from Customer, so rights can be
                // granted on CustomerSelf without covering the general customer commands. Both
                // self commands return the same value through two separate case blocks.
                case SecurableCommandID.CustomerSelfUpdate:
                    return SecurableObjectType.CustomerSelf;
                case SecurableCommandID.CustomerSelfSave:
                    return SecurableObjectType.CustomerSelf;

                // Suppliers

                case SecurableCommandID.SupplierAdd:
                // SupplierGradeCheck and SupplierApprove are in the Supplier type. Supplier grade
                // add, update and delete, supplied products, service agreements and review
                // meetings are not listed and get Generic.
                case SecurableCommandID.SupplierUpdate:
                case SecurableCommandID.SupplierDelete:
                case SecurableCommandID.SupplierDisable:
                case SecurableCommandID.SupplierAddSearch:
                case SecurableCommandID.SupplierDeleteSearch:
                case SecurableCommandID.SupplierDuplicateCheck:
                case SecurableCommandID.SupplierUpdateAttachments:
                case SecurableCommandID.SupplierGradeCheck:
                case SecurableCommandID.SupplierApprove:
                    return SecurableObjectType.Supplier;
                // Mirrors the customer self split: both supplier self commands resolve to
                // SupplierSelf, each through its own return.
                case SecurableCommandID.SupplierSelfUpdate:
                    return SecurableObjectType.SupplierSelf;
                case SecurableCommandID.SupplierSelfSave:
                    return SecurableObjectType.SupplierSelf;

                // People

                case SecurableCommandID.PersonAdd:
                // The Person type covers both admin edits and self saves, including PersonSelfSave
                // and PersonCheckDefunctSelf, unlike the customer and supplier self commands,
                // which have their own types. Password reset, unlock, import and the lock command
                // fall to Generic.
                case SecurableCommandID.PersonUpdate:
                case SecurableCommandID.PersonUpdateAndReturnDataPortal:
                case SecurableCommandID.PersonDelete:
                case SecurableCommandID.PersonSelfSave:
                case SecurableCommandID.PersonSelfSaveAndReturnDataPortal:
                case SecurableCommandID.PersonCheckDefunct:
                case SecurableCommandID.PersonCheckDefunctSelf:
                case SecurableCommandID.PersonCheckDuplication:
                case SecurableCommandID.PersonIsLdapMaintained:
                case SecurableCommandID.PersonDisable:
                case SecurableCommandID.PersonSave:
                    return SecurableObjectType.Person;
                // Groups of ad hoc attributes are a separate type from individual attributes.
                // AdhocAttributeGroupDelete is listed here, but AdhocAttributeDelete is not and
                // falls to Generic.
                case SecurableCommandID.AdhocAttributeGroupAdd:
                case SecurableCommandID.AdhocAttributeGroupUpdate:
                case SecurableCommandID.AdhocAttributeGroupDelete:
                    return SecurableObjectType.AdhocAttributeGroup;
                // Only add and update give Contact; ContactDelete, ContactSetInactive,
                // ContactMerge and ContactDuplicateCheck resolve to Generic.
                case SecurableCommandID.ContactAdd:
                case SecurableCommandID.ContactUpdate:
                    return SecurableObjectType.Contact;
                case SecurableCommandID.AdhocAttributeAdd:
                case SecurableCommandID.AdhocAttributeUpdate:
                    return SecurableObjectType.AdhocAttribute;
                // Managing a person's current location is its own type, separate from Person,
                // while the module table keeps it in Contact.
                case SecurableCommandID.PersonManageCurrentLocation:
                    return SecurableObjectType.CurrentLocation;
                // Publishing the person list and label printing are classed as Administration
                // objects, but the module table places both under Contact, which the obsolete
                // filter labels "People".
                case SecurableCommandID.PersonListPublish:
                case SecurableCommandID.LabelPrinting:
                    return SecurableObjectType.Administration;

                // Document Distribution

                case SecurableCommandID.DocDistroListDetailsAdd:
                // Items on a distribution list, including issue, recall, reissue and withdraw, use
                // the detail type. The list itself, schedules, recipients and acknowledgements
                // each get their own type below. Print, export, email, reminder, transmittal and
                // schedule delete are not listed and fall to Generic.
                case SecurableCommandID.DocDistroListDetailsUpdate:
                case SecurableCommandID.DocDistroListDetailsDelete:
                case SecurableCommandID.DocDistroListDetailsDetailsCheck:
                case SecurableCommandID.DocDistroListDetailsDuplicateCheck:
                case SecurableCommandID.DocDistroListDetailsIssue:
                case SecurableCommandID.DocDistroListDetailsRecall:
                case SecurableCommandID.DocDistroListDetailsReissue:
                case SecurableCommandID.DocDistroListDetailsWithdraw:
                case SecurableCommandID.DocDistroListDetailsStatusCheck:
                case SecurableCommandID.DocDistroListDetailsDueDateCheck:
                case SecurableCommandID.DocDistroListDetailsUpdateAttachments:
                    return SecurableObjectType.DocDistributionDetail;
                // Each distribution sub-entity has its own type. Only add, update and, where
                // listed, delete are mapped; the matching read commands resolve to Generic.
                case SecurableCommandID.DocDistroListAdd:
                case SecurableCommandID.DocDistroListUpdate:
                case SecurableCommandID.DocDistroListDelete:
                    return SecurableObjectType.DocDistributionList;
                case SecurableCommandID.DocDistroScheduleAdd:
                case SecurableCommandID.DocDistroScheduleUpdate:
                    return SecurableObjectType.DocDistributionSchedule;
                case SecurableCommandID.DocDistroRecipientAdd:
                case SecurableCommandID.DocDistroRecipientUpdate:
                case SecurableCommandID.DocDistroRecipientDelete:
                    return SecurableObjectType.DocDistributionRecipient;
                case SecurableCommandID.DocDistroAcknowledgementAdd:
                case SecurableCommandID.DocDistroAcknowledgementUpdate:
                    return SecurableObjectType.DocDistributionAcknowledgement;

                // Focus reports

                case SecurableCommandID.DynamicReportAdd:
                // Report definition edits, copying, publishing, scheduling and favourites share
                // DynamicReport. DynamicReportRun and ReportExport are not listed, so running or
                // exporting a report is classed as Generic.
                case SecurableCommandID.DynamicReportUpdate:
                case SecurableCommandID.DynamicReportDelete:
                case SecurableCommandID.DynamicReportSecurityUpdate:
                case SecurableCommandID.DynamicReportCopy:
                case SecurableCommandID.DynamicReportPublish:
                case SecurableCommandID.DynamicReportSchedule:
                case SecurableCommandID.DynamicReportUnschedule:
                case SecurableCommandID.DynamicReportFavouriteAdd:
                case SecurableCommandID.DynamicReportFavouriteRemove:
                    return SecurableObjectType.DynamicReport;
                // Only updates to folders, and add and update for restrictions and queries, have
                // their own types. The add, delete and security-update commands for these are not
                // listed and resolve to Generic.
                case SecurableCommandID.ReportFolderUpdate:
                    return SecurableObjectType.ReportFolder;
                case SecurableCommandID.ReportRestrictionAdd:
                case SecurableCommandID.ReportRestrictionUpdate:
                    return SecurableObjectType.ReportRestriction;
                case SecurableCommandID.ReportQueryAdd:
                case SecurableCommandID.ReportQueryUpdate:
                    return SecurableObjectType.ReportQuery;

                // Risk assessments and their controls share the RiskAssessment type. RiskRead, the
                // RiskCategory commands, RiskMatrixUpdate and RiskAssessmentLockForEdit resolve to
                // Generic.
                case SecurableCommandID.RiskAssessmentAdd:
                case SecurableCommandID.RiskAssessmentUpdate:
                case SecurableCommandID.RiskAssessmentDelete:
                case SecurableCommandID.RiskAssessmentReview:
                case SecurableCommandID.RiskAssessmentApprove:
                case SecurableCommandID.RiskAssessmentReject:
                case SecurableCommandID.RiskAssessmentUpdateAttachments:
                case SecurableCommandID.RiskAssessmentMarkComplete:
                case SecurableCommandID.RiskAssessmentStatusCheck:
                case SecurableCommandID.RiskControlAdd:
                case SecurableCommandID.RiskControlUpdate:
                case SecurableCommandID.RiskControlDelete:
                case SecurableCommandID.RiskAssessmentDueDateCheck:
                case SecurableCommandID.RiskAssessmentClose:
                case SecurableCommandID.RiskAssessmentReopen:
                    return SecurableObjectType.RiskAssessment;

                // Equipment lifecycle commands, from issue and return through quarantine, release,
                // retire, reinstate and transfer, share one type. EquipmentLockCheck is listed but
                // EquipmentLockForEdit is not, so the latter gets Generic. Read, export, import,
                // print and history are likewise Generic.
                case SecurableCommandID.EquipmentAdd:
                case SecurableCommandID.EquipmentUpdate:
                case SecurableCommandID.EquipmentDelete:
                case SecurableCommandID.EquipmentDisable:
                case SecurableCommandID.EquipmentEnable:
                case SecurableCommandID.EquipmentUpdateAttachments:
                case SecurableCommandID.EquipmentDuplicateCheck:
                case SecurableCommandID.EquipmentStatusCheck:
                case SecurableCommandID.EquipmentIssue:
                case SecurableCommandID.EquipmentReturn:
                case SecurableCommandID.EquipmentQuarantine:
                case SecurableCommandID.EquipmentRelease:
                case SecurableCommandID.EquipmentRetire:
                case SecurableCommandID.EquipmentReinstate:
                case SecurableCommandID.EquipmentTransfer:
                case SecurableCommandID.EquipmentOwnerCheck:
                case SecurableCommandID.EquipmentSerialNumberCheck:
                case SecurableCommandID.EquipmentLockCheck:
                    return SecurableObjectType.Equipment;
                // Calibration records are separate from the equipment they belong to.
                // EquipmentCalibrationLockForEdit is listed here, unlike the equipment-level lock
                // command.
                case SecurableCommandID.EquipmentCalibrationAdd:
                case SecurableCommandID.EquipmentCalibrationUpdate:
                case SecurableCommandID.EquipmentCalibrationDelete:
                case SecurableCommandID.EquipmentCalibrationReview:
                case SecurableCommandID.EquipmentCalibrationApprove:
                case SecurableCommandID.EquipmentCalibrationReject:
                case SecurableCommandID.EquipmentCalibrationMarkComplete:
                case SecurableCommandID.EquipmentCalibrationUpdateAttachments:
                case SecurableCommandID.EquipmentCalibrationDueDateCheck:
                case SecurableCommandID.EquipmentCalibrationStatusCheck:
                case SecurableCommandID.EquipmentCalibrationResultCheck:
                case SecurableCommandID.EquipmentCalibrationCertificateCheck:
                case SecurableCommandID.EquipmentCalibrationLockForEdit:
                    return SecurableObjectType.EquipmentCalibration;
                // Equipment types are kept apart from equipment; EquipmentTypeRead is not listed
                // and falls to Generic.
                case SecurableCommandID.EquipmentTypeAdd:
                case SecurableCommandID.EquipmentTypeUpdate:
                case SecurableCommandID.EquipmentTypeDelete:
                case SecurableCommandID.EquipmentTypeDuplicateCheck:
                case SecurableCommandID.EquipmentTypeDisable:
                    return SecurableObjectType.EquipmentType;
                // Locations and maintenance records each get their own type for add and update
                // only. Their delete and read commands resolve to Generic.
                case SecurableCommandID.EquipmentLocationAdd:
                case SecurableCommandID.EquipmentLocationUpdate:
                    return SecurableObjectType.EquipmentLocation;
                case SecurableCommandID.EquipmentMaintenanceAdd:
                case SecurableCommandID.EquipmentMaintenanceUpdate:
                    return SecurableObjectType.EquipmentMaintenance;

                // SystemConfigurationManage is the only command that yields SystemConfiguration,
                // and it also has a module of the same name below.
                case SecurableCommandID.SystemConfigurationManage:
                    return SecurableObjectType.SystemConfiguration;

                // Any command not matched above, including every read, lock-release, caption,
                // format, hyperlink and email command, comes back as Generic. A newly added enum
                // member therefore gets Generic until it is given a case here, and nothing fails
                // at compile time.
                default:
                    return SecurableObjectType.Generic;
            }
        }

        /// <summary>
        /// Returns the module a command belongs to, grouping mostly by name prefix with some
        /// exceptions. Lock, post-operation and UI-format commands go to Core whatever their
        /// prefix, and product commands go to Documents. Commands not listed fall to AuditTrail.
        /// The result can be passed to the obsolete filter method above to get an English label.
        /// </summary>
        public static ModuleKey GetSecurableCommandModuleID(SecurableCommandID commandID)
        {
            // As in the object-type switch, each command can appear only once. For example,
            // RegisterEntryLockForEdit is listed only under Core, so it cannot also sit with the
            // other RegisterEntry commands in AuditTransaction.
            switch (commandID)
            {
                // These two commands return the same value as the default. They are listed
                // explicitly, but removing them would not change the result.
                case SecurableCommandID.AccessRightsList:
                case SecurableCommandID.AuditTrailRead:
                    return ModuleKey.AuditTrail;

                // Ad hoc email is placed in Admin, while saving an email template belongs to the
                // separate Email module.
                case SecurableCommandID.EmailAdHoc:
                    return ModuleKey.Admin;

                // Core collects shared plumbing from several areas: post-operation hooks, lock and
                // unlock commands, captions, column and row formats, hyperlinks, and the customer
                // and supplier grade-add commands. The matching grade update and delete commands
                // go to the Customers and Suppliers modules, so one grade feature is split across
                // two modules.
                case SecurableCommandID.TransactionSetPostOperation:
                case SecurableCommandID.TransactionLockRelease:
                case SecurableCommandID.RegisterEntryLockForEdit:
                case SecurableCommandID.CaptionAdd:
                case SecurableCommandID.CaptionUpdate:
                case SecurableCommandID.CaptionDelete:
                case SecurableCommandID.ColumnFormatAdd:
                case SecurableCommandID.ColumnFormatUpdate:
                case SecurableCommandID.RowFormatAdd:
                case SecurableCommandID.RowFormatUpdate:
                case SecurableCommandID.DocTransactionLockForEdit:
                case SecurableCommandID.DocTransactionUnlock:
                case SecurableCommandID.CustomerGradeAdd:
                case SecurableCommandID.CustomerSetPostOperation:
                case SecurableCommandID.CustomerLockForEdit:
                case SecurableCommandID.PersonItemSetPostOperation:
                case SecurableCommandID.PersonLockForEdit:
                case SecurableCommandID.SupplierGradeAdd:
                case SecurableCommandID.SupplierSetPostOperation:
                case SecurableCommandID.HyperlinkSave:
                case SecurableCommandID.HyperlinkDelete:
                case SecurableCommandID.RiskAssessmentLockForEdit:
                case SecurableCommandID.EquipmentLockForEdit:
                    return ModuleKey.Core;

                // Data-message add, delete and update form their own module, which the obsolete
                // filter shows as "Any".
                case SecurableCommandID.DataMessageAdd:
                case SecurableCommandID.DataMessageDelete:
                case SecurableCommandID.DataMessageUpdate:
                    return ModuleKey.DataMessage;

                // Saving email templates is the only command in the Email module.
                case SecurableCommandID.EmailSaveTemplate:
                    return ModuleKey.Email;

                // The Audits module covers schedules, plans, actions, self reviews, observations
                // and services reports. Of these, only the AuditPlan commands have their own
                // object type above. AuditScheduleStatusTransitionCheckcs is matched by that exact
                // member name.
                case SecurableCommandID.AuditScheduleAdd:
                case SecurableCommandID.AuditScheduleUpdate:
                case SecurableCommandID.AuditScheduleDelete:
                case SecurableCommandID.AuditScheduleUpdateStatus:
                case SecurableCommandID.AuditScheduleUpdateAttachments:
                case SecurableCommandID.AuditPlanAdd:
                case SecurableCommandID.AuditActionAdd:
                case SecurableCommandID.AuditActionUpdate:
                case SecurableCommandID.AuditActionDelete:
                case SecurableCommandID.AuditActionAcknowledge:
                case SecurableCommandID.AuditActionReviewStatus:
                case SecurableCommandID.AuditActionUpdateAttachments:
                case SecurableCommandID.AuditPlanAuthorise:
                case SecurableCommandID.AuditPlanUpdate:
                case SecurableCommandID.AuditPlanReview:
                case SecurableCommandID.AuditPlanApproveStatus:
                case SecurableCommandID.AuditPlanDateRangeCheck:
                case SecurableCommandID.AuditScheduleCacheCheck:
                case SecurableCommandID.AuditPlanStartedCheck:
                case SecurableCommandID.AuditScheduleAuditorCheck:
                case SecurableCommandID.AuditScheduleLocationProcessesCheck:
                case SecurableCommandID.AuditPlanAuthorisedCheck:
                case SecurableCommandID.AuditScheduleStatusTransitionCheckcs:
                case SecurableCommandID.AuditActionMarkComplete:
                case SecurableCommandID.AuditActionRejected:
                case SecurableCommandID.AuditActionApproveStatus:
                case SecurableCommandID.AuditSelfAddReview:
                case SecurableCommandID.AuditSelfAddReviewArea:
                case SecurableCommandID.AuditSelfAddReviewProcess:
                case SecurableCommandID.AuditSelfSubmitReview:
                case SecurableCommandID.AuditObservationAddObs:
                case SecurableCommandID.AuditObservationRaiseObs:
                case SecurableCommandID.AuditObservationRejectObs:
                case SecurableCommandID.AuditServicesReportSignOff:
                case SecurableCommandID.AuditServicesReportAccept:
                case SecurableCommandID.AuditServicesReportReject:
                case SecurableCommandID.AuditServicesReportStatusCheck:
                    return ModuleKey.Audits;

                // AuditTransaction takes the register-entry and complaint commands, and also both
                // customer and supplier preventive-action commands, so those do not count toward
                // the Customers or Suppliers modules. RegisterEntryLockForEdit is not here; it is
                // listed under Core.
                case SecurableCommandID.RegisterEntryRead:
                case SecurableCommandID.ComplaintCategoryAdd:
                case SecurableCommandID.ComplaintCategoryUpdate:
                case SecurableCommandID.ComplaintCategoryDelete:
                case SecurableCommandID.ComplaintTypeAdd:
                case SecurableCommandID.ComplaintTypeUpdate:
                case SecurableCommandID.ComplaintTypeDelete:
                case SecurableCommandID.ComplaintSourceUpdate:
                case SecurableCommandID.RegisterEntryAdd:
                case SecurableCommandID.RegisterEntrySave:
                case SecurableCommandID.RegisterEntryDelete:
                case SecurableCommandID.RegisterEntryUpdateStatus:
                case SecurableCommandID.RegisterEntryReview:
                case SecurableCommandID.RegisterEntryMarkComplete:
                case SecurableCommandID.RegisterEntryRejected:
                case SecurableCommandID.RegisterEntryApproveStatus:
                case SecurableCommandID.RegisterEntryAuditPopulate:
                case SecurableCommandID.RegisterEntryAuditCheck:
                case SecurableCommandID.RegisterEntryDueDateCheck:
                case SecurableCommandID.RegisterEntryUpdateAttachments:
                case SecurableCommandID.ComplaintSaveAttachments:
                case SecurableCommandID.RegisterEntryAssign:
                case SecurableCommandID.RegisterEntryReopen:
                case SecurableCommandID.RegisterEntryPrint:
                case SecurableCommandID.RegisterEntryCloseOut:
                case SecurableCommandID.RegisterEntryEscalate:
                case SecurableCommandID.RegisterEntryAcknowledge:
                case SecurableCommandID.RegisterEntryExport:
                case SecurableCommandID.CustomerPreventiveActionMarkComplete:
                case SecurableCommandID.CustomerPreventiveActionUpdate:
                case SecurableCommandID.CustomerPreventiveActionPopulate:
                case SecurableCommandID.CustomerPreventiveActionCheck:
                case SecurableCommandID.CustomerPreventiveActionReject:
                case SecurableCommandID.CustomerPreventiveActionApproveStatus:
                case SecurableCommandID.SupplierPreventiveActionMarkComplete:
                case SecurableCommandID.SupplierPreventiveActionUpdate:
                case SecurableCommandID.SupplierPreventiveActionPopulate:
                case SecurableCommandID.SupplierPreventiveActionCheck:
                case SecurableCommandID.SupplierPreventiveActionReject:
                case SecurableCommandID.CustomerPreventiveActionBack:
                case SecurableCommandID.CustomerPreventiveActionSaveAttachments:
                case SecurableCommandID.SupplierPreventiveActionBack:
                case SecurableCommandID.SupplierPreventiveActionApproveStatus:
                case SecurableCommandID.SupplierPreventiveActionSaveAttachments:
                case SecurableCommandID.RegisterEntryEmail:
                case SecurableCommandID.RegisterEntryLinkAdd:
                case SecurableCommandID.RegisterEntryLinkDelete:
                case SecurableCommandID.RegisterEntryNoteAdd:
                case SecurableCommandID.RegisterEntryNoteDelete:
                case SecurableCommandID.RegisterEntryHistoryRead:
                case SecurableCommandID.RegisterEntryExcessiveModification:
                    return ModuleKey.AuditTransaction;

                // The Contact module spans people, contacts, ad hoc attributes, LDAP loads,
                // authentication domains, password reset, unlock, import, label printing and
                // publishing the person list. Several of these have different object types above,
                // such as Administration, CurrentLocation, AdhocAttribute or Generic, but they all
                // share this one module.
                case SecurableCommandID.ContactDelete:
                case SecurableCommandID.ContactSetInactive:
                case SecurableCommandID.PersonSet:
                case SecurableCommandID.PersonList:
                case SecurableCommandID.LoadLdapUsers:
                case SecurableCommandID.LoadAuthenticationDomains:
                case SecurableCommandID.PersonRead:
                case SecurableCommandID.PersonAdd:
                case SecurableCommandID.PersonUpdate:
                case SecurableCommandID.PersonUpdateAndReturnDataPortal:
                case SecurableCommandID.PersonListPublish:
                case SecurableCommandID.LabelPrinting:
                case SecurableCommandID.PersonDelete:
                case SecurableCommandID.PersonManageCurrentLocation:
                case SecurableCommandID.PersonSelfSave:
                case SecurableCommandID.PersonSelfSaveAndReturnDataPortal:
                case SecurableCommandID.PersonCheckDefunct:
                case SecurableCommandID.PersonCheckDefunctSelf:
                case SecurableCommandID.AdhocAttributeGroupAdd:
                case SecurableCommandID.AdhocAttributeGroupUpdate:
                case SecurableCommandID.PersonCheckDuplication:
                case SecurableCommandID.ContactAdd:
                case SecurableCommandID.ContactUpdate:
                case SecurableCommandID.PersonIsLdapMaintained:
                case SecurableCommandID.AdhocAttributeAdd:
                case SecurableCommandID.AdhocAttributeUpdate:
                case SecurableCommandID.PersonDisable:
                case SecurableCommandID.PersonSave:
                case SecurableCommandID.AdhocAttributeGroupDelete:
                case SecurableCommandID.AdhocAttributeDelete:
                case SecurableCommandID.AdhocAttributeCheckDuplicate:
                case SecurableCommandID.PersonPasswordReset:
                case SecurableCommandID.PersonUnlock:
                case SecurableCommandID.PersonExcessiveModification:
                case SecurableCommandID.ContactDuplicateCheck:
                case SecurableCommandID.ContactMerge:
                case SecurableCommandID.PersonImport:
                    return ModuleKey.Contact;

                // Suppliers covers supplier records, self service, grades except GradeAdd,
                // supplied products, service agreements and review meetings. Supplier preventive
                // actions and SupplierSetPostOperation are listed in other modules.
                case SecurableCommandID.SupplierRead:
                case SecurableCommandID.SupplierGradeUpdate:
                case SecurableCommandID.SupplierGradeDelete:
                case SecurableCommandID.SupplierAdd:
                case SecurableCommandID.SupplierUpdate:
                case SecurableCommandID.SupplierSelfSave:
                case SecurableCommandID.SupplierSelfUpdate:
                case SecurableCommandID.SupplierDelete:
                case SecurableCommandID.SupplierDisable:
                case SecurableCommandID.SupplierAddSearch:
                case SecurableCommandID.SupplierDeleteSearch:
                case SecurableCommandID.SupplierDuplicateCheck:
                case SecurableCommandID.SupplierUpdateAttachments:
                case SecurableCommandID.SupplierGradeCheck:
                case SecurableCommandID.SuppliedProductDelete:
                case SecurableCommandID.SupplierApprove:
                case SecurableCommandID.SuppliedProductAdd:
                case SecurableCommandID.SuppliedProductUpdate:
                case SecurableCommandID.SupplierServiceAgreementAdd:
                case SecurableCommandID.SupplierServiceAgreementUpdate:
                case SecurableCommandID.SupplierServiceAgreementDisable:
                case SecurableCommandID.SupplierServiceAgreementCheck:
                case SecurableCommandID.SupplierReviewMeetAdd:
                case SecurableCommandID.SupplierReviewMeetUpdate:
                case SecurableCommandID.SupplierReviewMeetDelete:
                case SecurableCommandID.SupplierReviewMeetCheck:
                    return ModuleKey.Suppliers;

                // Documents also absorbs product and component-type commands, which have their own
                // object types above. DocTransactionLockForEdit and DocTransactionUnlock are not
                // here; they are listed under Core.
                case SecurableCommandID.DocumentRead:
                case SecurableCommandID.DemoDocRevDisableAll:
                case SecurableCommandID.DocTemplateRead:
                case SecurableCommandID.DocumentComponentItemAdd:
                case SecurableCommandID.DocumentComponentItemUpdate:
                case SecurableCommandID.DocumentComponentItemDelete:
                case SecurableCommandID.DocRegRead:
                case SecurableCommandID.DocTransactionAdd:
                case SecurableCommandID.DocTransactionUpdate:
                case SecurableCommandID.DocTransactionRelease:
                case SecurableCommandID.DocTransactionDelete:
                case SecurableCommandID.DocTransactionReview:
                case SecurableCommandID.DocTransactionCheck:
                case SecurableCommandID.DocTransactionApprove:
                case SecurableCommandID.DocTransactionVetDocument:
                case SecurableCommandID.RevisionAdd:
                case SecurableCommandID.RevisionAuthorisableAuthorise:
                case SecurableCommandID.DocTransactionNewAudit:
                case SecurableCommandID.DocTransactionQualityReject:
                case SecurableCommandID.DocTemplateAddTemplate:
                case SecurableCommandID.DocTemplateCheckIn:
                case SecurableCommandID.DocTransactionUpdateAttachments:
                case SecurableCommandID.DocTransactionFileCheck:
                case SecurableCommandID.DocTransactionEditorCheck:
                case SecurableCommandID.DocTransactionEngineerCheck:
                case SecurableCommandID.DocTransactionQualityCheck:
                case SecurableCommandID.DocFeedbackAdd:
                case SecurableCommandID.DocFeedbackUpdate:
                case SecurableCommandID.DocFeedbackDelete:
                case SecurableCommandID.DocFeedbackUpdateStatus:
                case SecurableCommandID.DocFeedbackSubmit:
                case SecurableCommandID.DocFeedbackUpdateFileRef:
                case SecurableCommandID.DocFeedbackUpdateAttachments:
                case SecurableCommandID.DocFeedbackRead:
                case SecurableCommandID.DocFeedbackSignOff:
                case SecurableCommandID.DocFeedbackAccepted:
                case SecurableCommandID.DocTemplateCheckTemplateType:
                case SecurableCommandID.DocTemplateDelete:
                case SecurableCommandID.DocTemplateCheckStatus:
                case SecurableCommandID.DocFeedbackReject:
                case SecurableCommandID.DocFeedbackCloseout:
                case SecurableCommandID.DocRegUpdate:
                case SecurableCommandID.DocumentTransactionComponentInstall:
                case SecurableCommandID.DocumentTransactionComponentRemove:
                case SecurableCommandID.ProductAdd:
                case SecurableCommandID.ProductUpdate:
                case SecurableCommandID.ProductUpdateDuplicateCheck:
                case SecurableCommandID.ProductDelete:
                case SecurableCommandID.DocTransactionWithdraw:
                case SecurableCommandID.DocTransactionSupersede:
                case SecurableCommandID.DocTransactionReinstate:
                case SecurableCommandID.DocumentOpenRevision:
                case SecurableCommandID.DocumentComponentTypeAdd:
                case SecurableCommandID.DocumentComponentTypeUpdate:
                case SecurableCommandID.DocumentComponentTypeDelete:
                case SecurableCommandID.DocTransactionArchive:
                case SecurableCommandID.DocTransactionRestore:
                case SecurableCommandID.DocTransactionCopy:
                case SecurableCommandID.DocTransactionPrint:
                case SecurableCommandID.DocTransactionEmail:
                case SecurableCommandID.DocFeedbackEmail:
                case SecurableCommandID.RevisionAuthorisableRevise:
                case SecurableCommandID.DocTransactionExcessiveModification:
                    return ModuleKey.Documents;

                // Mirrors the supplier group: records, self service, grade update and delete,
                // service agreements and review meetings. CustomerLockForEdit, CustomerGradeAdd
                // and CustomerSetPostOperation go to Core.
                case SecurableCommandID.CustomerRead:
                case SecurableCommandID.CustomerGradeUpdate:
                case SecurableCommandID.CustomerGradeDelete:
                case SecurableCommandID.CustomerAdd:
                case SecurableCommandID.CustomerUpdate:
                case SecurableCommandID.CustomerSelfSave:
                case SecurableCommandID.CustomerSelfUpdate:
                case SecurableCommandID.CustomerDelete:
                case SecurableCommandID.CustomerDisable:
                case SecurableCommandID.CustomerAddSearch:
                case SecurableCommandID.CustomerDeleteSearch:
                case SecurableCommandID.CustomerDuplicateCheck:
                case SecurableCommandID.CustomerUpdateAttachments:
                case SecurableCommandID.CustomerServiceAgreementAdd:
                case SecurableCommandID.CustomerServiceAgreementUpdate:
                case SecurableCommandID.CustomerServiceAgreementDisable:
                case SecurableCommandID.CustomerServiceAgreementCheck:
                case SecurableCommandID.CustomerServicesReviewMeetAdd:
                case SecurableCommandID.CustomerServicesReviewMeetUpdate:
                case SecurableCommandID.CustomerServicesReviewMeetDelete:
                    return ModuleKey.Customers;

                // Every DocDistro command in this table maps to DocumentDistribution, including
                // read, print, export, email, reminder, label printing and transmittals, many of
                // which have no object type of their own above.
                case SecurableCommandID.DocDistroListRead:
                case SecurableCommandID.DocDistroRecipientAdd:
                case SecurableCommandID.DocDistroListAdd:
                case SecurableCommandID.DocDistroListUpdate:
                case SecurableCommandID.DocDistroListDetailsAdd:
                case SecurableCommandID.DocDistroRecipientUpdate:
                case SecurableCommandID.DocDistroRecipientDelete:
                case SecurableCommandID.DocDistroPrint:
                case SecurableCommandID.DocDistroListDetailsUpdate:
                case SecurableCommandID.DocDistroListDetailsDelete:
                case SecurableCommandID.DocDistroExport:
                case SecurableCommandID.DocDistroListDetailsDetailsCheck:
                case SecurableCommandID.DocDistroListDetailsDuplicateCheck:
                case SecurableCommandID.DocDistroListDetailsIssue:
                case SecurableCommandID.DocDistroListDetailsRecall:
                case SecurableCommandID.DocDistroAcknowledgementAdd:
                case SecurableCommandID.DocDistroAcknowledgementUpdate:
                case SecurableCommandID.DocDistroAcknowledgementRead:
                case SecurableCommandID.DocDistroListDetailsReissue:
                case SecurableCommandID.DocDistroListDetailsWithdraw:
                case SecurableCommandID.DocDistroEmail:
                case SecurableCommandID.DocDistroReminder:
                case SecurableCommandID.DocDistroHistoryRead:
                case SecurableCommandID.DocDistroLabelPrinting:
                case SecurableCommandID.DocDistroCopyNumberCheck:
                case SecurableCommandID.DocDistroTransmittalAdd:
                case SecurableCommandID.DocDistroTransmittalUpdate:
                case SecurableCommandID.DocDistroListDetailsStatusCheck:
                case SecurableCommandID.DocDistroListDetailsDueDateCheck:
                case SecurableCommandID.DocDistroListDelete:
                case SecurableCommandID.DocDistroScheduleAdd:
                case SecurableCommandID.DocDistroScheduleUpdate:
                case SecurableCommandID.DocDistroListDetailsUpdateAttachments:
                case SecurableCommandID.DocDistroScheduleDelete:
                    return ModuleKey.DocumentDistribution;

                // Reporting holds report definitions, running, folders, queries, restrictions,
                // scheduling, export and favourites. The dashboard commands are kept in their own
                // module below.
                case SecurableCommandID.DynamicReportAdd:
                case SecurableCommandID.DynamicReportUpdate:
                case SecurableCommandID.DynamicReportDelete:
                case SecurableCommandID.DynamicReportSecurityUpdate:
                case SecurableCommandID.DynamicReportRun:
                case SecurableCommandID.DynamicReportCopy:
                case SecurableCommandID.ReportQueryAdd:
                case SecurableCommandID.ReportFolderUpdate:
                case SecurableCommandID.DynamicReportPublish:
                case SecurableCommandID.ReportRestrictionAdd:
                case SecurableCommandID.ReportRestrictionUpdate:
                case SecurableCommandID.ReportRestrictionDelete:
                case SecurableCommandID.ReportQueryDelete:
                case SecurableCommandID.ReportQueryUpdate:
                case SecurableCommandID.ReportQuerySecurityUpdate:
                case SecurableCommandID.ReportRestrictionSecurityUpdate:
                case SecurableCommandID.DynamicReportSchedule:
                case SecurableCommandID.DynamicReportUnschedule:
                case SecurableCommandID.ReportFolderAdd:
                case SecurableCommandID.ReportFolderDelete:
                case SecurableCommandID.ReportExport:
                case SecurableCommandID.DynamicReportFavouriteAdd:
                case SecurableCommandID.DynamicReportFavouriteRemove:
                    return ModuleKey.Reporting;

                // EquipmentDashboardRead is placed in Dashboards, not in Equipment, despite its
                // prefix.
                case SecurableCommandID.DashboardUpdate:
                case SecurableCommandID.EquipmentDashboardRead:
                    return ModuleKey.Dashboards;

                // Risk includes category and matrix commands alongside assessments and controls.
                // RiskAssessmentLockForEdit is listed under Core.
                case SecurableCommandID.RiskRead:
                case SecurableCommandID.RiskAssessmentAdd:
                case SecurableCommandID.RiskCategoryAdd:
                case SecurableCommandID.RiskAssessmentUpdate:
                case SecurableCommandID.RiskAssessmentDelete:
                case SecurableCommandID.RiskAssessmentReview:
                case SecurableCommandID.RiskAssessmentApprove:
                case SecurableCommandID.RiskCategoryUpdate:
                case SecurableCommandID.RiskAssessmentReject:
                case SecurableCommandID.RiskAssessmentUpdateAttachments:
                case SecurableCommandID.RiskCategoryDelete:
                case SecurableCommandID.RiskMatrixUpdate:
                case SecurableCommandID.RiskAssessmentMarkComplete:
                case SecurableCommandID.RiskAssessmentStatusCheck:
                case SecurableCommandID.RiskControlAdd:
                case SecurableCommandID.RiskControlUpdate:
                case SecurableCommandID.RiskControlDelete:
                case SecurableCommandID.RiskAssessmentDueDateCheck:
                case SecurableCommandID.RiskAssessmentClose:
                case SecurableCommandID.RiskAssessmentReopen:
                    return ModuleKey.Risk;

                // Equipment covers equipment, types, calibrations, locations and maintenance,
                // including their read, delete and history commands. EquipmentLockForEdit is
                // listed under Core and EquipmentDashboardRead under Dashboards, so neither
                // appears here.
                case SecurableCommandID.EquipmentRead:
                case SecurableCommandID.EquipmentExport:
                case SecurableCommandID.EquipmentImport:
                case SecurableCommandID.EquipmentPrint:
                case SecurableCommandID.EquipmentLabelPrinting:
                case SecurableCommandID.EquipmentAdd:
                case SecurableCommandID.EquipmentHistoryRead:
                case SecurableCommandID.EquipmentUpdate:
                case SecurableCommandID.EquipmentDelete:
                case SecurableCommandID.EquipmentDisable:
                case SecurableCommandID.EquipmentEnable:
                case SecurableCommandID.EquipmentTypeAdd:
                case SecurableCommandID.EquipmentTypeUpdate:
                case SecurableCommandID.EquipmentTypeDelete:
                case SecurableCommandID.EquipmentTypeDuplicateCheck:
                case SecurableCommandID.EquipmentCalibrationAdd:
                case SecurableCommandID.EquipmentUpdateAttachments:
                case SecurableCommandID.EquipmentDuplicateCheck:
                case SecurableCommandID.EquipmentCalibrationUpdate:
                case SecurableCommandID.EquipmentCalibrationDelete:
                case SecurableCommandID.EquipmentCalibrationReview:
                case SecurableCommandID.EquipmentCalibrationApprove:
                case SecurableCommandID.EquipmentCalibrationReject:
                case SecurableCommandID.EquipmentStatusCheck:
                case SecurableCommandID.EquipmentCalibrationMarkComplete:
                case SecurableCommandID.EquipmentCalibrationUpdateAttachments:
                case SecurableCommandID.EquipmentCalibrationDueDateCheck:
                case SecurableCommandID.EquipmentCalibrationStatusCheck:
                case SecurableCommandID.EquipmentCalibrationResultCheck:
                case SecurableCommandID.EquipmentLocationAdd:
                case SecurableCommandID.EquipmentIssue:
                case SecurableCommandID.EquipmentReturn:
                case SecurableCommandID.EquipmentLocationUpdate:
                case SecurableCommandID.EquipmentQuarantine:
                case SecurableCommandID.EquipmentLocationDelete:
                case SecurableCommandID.EquipmentMaintenanceRead:
                case SecurableCommandID.EquipmentRelease:
                case SecurableCommandID.EquipmentCalibrationRead:
                case SecurableCommandID.EquipmentRetire:
                case SecurableCommandID.EquipmentReinstate:
                case SecurableCommandID.EquipmentTransfer:
                case SecurableCommandID.EquipmentMaintenanceAdd:
                case SecurableCommandID.EquipmentMaintenanceUpdate:
                case SecurableCommandID.EquipmentCalibrationCertificateCheck:
                case SecurableCommandID.EquipmentOwnerCheck:
                case SecurableCommandID.EquipmentMaintenanceDelete:
                case SecurableCommandID.EquipmentTypeRead:
                case SecurableCommandID.EquipmentSerialNumberCheck:
                case SecurableCommandID.EquipmentCalibrationLockForEdit:
                case SecurableCommandID.EquipmentLockCheck:
                case SecurableCommandID.EquipmentTypeDisable:
                    return ModuleKey.Equipment;

                case SecurableCommandID.SystemConfigurationManage:
                    return ModuleKey.SystemConfiguration;

                // Unlisted commands fall back to AuditTrail, the same module returned explicitly
                // for AccessRightsList and AuditTrailRead. A new enum member with no case
                // therefore lands in AuditTrail, and through the obsolete filter it is labelled
                // "General".
                default:
                    return ModuleKey.AuditTrail;
            }
        }

    }
}
