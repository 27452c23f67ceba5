/*
 * Alters the template delete-by-key procedure. Its version follows the two migrations from the
 * same day that create the stages and ownerships by-template delete procedures. Down makes no
 * change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_14
{
    [Migration(20120214085120)]
    public class M20120214085120_AlterDeleteOccurrenceIncidentTemplateByPK_AddStagesEtc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterDeleteOccurrenceIncidentTemplateAddStagesEtc);
        }

        public override void Down()
        {
            
        }
    }
}
