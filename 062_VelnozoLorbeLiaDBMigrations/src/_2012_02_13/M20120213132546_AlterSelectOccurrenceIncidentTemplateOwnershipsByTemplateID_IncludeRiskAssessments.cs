/*
 * Alters the ownerships-by-template selection procedure again through a resource script. Its
 * version orders it after 20120210155903, which ran the earlier alter script. Down leaves the
 * database as it is.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213132546)]
    public class M20120213132546_AlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_IncludeRiskAssessments : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_IncludeRiskAssessments);
        }

        public override void Down()
        {
           
        }
    }
}
