/*
 * Runs the Audits resource script that alters the update-by-key procedure for checklist template
 * questions, as a single non-query batch, in version-number order after the August 29 migrations.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_30
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110830114849 )]
    public class M20110830114849_AlterUpdateAuditChecklistTemplateQuestionByPKFixAllowEditPartial : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterUpdateAuditChecklistTemplateQuestionByPKFixAllowEditPartial );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
