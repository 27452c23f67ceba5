/*
 * Runs two Documents scripts in turn, first for SelectCopyHolderByPK and then for
 * SelectCopyHoldersByRevisionIDOnRevisionID; if the first throws, the second is not run.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_16
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Documents;
    [Migration(20120716163000)]
    public class M20120716163000_AlterSelectCopyHolderSprocs : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSproc_SelectCopyHolderByPK);
            Database.ExecuteNonQuery(Resources.SAlterSproc_SelectCopyHoldersByRevisionIDOnRevisionID);
        }

        public override void Down()
        {
        }
    }
}
