/*
 * Executes the OccurrenceIncidentSprocs script
 * SAlterSelectOccurrenceIncidentTemplateByPK_AddNestedFetchesForCollections against the database.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_19
{
    /// <summary>
    /// This version comes after all of the stage, action, workflow, classification, risk assessment
    /// and team member migrations, so all of those tables exist when it runs.
    /// </summary>
    [Migration(20120119144952)]
    public class M20120119144952_AlterSelectOccurrenceIncidentTemplateByPk_AddNestedCollections : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateByPK_AddNestedFetchesForCollections);
        }

        public override void Down()
        {
        }
    }
}
