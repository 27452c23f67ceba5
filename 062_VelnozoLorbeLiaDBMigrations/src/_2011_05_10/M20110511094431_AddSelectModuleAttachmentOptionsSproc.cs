/*
 * Creates the SelectModuleAttachmentOptions procedure from an Attachments script and then runs
 * base.Up; its version number places it after both the table and its default rows.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_10
{
    [Migration(20110511094431)]
    public class M20110511094431_AddSelectModuleAttachmentOptionsSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SAddSelectModuleAttachmentOptions);
            
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectModuleAttachmentOptions"; }
        }
    }
}
