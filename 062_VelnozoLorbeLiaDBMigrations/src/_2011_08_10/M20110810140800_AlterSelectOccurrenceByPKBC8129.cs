/*
 * Runs the Occurrences resource script that alters the select-occurrence-by-key procedure. Down
 * makes no change.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_10
{
    [Migration(20110810140800)]
    public class M20110810140800_AlterSelectOccurrenceByPKBC8129 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Occurrences.SAlterSelectOccurrenceByPKBC8129);
        }

        public override void Down()
        {
        }
    }
}
