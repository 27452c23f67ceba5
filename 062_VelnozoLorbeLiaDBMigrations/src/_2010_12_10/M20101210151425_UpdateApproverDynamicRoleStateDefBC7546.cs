/*
 * Overwrites the StateDef column of the DynamicRole row with ID 21 with the Admin resource value
 * for document approvers. No other role row is touched.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_12_10
{
    [Migration(20101210151425)]
    public class M20101210151425_UpdateApproverDynamicRoleStateDefBC7546 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("DynamicRole", new[] { "StateDef" }, new[] { Admin.SUpdatedDocumentApproverDynamicRoleStateDefBC7546 }, "ID = 21");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
