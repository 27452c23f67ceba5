/*
 * Creates the ownerships-by-template delete procedure by executing its resource script, then calls
 * the AddSprocMigration base Up. The base class receives the name returned by SprocName, and Down
 * is inherited.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_14
{
    [Migration(20120214084751)]
    public class M20120214084751_CreateDeleteOccurrenceIncidentTemplateOwnershipsByTemplateID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateDeleteOccurrenceIncidentTemplateOwnershipsByTemplateID);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentTemplateOwnershipsByTemplateID"; }
        }
    }
}
