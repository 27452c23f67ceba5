/*
 * Runs an OccurrenceIncidentTemplateOwnershipSprocs script as a non-query command, then hands off
 * to AddSprocMigration.Up, which gets DeleteOccurrenceIncidentTemplateOwnershipByPK from the
 * SprocName override.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206131233)]
public class M20120206131233_CreateDeleteOccurrenceIncidentTemplateOwnershipByPK : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateDeleteOccurrenceIncidentTemplateOwnershipByPK);
        base.Up();
    }

    protected override string SprocName => "DeleteOccurrenceIncidentTemplateOwnershipByPK";
}
