/*
 * Alters UpdateBankQuestionByPK from a resource script to handle predefined response data; Down
 * reverses nothing, so rollback keeps the new procedure.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602100949)]
    public class M20110602100949_UpdateUpdateBankQuestionByPKWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SUpdateUpdateBankQuestionByPKWithPredefinedResponseData);
        }

        public override void Down()
        {
        }
    }
}
