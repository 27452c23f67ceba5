/*
 * Runs the UpdatedSelectStandardEventTemplateByPK resource script, then AddSprocMigration's Up.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100219094037)]
    public class M20100219094037_UpdateFetchEventTemplate : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.UpdatedSelectStandardEventTemplateByPK);
            base.Up();
        }

        protected override string SprocName
        {
            // This returns "SelectStandardEventTemplates" as it stands, the same name used by
            // M20100218161045.
            get { return "SelectStandardEventTemplates"; }
        }
    }
}
