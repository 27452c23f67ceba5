/*
 * Runs the Audits resource script for detaching an audit question ID, then hands over to the
 * AddSprocMigration base, which receives the name through SprocName.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2011_06_30
{
    [Migration(20110630161619)]
    public class M20110630161619_AddDetachIncidentAuditQuestionID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAddDetachNCAuditQuestionIDSproc);
            // The order is fixed: the script runs first, and then the base Up runs with the name
            // returned below.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DetachNCAuditQuestionID"; }
        }
    }
}
