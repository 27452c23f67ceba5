/*
 * Runs the IncidentSprocs resource script that adds the incident stage re-opened message. Down
 * does not remove it.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;


namespace Velnozo.LorbeLia.DBMigrations._2011_08_17
{
    [Migration(20110817085233)]
    public class M20110817085233_AddIncidentStageReOpenedMessage : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.IncidentSprocs.SAddNewIncidentStageReOpenedMessage);
        }

        public override void Down()
        {
        }
    }
}
