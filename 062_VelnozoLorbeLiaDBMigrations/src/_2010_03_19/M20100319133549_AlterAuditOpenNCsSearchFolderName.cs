/*
 * Renames the AuditFolder row named 'Audits with open nonconformances' to 'Audits with open
 * Non-Conformances'. It first reads that row's ID and then updates by ID.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_19
{
    [Migration(20100319133549)]
    public class M20100319133549_AlterAuditOpenNCsSearchFolderName : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            int? currentID = (int?)Database.SelectScalar("ID", "AuditFolder", "Name = 'Audits with open nonconformances'");

            // SelectScalar returns null when no folder has the old name, so a database where the
            // folder is already renamed or missing is left as it is.
            if (currentID != null)
            {
                Database.Update("AuditFolder", new[] {"Name"}, new[] {"Audits with open Non-Conformances"}, string.Format("ID = {0}", currentID));
            }
        }

        public override void Down()
        {
        }

        #endregion
    }
}
