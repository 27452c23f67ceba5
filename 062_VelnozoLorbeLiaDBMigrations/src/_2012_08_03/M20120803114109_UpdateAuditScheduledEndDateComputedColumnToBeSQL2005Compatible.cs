/*
 * Removes the ScheduledEndDateSearchable column from Audit and then runs the Audits script;
 * because the removal comes first, the old column is already gone when the script runs.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    [Migration(20120803114109)]
    public class M20120803114109_UpdateAuditScheduledEndDateComputedColumnToBeSQL2005Compatible : Migration
    {
        public override void Up()
        {
            Database.RemoveColumn("Audit", "ScheduledEndDateSearchable");
            Database.ExecuteNonQuery(Audits.SAlterAuditTableAddSQL2005CompatibleScheduledEndDateSearchable);
        }

        public override void Down()
        {
        }
    }
}
