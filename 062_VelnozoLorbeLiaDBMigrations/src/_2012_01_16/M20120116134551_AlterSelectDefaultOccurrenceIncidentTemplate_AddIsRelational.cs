/*
 * Executes the OccurrenceIncidentSprocs script
 * SAlterSelectDefaultOccurrenceIncidentTemplate_AddIsRelational against the database.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_16
{
    /// <summary>
    /// This version follows 20120116132448, so the IsRelational column already exists.
    /// </summary>
    [Migration(20120116134551)]
    public class M20120116134551_AlterSelectDefaultOccurrenceIncidentTemplate_AddIsRelational : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAlterSelectDefaultOccurrenceIncidentTemplate_AddIsRelational);
        }

        public override void Down()
        {
        }
    }
}
