/*
 * Runs the UpdateStandardEventTemplateByPK resource script first, then the inherited
 * AddSprocMigration Up. SprocName gives the base class that same procedure name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    [Migrator.Framework.Migration(20100219144036)]
    public class M20100219144036_UpdateStandardEventTemplateSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.UpdateStandardEventTemplateByPK);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateStandardEventTemplateByPK"; }
        }
    }
}
