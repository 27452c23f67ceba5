/*
 * Alters the routed recipients selection procedure again, this time with a RouteSprocs script,
 * after 20120222145241. It comes before Route.Mandatory is dropped, and Down is empty.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223112452)]
    public class M20120223112452_AlterSelectOccurrenceRoutedRecipients : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(RouteSprocs.SAlterSelectOccurrenceRoutedRecipients_UpdateToRemoveMandatoryFromRoute);
        }

        public override void Down()
        {
            
        }
    }
}
