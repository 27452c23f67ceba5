/*
 * Executes one OccurrenceIncidentSprocs script, the incident-by-PK fetch. The next two migrations
 * run scripts from the same resource group.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303151246)]
    public class M20100303151246_BC_7561_BC7564_FetchOccurrenceIncidentByPK: Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Nothing is returned or checked, and a failing script throws out of Up.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.BC7561_BC7564_FetchIncidentByPK);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
