/*
 * Runs an Audits resource script and then passes control to the AddSprocMigration base. The
 * SprocName override gives that base the procedure name it works with.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_29
{
    [Migration(20110629154339)]
    public class M20110629154339_AddDisassociateAuditQuestionFromIncidentSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAddNewDisassociateAuditQuestionFromIncidentSproc);
            // The base step starts only after the resource script has finished. If the script
            // throws, the base step never runs.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DisassociateAuditQuestionFromIncident"; }
        }
    }

}
