/*
 * Runs the InsertNewStandardEventTemplateClassification script from the StandardEventTemplates
 * resources first, then the inherited AddSprocMigration Up. SprocName gives the base class the
 * procedure name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    [Migrator.Framework.Migration(20100219114245)]
    public class M20100219114245_InsertNewStandardEventTemplateClassificationSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.InsertNewStandardEventTemplateClassification);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewStandardEventTemplateClassification"; }
        }
    }
}
