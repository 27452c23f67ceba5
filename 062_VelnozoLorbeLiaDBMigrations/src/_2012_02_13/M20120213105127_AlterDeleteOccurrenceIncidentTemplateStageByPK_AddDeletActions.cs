/*
 * Runs a script from OccurrenceIncidentSprocs, not from the ownership resources, to alter the
 * stage delete-by-key procedure. Down is empty, so a rollback keeps the altered procedure.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213105127)]
    public class M20120213105127_AlterDeleteOccurrenceIncidentTemplateStageByPK_AddDeletActions : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterDeleteOccurrenceIncidentTemplateStageByPK_AddActionDeletion);
        }

        public override void Down()
        {

        }
    }
}
