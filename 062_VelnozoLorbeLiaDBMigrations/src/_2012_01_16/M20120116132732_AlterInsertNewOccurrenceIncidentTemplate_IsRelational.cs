/*
 * Executes the OccurrenceIncidentSprocs script
 * SAlterInsertNewOccurrenceIncidentTemplate_AddIsRelational against the database.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_16
{
    /// <summary>
    /// This version is later than 20120116132448, so IsRelational already exists when the script
    /// runs.
    /// </summary>
    [Migration(20120116132732)]
    public class M20120116132732_AlterInsertNewOccurrenceIncidentTemplate_IsRelational : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAlterInsertNewOccurrenceIncidentTemplate_AddIsRelational);
        }

        public override void Down()
        {
        }
    }
}
