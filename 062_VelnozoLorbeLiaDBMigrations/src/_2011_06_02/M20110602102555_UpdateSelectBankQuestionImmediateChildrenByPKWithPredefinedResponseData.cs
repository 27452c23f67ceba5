/*
 * Alters the procedure selecting a bank question's immediate children by key, from a resource
 * script for predefined response data; Down is empty.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602102555)]
    public class M20110602102555_UpdateSelectBankQuestionImmediateChildrenByPKWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SUpdateSelectBankQuestionImmediateChildrenByPKWithPredefinedResponseData);
        }

        public override void Down()
        {
        }
    }
}
