/*
 * Runs the DeleteStandardEventTemplateClassification resource script, then the inherited Up.
 * SprocName gives the base class the longer procedure name
 * DeleteStandardEventTemplateClassificationByStandardEventTemplateIDAndClassificationItemID, not
 * the class name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    [Migrator.Framework.Migration(20100219133211)]
    public class M20100219133211_DeleteStandardEventTemplateClassification : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.DeleteStandardEventTemplateClassification);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteStandardEventTemplateClassificationByStandardEventTemplateIDAndClassificationItemID"; }
        }
    }
}
