/*
 * Creates a stored procedure by executing a SQL script from the
 * OccurrenceIncidentTemplateOwnershipSprocs resources, then runs the AddSprocMigration base Up.
 * SprocName hands that base class the procedure name, and Down is inherited.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_10
{
    [Migration(20120210145559)]
    public class M20120210145559_CreateInsertNewOccurrenceIncidentTemplatStageLocationActionOwner : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateInsertNewOccurrenceIncidentTemplateStageLocationActionOwner);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateStageLocationActionOwner"; }
        }
    }
}
