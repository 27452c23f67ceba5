/*
 * Creates the SelectStandardEventTemplateByPK procedure from its resource script, then runs
 * AddSprocMigration's own Up.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_18
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100218161015)]
    public class M20100218161015_SelectStandardEventTemplateByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.SelectStandardEventTemplateByPK);
            // This runs after the script, so the base step follows the procedure's creation.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectStandardEventTemplateByPK"; }
        }
    }
}
