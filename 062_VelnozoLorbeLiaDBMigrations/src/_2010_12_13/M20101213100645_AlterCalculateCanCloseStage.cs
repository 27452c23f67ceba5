/*
 * Sends the IncidentSprocs resource SQL for calculating whether a stage can close as one non-query
 * command. Down does nothing on rollback.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_12_13
{
    [Migration(20101213100645)]
    public class M20101213100645_AlterCalculateCanCloseStage : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAlterCalculateCanCloseStage);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
