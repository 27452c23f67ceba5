/*
 * Runs the PeopleSprocs resource script SAlterUpdatePersonReviewByPK as one command; Down does
 * nothing on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_16
{
    [Migration(20110616105838)]
    public class M20110616105838_AlterUpdatePersonReviewByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.PeopleSprocs.SAlterUpdatePersonReviewByPK);
        }

        public override void Down()
        {
        }
    }
}
