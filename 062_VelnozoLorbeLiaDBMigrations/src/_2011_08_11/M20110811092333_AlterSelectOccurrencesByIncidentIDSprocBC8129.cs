/*
 * Runs the Occurrences resource script that alters the select-occurrences-by-incident-ID
 * procedure. Down leaves it in place.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_11
{
    [Migration(20110811092333)]
    public class M20110811092333_AlterSelectOccurrencesByIncidentIDSprocBC8129 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Occurrences.SAlterSelectOccurrencesByIncidentIDBC8129);
        }

        public override void Down()
        {
        }
    }
}
