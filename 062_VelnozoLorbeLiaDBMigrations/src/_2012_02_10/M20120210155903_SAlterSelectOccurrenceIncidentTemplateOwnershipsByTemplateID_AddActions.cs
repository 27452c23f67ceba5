/*
 * Runs a resource script against the ownerships-by-template selection procedure. It derives from
 * Migration rather than AddSprocMigration, so it supplies no SprocName, and its Down makes no
 * database change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_10
{
    [Migration(20120210155903)]
    public class M20120210155903_SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_AddActions : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_AddActions);
        }

        public override void Down()
        {
 
        }
    }
}
