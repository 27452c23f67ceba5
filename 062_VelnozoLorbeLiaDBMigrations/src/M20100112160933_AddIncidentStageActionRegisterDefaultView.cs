/*
 * Runs the resource script for the incident stage action register default view; Down makes no
 * change, so rolling back leaves whatever that script created.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    using Resources;

    [Migration(20100112160933)]
    public class M20100112160933_AddIncidentStageActionRegisterDefaultView : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(UserViewResources.IncidentStageActionRegisterDefaultView);            
        }

        public override void Down()
        {
        }
    }
}
