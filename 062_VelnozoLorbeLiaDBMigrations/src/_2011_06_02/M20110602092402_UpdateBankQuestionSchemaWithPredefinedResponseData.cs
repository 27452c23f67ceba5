/*
 * Gives BankQuestion the predefined response columns that AuditChecklistQuestion received, except
 * PredefinedResponseResult. It adds thirteen columns, then four indexes, then four foreign keys
 * from the source and severity IDs to yIncidentSourceType and zSeverity. Each index and key
 * depends on its column being added first.
 */
using System;
using System.Data;
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602092402)]
    public class M20110602092402_UpdateBankQuestionSchemaWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            // false is the default value here and on the two RaiseNC flags; 200 and 2000 below are
            // column sizes.
            Database.AddColumn("BankQuestion", "UsePredefinedResponse", DbType.Boolean, false);
            Database.AddColumn("BankQuestion", "YesResponseText", DbType.String, 200);
            Database.AddColumn("BankQuestion", "AllowEditYesResponseText", DbType.Boolean);
            Database.AddColumn("BankQuestion", "NoResponseText", DbType.String, 2000);
            Database.AddColumn("BankQuestion", "AllowEditNoResponseText", DbType.Boolean);
            Database.AddColumn("BankQuestion", "RaiseNCOnNoResponse", DbType.Boolean, false);
            // No and Partial each get a source ID and a severity ID, indexed and linked below.
            Database.AddColumn("BankQuestion", "NoResponseNCSourceID", DbType.Int32);
            Database.AddColumn("BankQuestion", "NoResponseNCSeverityID", DbType.Int32);
            Database.AddColumn("BankQuestion", "PartialResponseText", DbType.String, 2000);
            Database.AddColumn("BankQuestion", "AllowEditPartialResponseText", DbType.Boolean);
            Database.AddColumn("BankQuestion", "RaiseNCOnPartialResponse", DbType.Boolean, false);
            Database.AddColumn("BankQuestion", "PartialResponseNCSourceID", DbType.Int32);
            Database.AddColumn("BankQuestion", "PartialResponseNCSeverityID", DbType.Int32);
            // These index names match those on AuditChecklistQuestion, which SQL Server allows
            // because index names are unique only within a table.
            Database.ExecuteNonQuery("CREATE INDEX SourceNoResponse ON BankQuestion (NoResponseNCSourceID)");
            Database.ExecuteNonQuery("CREATE INDEX SeverityNoResponse ON BankQuestion (NoResponseNCSeverityID)");
            Database.ExecuteNonQuery("CREATE INDEX SourcePartialResponse ON BankQuestion (PartialResponseNCSourceID)");
            Database.ExecuteNonQuery("CREATE INDEX SeverityPartialResponse ON BankQuestion (PartialResponseNCSeverityID)");

            // Foreign key names carry the _BankQuestion suffix, since constraint names, unlike
            // index names, must be unique across the schema.
            Database.AddForeignKey("SourceNoResponse_BankQuestion",
                                   "BankQuestion", "NoResponseNCSourceID",
                                   "yIncidentSourceType", "ID");
            Database.AddForeignKey("SeverityNoResponse_BankQuestion",
                                   "BankQuestion", "NoResponseNCSeverityID",
                                   "zSeverity", "ID");
            Database.AddForeignKey("SourcePartialResponse_BankQuestion",
                                   "BankQuestion", "PartialResponseNCSourceID",
                                   "yIncidentSourceType", "ID");
            Database.AddForeignKey("SeverityPartialResponse_BankQuestion",
                                   "BankQuestion", "PartialResponseNCSeverityID",
                                   "zSeverity", "ID");
        }

        /// <summary>
        /// Empty, so rollback leaves columns, indexes and keys.
        /// </summary>
        public override void Down()
        {
        }
    }
}
