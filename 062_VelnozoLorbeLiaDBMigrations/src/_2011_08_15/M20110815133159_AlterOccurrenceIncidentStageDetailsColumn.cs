/*
 * Redefines the Description column of OccurrenceIncidentStage as a string column of length 4000.
 * Down does not restore the previous definition.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_15
{
    [Migration(20110815133159)]
    public class M20110815133159_AlterOccurrenceIncidentStageDetailsColumn : Migration
    {
        public override void Up()
        {
            Database.ChangeColumn("OccurrenceIncidentStage", new Column("Description", DbType.String, 4000));
        }

        public override void Down()
        {
        }
    }
}
