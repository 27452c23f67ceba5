/*
 * Runs the UpdateStandardEventTemplateRiskAssessmentByPK resource script first, then the inherited
 * Up. SprocName gives the base class that procedure name, which differs from the class name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    [Migrator.Framework.Migration(20100219144248)]
    public class M20100219144248_UpdateStandardEventRiskAssessmentByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(StandardEventTemplates.UpdateStandardEventTemplateRiskAssessmentByPK);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateStandardEventTemplateRiskAssessmentByPK"; }
        }
    }
}
