/*
 * Runs the Audits resource script SAlterUpdateChecklistQuestionByPK, which alters the
 * update-by-key procedure for checklist questions; the migrator applies it in version-number order
 * with its neighbours.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_23
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110823101504 )]
    public class M20110823101504_AlterUpdateAuditChecklistQuestionByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterUpdateChecklistQuestionByPK );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
