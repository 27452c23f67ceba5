/*
 * Runs the IncidentSprocs script that unassigns a field set from its sources, then base.Up with
 * UnassignIncidentMandatoryFieldSetFromSourceByIncidentMandatoryFieldSetID; it has the highest
 * version number of this group.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511143932)]
    public class M20110511143932_AddUnassignIncidentMandatoryFieldSetFromSourceTypeSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAddUnassignIncidentMandatoryFieldSetFromSourceSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "UnassignIncidentMandatoryFieldSetFromSourceByIncidentMandatoryFieldSetID"; }
        }
    }
}
