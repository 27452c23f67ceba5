/*
 * Runs the Audits resource script that alters the audit update data procedure, then lets the
 * AddSprocMigration base run with the name given by SprocName.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_19
{
    [Migration(20110719153400)]
    public class M20110719153400_AlterSelectAuditUpdateAddTotalScoresSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditUpdateDataAddTotalScores);
            // The base step comes second and is skipped if the script throws.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectAuditUpdateData"; }
        }
    }
}
