/*
 * Runs the IncidentSprocs resource script SAlterSelectIncidentByPKAddRaisedFromQuestionText as one
 * command; Down is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628154635)]
    public class M20110628154635_AlterSelectIncidentByPKAddQuestionText : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.IncidentSprocs.SAlterSelectIncidentByPKAddRaisedFromQuestionText);
        }

        public override void Down()
        {
        }
    }
}
