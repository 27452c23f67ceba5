/*
 * Runs the DeleteStandardEventTemplateRiskAssessment resource script, then the inherited Up.
 * SprocName gives the base class the procedure name DeleteStandardEventTemplateRiskAssessmentByPK.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
	[Migrator.Framework.Migration(20100219133403)]
    public class M20100219133403_DeleteStandardEventTemplateRiskAssessment : AddSprocMigration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(StandardEventTemplates.DeleteStandardEventTemplateRiskAssessment);
			base.Up();
		}
        
        protected override string SprocName
        {
            get { return "DeleteStandardEventTemplateRiskAssessmentByPK"; }
        }
	}
}
