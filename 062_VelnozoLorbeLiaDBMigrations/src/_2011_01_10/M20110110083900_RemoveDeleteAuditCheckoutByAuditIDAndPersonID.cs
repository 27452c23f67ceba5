/*
 * Drops DeleteAuditCheckoutByAuditIDAndPersonID with raw SQL, so migration 20101220103452 must
 * already have created that procedure or this statement fails.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_10
{
    [Migration(20110110083900)]
    public class M20110110083900_RemoveDeleteAuditCheckoutByAuditIDAndPersonID : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("DROP Procedure DeleteAuditCheckoutByAuditIDAndPersonID");
        }

        public override void Down()
        {
        }
    }
}
