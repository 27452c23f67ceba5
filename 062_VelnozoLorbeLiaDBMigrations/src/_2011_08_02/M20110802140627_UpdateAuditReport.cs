/*
 * Carries a migration version but runs no statements in either direction, so applying it only
 * records the version.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_02
{
    [Migration(20110802140627)]
    public class M20110802140627_UpdateAuditReport : Migration
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
