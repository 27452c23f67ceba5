/*
 * Runs the Audits resource script SAlterUpdateBankQuestionByPKBC8243 as a single non-query batch,
 * altering the update-by-key procedure for bank questions.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_09_14
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110914084719 )]
    public class M20110914084719_AlterUpdateBankQuestionByPKBC8243 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterUpdateBankQuestionByPKBC8243 );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
