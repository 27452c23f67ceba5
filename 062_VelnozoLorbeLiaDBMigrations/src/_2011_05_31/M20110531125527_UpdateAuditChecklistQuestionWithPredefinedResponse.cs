/*
 * Extends AuditChecklistQuestion for predefined responses. It adds fourteen new columns, then one
 * index on each of the four source and severity ID columns, then foreign keys from those same four
 * columns to yIncidentSourceType and zSeverity. The order matters, since each index and key needs
 * its column to exist first.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_31
{
    /// <summary>
    /// Add predefined response columns to the AuditChecklistQuestion table
    /// </summary>
    [Migration(20110531125527)]
    public class M20110531125527_UpdateAuditChecklistQuestionWithPredefinedResponse : Migration
    {
        /// <summary>
        /// Adds predefined Response columns to the AuditChecklistQuestion table
        /// </summary>
        public override void Up()
        {
            // The false argument is the column's default value, as it is for the two RaiseNC flags
            // below.
            Database.AddColumn("AuditChecklistQuestion"
                                , "UsePredefinedResponse"
                                , DbType.Boolean
                                , false
                );
            // Here 200 is the column size; the No and Partial texts below get 2000.
            Database.AddColumn("AuditChecklistQuestion"
                                , "YesResponseText"
                                , DbType.String
                                , 200
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "AllowEditYesResponseText"
                                , DbType.Boolean
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "NoResponseText"
                                , DbType.String
                                , 2000
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "AllowEditNoResponseText"
                                , DbType.Boolean
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "RaiseNCOnNoResponse"
                                , DbType.Boolean
                                , false
                );
            // Source and severity ID pairs exist once for a No response and once for a Partial
            // response; each is tied to its lookup table further down.
            Database.AddColumn("AuditChecklistQuestion"
                                , "NoResponseNCSourceID"
                                , DbType.Int32
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "NoResponseNCSeverityID"
                                , DbType.Int32
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "PartialResponseText"
                                , DbType.String
                                , 2000
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "AllowEditPartialResponseText"
                                , DbType.Boolean
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "RaiseNCOnPartialResponse"
                                , DbType.Boolean
                                , false
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "PartialResponseNCSourceID"
                                , DbType.Int32
                );
            Database.AddColumn("AuditChecklistQuestion"
                                , "PartialResponseNCSeverityID"
                                , DbType.Int32
                );
            // The only new column without an index or foreign key.
            Database.AddColumn("AuditChecklistQuestion"
                , "PredefinedResponseResult"
                , DbType.Int32
            );

            // Index names are scoped to their table in SQL Server, so the BankQuestion migration
            // can reuse these four names.
            Database.ExecuteNonQuery("CREATE INDEX SourceNoResponse ON AuditChecklistQuestion (NoResponseNCSourceID)");
            Database.ExecuteNonQuery("CREATE INDEX SeverityNoResponse ON AuditChecklistQuestion (NoResponseNCSeverityID)");
            Database.ExecuteNonQuery("CREATE INDEX SourcePartialResponse ON AuditChecklistQuestion (PartialResponseNCSourceID)");
            Database.ExecuteNonQuery("CREATE INDEX SeverityPartialResponse ON AuditChecklistQuestion (PartialResponseNCSeverityID)");

            // Each key links one ID column to the ID of yIncidentSourceType or zSeverity, so a
            // value missing from that table is rejected.
            Database.AddForeignKey("SourceNoResponse_AuditChecklistQuestion",
                                   "AuditChecklistQuestion", "NoResponseNCSourceID",
                                   "yIncidentSourceType", "ID");
            Database.AddForeignKey("SeverityNoResponse_AuditChecklistQuestion",
                                   "AuditChecklistQuestion", "NoResponseNCSeverityID",
                                   "zSeverity", "ID");
            Database.AddForeignKey("SourcePartialResponse_AuditChecklistQuestion",
                                   "AuditChecklistQuestion", "PartialResponseNCSourceID",
                                   "yIncidentSourceType", "ID");
            // This constraint name ends in a double n, so any later drop must spell it that way.
            Database.AddForeignKey("SeverityPartialResponse_AuditChecklistQuestionn",
                                   "AuditChecklistQuestion", "PartialResponseNCSeverityID",
                                   "zSeverity", "ID");
        }

        /// <summary>
        /// Empty, so rollback leaves every column, index and key in place.
        /// </summary>
        public override void Down()
        {
        }
    }

}
