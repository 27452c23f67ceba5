/*
 * Alters the insert procedure for new bank questions from a resource script for predefined
 * response data; Down is empty.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602095846)]
    public class M20110602095846_UpdateInsertBankQuestionWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SUpdateInsertNewBankQuestionWithPredefinedResponseData);
        }

        public override void Down()
        {
        }
    }
}
