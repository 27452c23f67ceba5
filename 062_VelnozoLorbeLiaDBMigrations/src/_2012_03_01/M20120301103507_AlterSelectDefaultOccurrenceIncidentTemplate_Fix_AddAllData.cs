using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_01
{
    /// <summary>
    /// Preceded by a mistake but worth understanding: When I previously added the columns to the stored procedure:
    ///  sp_Select_DefaultOccurrenceIncidentTemplateByPKIncludeAllData I mistakenly defined one of the column names with a spelling mistake.
    ///  The migration 20120301103507_AlterSelectDefaultOccurrenceIncidentTemplate__Fix_AddAllData was added after the previous migration
    ///  to fix the sproc with the missing columns.
    /// </summary>
    [Migration(20120301103507)]
    public class M20120301103507_AlterSelectDefaultOccurrenceIncidentTemplate_Fix_AddAllData : Migration
    {
        /// <summary>
        /// This re-applies the procedure definition from the resource, replacing the one set by the
        /// earlier migration.
        /// </summary>
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectDefaultOccurrenceIncidentTemplateByPKIncludeAllData);
        }

        /// <summary>
        /// Down is empty, so rolling back leaves the altered procedure in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
