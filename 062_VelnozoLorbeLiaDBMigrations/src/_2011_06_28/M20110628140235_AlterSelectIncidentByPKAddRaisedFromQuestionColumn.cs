/*
 * Runs the IncidentSprocs resource script SAlterSelectIncidentByPKAddRaisedFromQuestionID as one
 * command; Down is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628140235)]
    public class M20110628140235_AlterSelectIncidentByPKAddRaisedFromQuestionColumn : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.IncidentSprocs.SAlterSelectIncidentByPKAddRaisedFromQuestionID);
        }

        public override void Down()
        {
        }
    }
}
