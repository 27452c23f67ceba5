/*
 * Runs the DeleteStandardEventTemplateByPK script, then the base Up. Down is inherited from
 * AddSprocMigration.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_18
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100218161035)]
    public class M20100218161035_DeleteStandardEventTemplate : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.DeleteStandardEventTemplateByPK);
            base.Up();
        }

        protected override string SprocName
        {
            // Gives AddSprocMigration the name of the procedure this script creates.
            get { return "DeleteStandardEventTemplateByPK"; }
        }
    }
}
