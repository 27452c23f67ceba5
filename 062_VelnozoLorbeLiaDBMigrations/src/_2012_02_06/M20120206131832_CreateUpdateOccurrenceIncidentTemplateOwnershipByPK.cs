/*
 * Runs the ownership update script as one non-query command, then base.Up, and the order matters
 * because the base step runs after the script has executed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206131832)]
public class M20120206131832_CreateUpdateOccurrenceIncidentTemplateOwnershipByPK : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateUpdateOccurrenceIncidentTemplateOwnershipByPK);
        base.Up();
    }

    protected override string SprocName => "UpdateOccurrenceIncidentTemplateOwnershipByPK";
}
