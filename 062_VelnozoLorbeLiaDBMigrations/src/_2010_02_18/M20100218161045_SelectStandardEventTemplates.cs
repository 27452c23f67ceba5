/*
 * Runs the SelectStandardEventTemplates script, then AddSprocMigration's Up.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_18
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100218161045)]
    public class M20100218161045_SelectStandardEventTemplates : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.SelectStandardEventTemplates);
            base.Up();
        }

        protected override string SprocName
        {
            // The later migration M20100219094037 overrides SprocName with the same name.
            get { return "SelectStandardEventTemplates"; }
        }
    }
}
