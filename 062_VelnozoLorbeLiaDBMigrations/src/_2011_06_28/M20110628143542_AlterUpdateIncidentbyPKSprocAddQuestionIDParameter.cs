/*
 * Runs the IncidentSprocs resource script SAlterUpdateIncidentByPKAddRaisedFromQuestionID as one
 * command; Down is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628143542)]
    public class M20110628143542_AlterUpdateIncidentbyPKSprocAddQuestionIDParameter : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.IncidentSprocs.SAlterUpdateIncidentByPKAddRaisedFromQuestionID);
        }

        public override void Down()
        {
        }
    }
}
