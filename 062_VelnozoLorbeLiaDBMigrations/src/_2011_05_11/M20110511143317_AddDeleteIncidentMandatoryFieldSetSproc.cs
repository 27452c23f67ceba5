/*
 * Creates DeleteIncidentMandatoryFieldSetByPK from an IncidentSprocs script, then calls base.Up
 * once the procedure exists, passing its name through the SprocName override.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511143317)]
    public class M20110511143317_AddDeleteIncidentMandatoryFieldSetSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAddDeleteIncidentMandatoryFieldSet);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteIncidentMandatoryFieldSetByPK"; }
        }
    }
}
