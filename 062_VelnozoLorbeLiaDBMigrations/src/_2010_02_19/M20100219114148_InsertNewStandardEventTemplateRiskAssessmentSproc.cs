/*
 * Runs the InsertNewStandardEventTemplateRiskAssessment script from the StandardEventTemplates
 * resources first, then the inherited AddSprocMigration Up. SprocName gives the base class the
 * procedure name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    [Migrator.Framework.Migration(20100219114148)]
    public class M20100219114148_InsertNewStandardEventTemplateRiskAssessmentSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.InsertNewStandardEventTemplateRiskAssessment);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewStandardEventTemplateRiskAssessment"; }
        }
    }
}
