/*
 * Runs one OccurrenceIncidentSprocs script, and it follows the owner table and ownership procedure
 * migrations 20120206090829 through 20120206132251 in version order.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206143152)]
public class M20120206143152_AlterSelectOccurrenceIncidentTemplateByPK_SelectOwnerships : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateByPK_AddOwnerships);
    }

    public override void Down()
    {
    }
}
