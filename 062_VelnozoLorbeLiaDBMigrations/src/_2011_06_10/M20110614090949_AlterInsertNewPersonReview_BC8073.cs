/*
 * Runs the PeopleSprocs resource script SUpdateInsertNewPersonReview as one command; Down does
 * nothing on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_10
{
    [Migration(20110614090949)]
    public class M20110614090949_AlterInsertNewPersonReview_BC8073 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.PeopleSprocs.SUpdateInsertNewPersonReview);
        }

        public override void Down()
        {
        }
    }
}
