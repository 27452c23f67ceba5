/*
 * Runs five Audits permission-insert scripts, one after another in the listed order, each as its
 * own command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_24
{
    [Migration(20110624145118)]
    public class M20110624145118_InsertNewPermissionsForAuditEditUsers : Migration
    {
        public override void Up()
        {
            // The scripts cover checklist create, edit, from-template, read and respond.
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditChecklistCreateForAuditEditUsers);
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditChecklistEditForAuditEditUsers);
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditChecklistFromTemplateForAuditEditUsers);
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditReadChecklistForAuditEditUsers);
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditRespondChecklistForAuditEditUsers);
        }

        /// <summary>
        /// Down is empty, so rolling back does not remove the inserted permissions.
        /// </summary>
        public override void Down()
        {
        }
    }
}
