/*
 * Runs two Assets resource scripts, SAlterUpdateActivityItemByPK then
 * SUpdateInsertNewActivityItemType, each as a separate command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_16
{
    [Migration(20110616105930)]
    public class M20110616105930_AlterInsertUpdateActivityItemTypeSprocs : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Assets.SAlterUpdateActivityItemByPK);
            Database.ExecuteNonQuery(Resources.Assets.SUpdateInsertNewActivityItemType);
        }

        /// <summary>
        /// Down is empty, so neither script is undone.
        /// </summary>
        public override void Down()
        {
        }
    }
}
