/*
 * Runs the Resources.ROIncidentBOs script for CalculateCanDeleteOccurrenceIncidentAction, then
 * defers to AddSprocMigration.Up, whose SprocName override returns that same name.
 */
using Migrator.Framework;
using Resources = Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091210100352)]
    public class M20091210100352_CalculateCanDeleteOccurrenceIncidentAction : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.ROIncidentBOs.SCalculateCanDeleteOccurrenceIncidentActionSproc);

            // The base step follows the script. Down is not overridden, so rollback is whatever
            // AddSprocMigration provides.
            base.Up();
        }

        protected override string SprocName
        {
            get {return "CalculateCanDeleteOccurrenceIncidentAction";}
        }
    }
}
