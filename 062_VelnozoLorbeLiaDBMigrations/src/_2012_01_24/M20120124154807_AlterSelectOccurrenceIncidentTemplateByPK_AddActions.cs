/*
 * Runs the OccurrenceIncidentSprocs script for the template-by-key select as one non-query
 * command, placed after 20120124154654 by its higher version.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_24;

[Migration(20120124154807)]
public class M20120124154807_AlterSelectOccurrenceIncidentTemplateByPK_AddActions : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateByPK_AddActions);
    }

    public override void Down()
    {
    }
}
