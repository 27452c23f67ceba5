/*
 * Runs the Audits resource script that alters the select-checklist-question-by-key procedure; its
 * version number places it after the NotApplicable column has been added to
 * AuditChecklistQuestion.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_23
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110823100850 )]
    public class M20110823100850_AlterSelectAuditChecklistQuestionByPKAddNotApplicable : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterSelectAuditChecklistQuestionByPKAddNotApplicable );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
