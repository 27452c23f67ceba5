/*
 * Runs an Audits resource script for disassociating checklist questions from an incident, then
 * calls the AddSprocMigration base, which gets its procedure name from SprocName.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_30
{
    [Migration(20110630163436)]
    public class M20110630163436_AddDisassociateChecklistQuestionsFromIncidentSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAddDisassociateChecklistQuestionsFromIncidentSproc);
            // The base Up runs after the script. An exception from the script stops the migration
            // before the base Up is reached.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DisassociateChecklistQuestionsFromIncident"; }
        }
    }

}
