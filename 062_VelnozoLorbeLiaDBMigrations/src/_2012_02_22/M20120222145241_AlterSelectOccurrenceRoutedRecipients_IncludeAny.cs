/*
 * Runs an OccurrenceIncidentSprocs script against the routed recipients selection procedure.
 * Migration 20120223112452 later alters that procedure again, and Down here is empty.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_22
{
    [Migration(20120222145241)]
    public class M20120222145241_AlterSelectOccurrenceRoutedRecipients_IncludeAny : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SalterSelectOccurrenceRoutedRecipients_IncludeAny);
        }

        public override void Down()
        {
           
        }
    }
}
