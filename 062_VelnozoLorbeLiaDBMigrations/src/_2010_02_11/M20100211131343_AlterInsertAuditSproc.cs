using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_02_11
{
    /// <summary>
    /// Migration to alter the "InsertAudit" stored procedure.
    /// </summary>
    [Migration(20100211131343)]
    public class M20100211131343_AlterInsertAuditSproc : Migration
    {
        /// <summary>
        /// Nothing to run down.
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Runs script to alter Stored Procedure "InsertAudit".
        /// </summary>
        public override void Up()
        {
            // The script body lives in the Audits resource, so the change to the procedure is made
            // there; Down leaves the altered procedure in place.
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertAuditeeSproc);
        }
    }
}
