/*
 * Runs the UpdateIncidentMandatoryFieldSetByPK resource script, then base.Up, with the procedure
 * name given to the AddSprocMigration base by SprocName.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_16
{
    [Migration(20110516090331)]
    public class M20110516090331_UpdateIncidentMandatoryFieldSetByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAddUpdateIncidentMandatoryFieldSetByPK);
            // Kept after the script so the base step comes second.
            base.Up();
        }


        protected override string SprocName
        {
            get { return "UpdateIncidentMandatoryFieldSetByPK"; }
        }
    }
}
