/*
 * Runs the IncidentSprocs resource script SAlterInsertNewIncidentAddRaisedFromQuestionID as one
 * command; Down is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628140858)]
    public class M20110628140858_AlterInsertNewIncidentSprocAddRaisedFromQuestionParameter : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.IncidentSprocs.SAlterInsertNewIncidentAddRaisedFromQuestionID);
        }

        public override void Down()
        {
        }
    }
}
