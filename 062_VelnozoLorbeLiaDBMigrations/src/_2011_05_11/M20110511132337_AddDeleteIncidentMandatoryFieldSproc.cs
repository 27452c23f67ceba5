/*
 * Runs the IncidentSprocs script for deleting a mandatory field and then base.Up; the base
 * receives the name UnassignMandatoryFieldByFieldSetIDAndFieldID from SprocName.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511132337)]
    public class M20110511132337_AddDeleteIncidentMandatoryFieldSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAddDeleteIncidentMandatoryFieldSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "UnassignMandatoryFieldByFieldSetIDAndFieldID"; }
        }
    }
}
