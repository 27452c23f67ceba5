/*
 * Runs the resource script that alters the stage location action owner insert procedure. Its
 * version follows 20120210145559, which creates that procedure, so the create runs first. Down
 * makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213110029)]
    public class M20120213110029_AlterInsertNewOccurrenceIncidentTemplateStageLocationActionOwner_UpdatePersonIDFieldtoOwnerPersonID : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterInsertNewOccurrenceIncidentTemplateStageLocationActionOwner_ChangePersonIDToOwnerPersonID);
        }

        public override void Down()
        {

        }
    }
}
