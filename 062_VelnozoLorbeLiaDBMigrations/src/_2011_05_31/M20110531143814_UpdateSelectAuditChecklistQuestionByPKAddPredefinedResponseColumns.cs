/*
 * Alters the SelectAuditChecklistQuestionByPK procedure with the resource script for the
 * predefined response columns, which the lower-numbered migration adds first.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_31
{
    /// <summary>
    /// Adds yesResponseText - UsePredefinedResponse predefined response columns to the SelectAuditChecklistQuestionByPK sproc
    /// </summary>
    [Migration(20110531143814)]
    public class M20110531143814_UpdateSelectAuditChecklistQuestionByPKAddPredefinedResponseColumns : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SUpdateSelectAuditChecklistQuestionByPKAddPredefinedResponse);
        }

        /// <summary>
        /// Empty, so rollback keeps the altered procedure.
        /// </summary>
        public override void Down()
        {

        }
    }
}
