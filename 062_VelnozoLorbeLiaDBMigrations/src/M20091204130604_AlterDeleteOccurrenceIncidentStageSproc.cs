/*
 * Runs a script from Resources.OccurrenceIncidentStageFolders on upgrade and a separate undo
 * script on rollback, so Up and Down swap one procedure definition for the other.
 */
using Migrator.Framework;
using  Resources = Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// The version number decides where this migration falls in the order of application.
    /// </summary>
    [Migration(20091204130604)]
    public class M20091204130604_AlterDeleteOccurrenceIncidentStageSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentStageFolders.SAlterDeleteOccurrenceIncidentStageSproc);
        }

        public override void Down()
        {
            // Down runs a different resource string from Up, so the two scripts have to be kept as
            // a pair.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentStageFolders.SUndoAlterDeleteOccurrenceIncidentStageSproc);
        }
    }
}
