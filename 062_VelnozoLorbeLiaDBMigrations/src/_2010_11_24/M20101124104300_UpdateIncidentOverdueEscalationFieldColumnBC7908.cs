/*
 * Sets GoToInclude to 1 on every EscalationPointMessage row whose AssocModule matches the quoted
 * value '15'. Down leaves those rows as Up set them.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_24
{
    [Migration(20101124104300)]
    public class M20101124104300_UpdateIncidentOverdueEscalationFieldColumnBC7908 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("EscalationPointMessage", new[] { "GoToInclude" }, new[] { "1" }, "AssocModule= '15'");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
