/*
 * Executes the ServiceSprocs script SUpdatedLogin once as a non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_04
{
    [Migration(20100304153334)]
    public class M20100304153334_UpdateLoginSproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // By version, this comes before 20100304153359, the SUpdatedLoginCI script.
            Database.ExecuteNonQuery(Resources.ServiceSprocs.SUpdatedLogin);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
