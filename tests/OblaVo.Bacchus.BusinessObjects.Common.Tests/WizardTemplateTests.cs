using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Xunit;
using Wizards = OblaVo.Bacchus.BusinessObjects.Common.Wizards;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class WizardTemplateTests
	{
		[Fact]
		public void CopiedTemplate_KeepsNameDescriptionAndModules_UnderItsOwnID()
		{
			WizardTemplate template = WizardTemplate.NewWizardTemplate();
			template.Name = "Slip report";
			template.Description = "Slips and trips";
			template.ModuleKey = ModuleKey.Audits;
			template.WizardModule = IncidentWizardTemplateModule.Audit;

			// The copy takes over name, description, module key and wizard module.
			WizardTemplate copy = WizardTemplate.NewWizardTemplate(template);

			Assert.Equal("Slip report", copy.Name);
			Assert.Equal("Slips and trips", copy.Description);
			Assert.Equal(ModuleKey.Audits, copy.ModuleKey);
			Assert.Equal(IncidentWizardTemplateModule.Audit, copy.WizardModule);
			// Each copy gets its own ID, so two copies of one template are never equal.
			Assert.NotEqual(copy, WizardTemplate.NewWizardTemplate(template));
		}

		[Fact]
		public void TwoCopiesOfATemplate_AreDistinct()
		{
			Wizards.WizardTemplate template = Wizards.WizardTemplate.NewWizardTemplate();

			// This holds even for a blank template.
			Assert.NotEqual(Wizards.WizardTemplate.NewWizardTemplate(template), Wizards.WizardTemplate.NewWizardTemplate(template));
		}
	}
}
