/*
 * Holds const strings used across the migrations: key names for identifier values, and dotted
 * names for resource sets under the Velnozo.LorbeLia.DBMigrations.Resources namespace.
 */
using Velnozo.LorbeLia.Common.Constants;

namespace Velnozo.LorbeLia.DBMigrations.Resources
{
    /// <summary>
    /// Every member is a const, so each value is copied into the code that uses it at compile time,
    /// and assemblies built against an earlier value keep that value until they are rebuilt.
    /// </summary>
    public class DbResourcesConstants
    {
        /// <summary>
        /// Each of these strings equals its own member name, so renaming a member does not change
        /// the text it yields.
        /// </summary>
        public const string ModuleId = "ModuleId";
        public const string InstanceId = "InstanceId";
        public const string ReminderOptionsId = "ReminderOptionsId";
        public const string AuthenticationSettingsId = "AuthenticationSettingsId";
        public const string CorrespondenceId = "CorrespondenceId";
        public const string ModuleAttachmentOptionsId = "ModuleAttachmentOptionsId";

        /// <summary>
        /// Each base name is the namespace Velnozo.LorbeLia.DBMigrations.Resources followed by one
        /// segment; changing a value changes the name callers look up, while the member names stay
        /// the same.
        /// </summary>
        public const string ActionsAndControlsMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ActionsAndControls";
        public const string AdminResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Admin";
        public const string AttachmentsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Attachments";
        public const string AuditScheduleResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.AuditSchedule";
        public const string ChangeRequestResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ChangeRequest";
        public const string ContactMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Contact";
        public const string DocumentMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Documents";
        public const string DynamicTableMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.DynamicTable";
        public const string DynamicTableFormNoteMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.DynamicTableFormNote";
        public const string EscalationMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Escalation";
        public const string EventEvaluationMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.EventEvaluation";
        public const string ExternalAuditMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ExternalAudit";
        /// <summary>
        /// Unlike its neighbours, this member name has no MigrationsResourceFileBase suffix, though
        /// its value follows the same namespace-plus-segment pattern as the rest.
        /// </summary>
        public const string JobRolesBase = @"Velnozo.LorbeLia.DBMigrations.Resources.JobRoles";
        public const string MetadataMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Metadata";
        /// <summary>
        /// This is a separate resource set from the Metadata base above; the metadata migration in
        /// the 2012_08_03 folder reads its value from Resources.Metadata20120803 rather than the
        /// plain Metadata resources.
        /// </summary>
        public const string MetadataMigrationsResourceFileBase20120803 = @"Velnozo.LorbeLia.DBMigrations.Resources.Metadata20120803";
        public const string OccurrenceMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Occurrence";
        public const string PublicationMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Publication";
        public const string RelationshipRegulationMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.RelationshipRegulation";
        public const string ReportTypeMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ReportType";
        public const string ResourceQueryMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ResourceQuery";
        public const string ScopeItemMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ScopeItem";
        public const string ScopeTemplateMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.ScopeTemplate";
        public const string SearchReminderMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.SearchReminder";
        public const string SectionMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Section";
        public const string SecurityMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Security";
        public const string TrainingMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Training";
        public const string UserTaskMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.UserTask";
        public const string WorkflowMigrationsResourceFileBase = @"Velnozo.LorbeLia.DBMigrations.Resources.Workflow";
    }
}
