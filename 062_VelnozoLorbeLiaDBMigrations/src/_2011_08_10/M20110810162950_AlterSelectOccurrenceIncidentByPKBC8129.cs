/*
 * Runs the OccurrenceIncidentSprocs resource script that alters the select-by-key procedure for
 * occurrence incidents. Down makes no change.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_10
{
    [Migration(20110810162950)]
    public class M20110810162950_AlterSelectOccurrenceIncidentByPKBC8129 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentByPKBC8129);
        }

        public override void Down()
        {
        }
    }
}
