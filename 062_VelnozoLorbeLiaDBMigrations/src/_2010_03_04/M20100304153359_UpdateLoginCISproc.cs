/*
 * Executes the ServiceSprocs script SUpdatedLoginCI once as a non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_04
{
    [Migration(20100304153359)]
    public class M20100304153359_UpdateLoginCISproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after 20100304153334 in version order, as a separate migration and command.
            Database.ExecuteNonQuery(Resources.ServiceSprocs.SUpdatedLoginCI);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
