/*
 * Runs the Audits resource script that alters the procedure selecting checklist questions by
 * AuditChecklistID, as a single non-query batch; it runs after the NotApplicable column migration
 * of the same day.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_23
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110823101021 )]
    public class M20110823101021_AlterSelectAuditChecklistQuestionsByAuditChecklistIDOnAuditChecklistIDAddNotApplicable : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterSelectAuditChecklistQuestionsByAuditChecklistIDAddNotApplicable );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
