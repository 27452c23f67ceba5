/*
 * Creates the CheckSourceForIncidentMandatoryFieldSetID procedure from IncidentSprocs and then
 * runs base.Up with the name from SprocName; the procedure has to exist first, which is why the
 * calls come in this order.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Velnozo.LorbeLia.DBMigrations;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511113359)]
    public class M20110511113359_AddCheckSourceForIncidentMandatoryFieldSetSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SCheckSourceForIncidentMandatoryFieldSetID);

            base.Up();
        }

        public override void Down()
        {
        }

        protected override string SprocName
        {
            get { return "CheckSourceForIncidentMandatoryFieldSetID"; }
        }
    }
}
