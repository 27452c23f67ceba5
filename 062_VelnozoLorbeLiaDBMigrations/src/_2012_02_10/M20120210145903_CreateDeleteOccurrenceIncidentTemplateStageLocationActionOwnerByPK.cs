/*
 * Executes the resource script that creates the stage location action owner delete-by-key
 * procedure, then calls the AddSprocMigration base Up. The base class receives the name that
 * SprocName returns, and Down is inherited.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_10
{
    [Migration(20120210145903)]
    public class M20120210145903_CreateDeleteOccurrenceIncidentTemplateStageLocationActionOwnerByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SDeleteOccurrenceIncidentTemplateStageLocationActionOwnerByPK);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentTemplateStageLocationActionOwnerByPk"; }
        }
    }
}
