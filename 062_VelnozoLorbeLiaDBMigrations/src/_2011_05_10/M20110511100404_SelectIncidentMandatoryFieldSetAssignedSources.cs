/*
 * Creates the SelectIncidentMandatoryFieldSetAssignedSourcesByIncidentMandatoryFieldSetID
 * procedure from IncidentSprocs and then runs base.Up for that name. Its version number places it
 * after the column that links source types to field sets.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Velnozo.LorbeLia.DBMigrations;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_10
{
    [Migration(20110511100404)]
    public class M20110511100404_SelectIncidentMandatoryFieldSetAssignedSources : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SSelectIncidentMandatoryFieldSetSources);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectIncidentMandatoryFieldSetAssignedSourcesByIncidentMandatoryFieldSetID"; }
        }
    }
}
