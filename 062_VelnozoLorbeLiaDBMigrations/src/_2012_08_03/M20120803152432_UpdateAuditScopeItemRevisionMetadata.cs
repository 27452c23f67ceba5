/*
 * Migration 20120803152432 sets the Metadata column of the Metadata table to the Metadata20120803
 * resource value. No filter is passed, unlike the Escalation updates, and Down does nothing.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    [Migration(20120803152432)]
    public class M20120803152432_UpdateAuditScopeItemRevisionMetadata : Migration
    {
        public override void Up()
        {
            Database.Update("Metadata", new string[] { "Metadata" }, new string[] { Resources.Metadata20120803.MetadataUpdateAuditScopeItem });
        }

        public override void Down()
        {
        }
    }
}
