/*
 * Creates the CalculateCanEditOccurrenceIncidentAction procedure from a resource script, then
 * grants permission on it through the base class, which also drops it on rollback.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20091210100427)]
    public class M20091210100427_CalculateCanEditOccurrenceIncidentAction : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(ROIncidentBOs.SCalculateCanEditOccurrenceIncidentActionSproc);            
            // The grant needs the procedure to exist, so it must run after the create script.
            base.Up();
        }

        protected override string SprocName
        {
            get
            {
                return "CalculateCanEditOccurrenceIncidentAction";                
            }
        }
    }
}
