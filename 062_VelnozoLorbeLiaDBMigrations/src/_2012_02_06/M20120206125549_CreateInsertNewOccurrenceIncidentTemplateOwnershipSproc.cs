/*
 * Runs the ownership insert script from OccurrenceIncidentTemplateOwnershipSprocs, then base.Up,
 * which gets the procedure name through SprocName after the script has executed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206125549)]
public class M20120206125549_CreateInsertNewOccurrenceIncidentTemplateOwnershipSproc : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateInsertNewOccurrenceIncidentTemplatEOwnership);
        base.Up();
    }

    protected override string SprocName => "InsertNewOccurrenceIncidentTemplateOwnership";
}
