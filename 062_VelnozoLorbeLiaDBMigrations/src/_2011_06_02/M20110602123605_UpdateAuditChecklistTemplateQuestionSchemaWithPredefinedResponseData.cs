/*
 * Adds predefined-response columns to AuditChecklistTemplateQuestion, then an index and a
 * foreign-key constraint on each of its four lookup ID columns. The steps must stay in this order:
 * the CREATE INDEX and AddForeignKey calls name columns that must already exist, and each index is
 * built before the constraint on the same column. Yes, No and Partial responses each get a text
 * and an editable flag, and No and Partial also get a raise-NC flag plus source and severity IDs.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602123605)]
    public class M20110602123605_UpdateAuditChecklistTemplateQuestionSchemaWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            // A trailing false is passed as the column default, while a trailing number on a
            // string column is its size: YesResponseText holds up to 200 characters, and the No
            // and Partial texts up to 2000.
            Database.AddColumn("AuditChecklistTemplateQuestion", "UsePredefinedResponse", DbType.Boolean, false);
            Database.AddColumn("AuditChecklistTemplateQuestion", "YesResponseText", DbType.String, 200);
            // No size or default is given for the AllowEdit flags or the ID columns, so they take
            // the provider's settings for that type.
            Database.AddColumn("AuditChecklistTemplateQuestion", "AllowEditYesResponseText", DbType.Boolean);
            Database.AddColumn("AuditChecklistTemplateQuestion", "NoResponseText", DbType.String, 2000);
            Database.AddColumn("AuditChecklistTemplateQuestion", "AllowEditNoResponseText", DbType.Boolean);
            Database.AddColumn("AuditChecklistTemplateQuestion", "RaiseNCOnNoResponse", DbType.Boolean, false);
            Database.AddColumn("AuditChecklistTemplateQuestion", "NoResponseNCSourceID", DbType.Int32);
            Database.AddColumn("AuditChecklistTemplateQuestion", "NoResponseNCSeverityID", DbType.Int32);
            Database.AddColumn("AuditChecklistTemplateQuestion", "PartialResponseText", DbType.String, 2000);
            Database.AddColumn("AuditChecklistTemplateQuestion", "AllowEditPartialResponseText", DbType.Boolean);
            Database.AddColumn("AuditChecklistTemplateQuestion", "RaiseNCOnPartialResponse", DbType.Boolean, false);
            Database.AddColumn("AuditChecklistTemplateQuestion", "PartialResponseNCSourceID", DbType.Int32);
            Database.AddColumn("AuditChecklistTemplateQuestion", "PartialResponseNCSeverityID", DbType.Int32);
            // SQL Server does not index foreign-key columns by itself, so each ID column gets its
            // own index here.
            Database.ExecuteNonQuery("CREATE INDEX SourceNoResponse ON AuditChecklistTemplateQuestion (NoResponseNCSourceID)");
            Database.ExecuteNonQuery("CREATE INDEX SeverityNoResponse ON AuditChecklistTemplateQuestion (NoResponseNCSeverityID)");
            Database.ExecuteNonQuery("CREATE INDEX SourcePartialResponse ON AuditChecklistTemplateQuestion (PartialResponseNCSourceID)");
            Database.ExecuteNonQuery("CREATE INDEX SeverityPartialResponse ON AuditChecklistTemplateQuestion (PartialResponseNCSeverityID)");
            // The arguments are the constraint name, the referencing table and column, then the
            // referenced table and column; a non-null NoResponseNCSourceID must match an existing
            // yIncidentSourceType.ID.
            Database.AddForeignKey("SourceNoResponse_AuditChecklistTemplateQuestion", "AuditChecklistTemplateQuestion", "NoResponseNCSourceID", "yIncidentSourceType", "ID");
            Database.AddForeignKey("SeverityNoResponse_AuditChecklistTemplateQuestion", "AuditChecklistTemplateQuestion", "NoResponseNCSeverityID", "zSeverity", "ID");
            Database.AddForeignKey("SourcePartialResponse_AuditChecklistTemplateQuestion", "AuditChecklistTemplateQuestion", "PartialResponseNCSourceID", "yIncidentSourceType", "ID");
            Database.AddForeignKey("SeverityPartialResponse_AuditChecklistTemplateQuestion", "AuditChecklistTemplateQuestion", "PartialResponseNCSeverityID", "zSeverity", "ID");
        }

        /// <summary>
        /// Down drops nothing, so the columns, indexes and constraints survive a rollback.
        /// </summary>
        public override void Down()
        {
        }
    }
}
