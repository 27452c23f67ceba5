/*
 * Runs one OccurrenceIncidentTemplateOwnershipSprocs script as a non-query command, and it is
 * ordered after the stage location owner procedures of 20120208 and 20120209.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_09;

[Migration(20120209140921)]
public class M20120209140921_AlterDeleteOccurrenceIncidentTemplateOwnershipByPK_DeleteStageOwners : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterDeleteOcurrenceIncidentTemplateOwnershipByPK);
    }

    public override void Down()
    {
    }
}
