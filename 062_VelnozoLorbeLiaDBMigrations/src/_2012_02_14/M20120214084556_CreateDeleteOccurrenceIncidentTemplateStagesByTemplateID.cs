/*
 * Creates the stages-by-template delete procedure from the ownership resource script, then runs
 * the AddSprocMigration base Up. SprocName gives that base class the procedure name, and Down is
 * inherited.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_14
{
    [Migration(20120214084556)]
    public class M20120214084556_CreateDeleteOccurrenceIncidentTemplateStagesByTemplateID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateDeleteOccurrenceIncidentTemplateStagesByTemplateID);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentTemplateStagesByTemplateID"; }
        }
    }
}
