using OblaVo.Bacchus.BusinessObjects.Common;
using Xunit;
using Wizards = OblaVo.Bacchus.BusinessObjects.Common.Wizards;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class WizardPageDefinitionCollectionTests
	{
		[Fact]
		public void RemovingAMiddlePage_RenumbersTheLaterPages()
		{
			WizardPageDefinitionCollection pages = new WizardPageDefinitionCollection();
			WizardPageDefinition first = pages.AddNewWizardPage();
			WizardPageDefinition second = pages.AddNewWizardPage();
			WizardPageDefinition third = pages.AddNewWizardPage();

			// Removing page 2 of 1, 2, 3 moves the third page down to 2, so the next page added is
			// numbered 3.
			pages.Remove(second);
			WizardPageDefinition added = pages.AddNewWizardPage();

			Assert.Equal(new[] { 1, 2, 3 }, new[] { first.PageNumber, third.PageNumber, added.PageNumber });
		}

		[Fact]
		public void PageAddedAfterRemovingAMiddlePage_IsFoundByItsNumber()
		{
			// After a removal, GetPage must find each page by the number it carries now, including
			// a page added afterwards.
			Wizards.WizardPageDefinitionCollection pages = Wizards.WizardPageDefinitionCollection.NewWizardPageDefinitionCollection();
			pages.AddNewWizardPage();
			Wizards.WizardPageDefinition second = pages.AddNewWizardPage();
			Wizards.WizardPageDefinition third = pages.AddNewWizardPage();

			pages.Remove(second);
			Wizards.WizardPageDefinition added = pages.AddNewWizardPage();

			Assert.Same(third, pages.GetPage(third.PageNumber));
			Assert.Same(added, pages.GetPage(added.PageNumber));
		}
	}
}
