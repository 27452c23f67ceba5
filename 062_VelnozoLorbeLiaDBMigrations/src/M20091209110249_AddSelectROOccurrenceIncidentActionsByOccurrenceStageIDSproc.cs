/*
 * Creates a stored procedure from a Resources.ROIncidentBOs script and then calls
 * AddSprocMigration.Up, with SprocName giving the base type the procedure name as a plain string.
 */
using Migrator.Framework;
using Resources = Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091209110249)]
    public class M20091209110249_AddSelectROOccurrenceIncidentActionsByOccurrenceStageIDSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.ROIncidentBOs.SAddSelectROOccurrenceIncidentActionsByOccurrenceStageIDSproc);

            // Runs only after the create script has executed, and is skipped if ExecuteNonQuery
            // throws.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectROOccurrenceIncidentActionsByOccurrenceStageID"; }
        }
    }
}
