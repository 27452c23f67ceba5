/*
 * Alters the select-by-key procedure for bank questions from a resource script for predefined
 * response data; Down reverses nothing.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602102128)]
    public class M20110602102128_UpdateSelectBankQuestionByPKWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SUpdateSelectBankQuestionByPKWithPredefinedResponseData);
        }

        public override void Down()
        {
        }
    }
}
