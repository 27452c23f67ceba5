/*
 * Runs the Audits resource script that alters the insert-new-checklist-question procedure as one
 * non-query batch; its version number places it after the NotApplicable column migration.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_23
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110823100614 )]
    public class M20110823100614_AlterInsertNewAuditChecklistQuestionSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterInsertNewAuditChecklistQuestionAddNotApplicable );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
