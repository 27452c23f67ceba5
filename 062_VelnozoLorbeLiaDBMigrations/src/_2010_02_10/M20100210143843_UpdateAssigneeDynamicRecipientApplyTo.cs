/*
 * Changes one column value in DynamicRecipient on upgrade and makes no change on rollback.
 */
using Migrator.Framework;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._2010_02_10
// ReSharper restore CheckNamespace
{
    [Migration(20100210143843)]
    public class M20100210143843_UpdateAssigneeDynamicRecipientApplyTo : Migration
    {
        #region Overrides

        public override void Up()
        {
            // Sets ApplyTo to 15 on rows where ID = 92. Values are passed as strings, and the last
            // argument is the WHERE condition.
            Database.Update("DynamicRecipient", new[] {"ApplyTo"}, new[] {"15"}, "ID = 92");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
