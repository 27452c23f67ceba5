/*
 * Runs the InsertStandardEventTemplate resource script, then AddSprocMigration's Up.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_18
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100218161025)]
    public class M20100218161025_InsertStandardEventTemplate : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.InsertStandardEventTemplate);
            base.Up();
        }

        protected override string SprocName
        {
            // This name is the one given to AddSprocMigration through this override. It differs
            // from the resource key.
            get { return "InsertNewStandardEventTemplate"; }
        }
    }
}
