/*
 * Carries a migration version with empty Up and Down, so applying it changes nothing in the data.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_02
{
    [Migration(20110802142822)]
    public class M20110802142822_UpdateAuditSummaryReport : Migration
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
