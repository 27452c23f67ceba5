/*
 * Runs the display-data script for the stage location owner select as one non-query command, and
 * it follows 20120208151931 in version order.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_09;

[Migration(20120209101538)]
public class M20120209101538_AlterSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID_AddDisplayData : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID_AddDisplayData);
    }

    public override void Down()
    {
    }
}
