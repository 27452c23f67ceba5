/*
 * Creates the stage location action owner update-by-key procedure from its resource script, then
 * calls the AddSprocMigration base Up. SprocName supplies that base class with the procedure name,
 * and Down is inherited.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213092425)]
    public class M20120213092425_CreateUpdateOccurrenceIncidentTemplateStageLocationActionOwnerByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateUpdateOccurrenceIncidentTemplateStageLocationActionOwnerByPK);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateOccurrenceIncidentTemplateStageLocationActionOwnerByPK"; }
        }
    }
}
