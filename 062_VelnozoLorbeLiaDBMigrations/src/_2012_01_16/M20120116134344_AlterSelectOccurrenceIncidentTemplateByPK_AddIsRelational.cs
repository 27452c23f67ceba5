/*
 * Executes the OccurrenceIncidentSprocs script
 * SAlterSelectOccurrenceIncidentTemplateByPK_AddIsRelational against the database.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_16
{
    /// <summary>
    /// This version follows 20120116132448, the migration that adds IsRelational.
    /// </summary>
    [Migration(20120116134344)]
    public class M20120116134344_AlterSelectOccurrenceIncidentTemplateByPK_AddIsRelational : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateByPK_AddIsRelational);
        }

        public override void Down()
        {
        }
    }
}
