/*
 * Runs the Audits resource script for dissociating a question from an observation, then lets the
 * AddSprocMigration base run with the name from SprocName.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_30
{
    [Migration(20110630143720)]
    public class M20110630143720_AddDissociateAuditQuestionFromObservation : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAddDissociateAuditQuestionFromObservation);
            // The base step runs only after the script completes, so it sees the database in its
            // post-script state.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DisassociateAuditQuestionFromObservation"; }
        }
    }
}
