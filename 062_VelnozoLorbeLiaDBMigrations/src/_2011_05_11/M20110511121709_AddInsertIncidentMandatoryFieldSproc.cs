/*
 * Creates the InsertNewIncidentMandatoryField procedure from an IncidentSprocs script and then
 * hands over to base.Up with that name, after the IncidentMandatoryField table already exists.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511121709)]
    public class M20110511121709_AddInsertIncidentMandatoryFieldSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAddInsertNewIncidentMandatoryFieldSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewIncidentMandatoryField"; }
        }
    }
}
