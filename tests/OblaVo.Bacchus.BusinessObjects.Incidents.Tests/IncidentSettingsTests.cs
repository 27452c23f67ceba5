using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.Tests
{
	/// <summary>
	/// A user's incident settings read back from the XML that DoSerializeSettings writes.
	/// </summary>
	public class IncidentSettingsTests
	{
		private const string Saved = "<?xml version=\"1.0\"?><Settings><mMetricLookAhead Val=\"7\" /><mKeywordSearch Val=\"True\" />"
			+ "<mShowMRU Val=\"True\" /><mShowSearchFolders Val=\"True\" /><mShowMyFolders Val=\"True\" /><mShowNew Val=\"True\" />"
			+ "<mSearchFoldersIDList /><mMyFoldersIDList /><mLastViews /><mLastSearchConditions /><mMRUList />"
			+ "<mLastRegister Key=\"1\" /><mSettingsVersion Val=\"1\" /><mShowWizards Val=\"True\" />"
			+ "<mWizardsIDList><Wizard ID=\"4\" /></mWizardsIDList><mShowTemplates Val=\"False\" />"
			+ "<mTemplatesIDList><Template ID=\"9\" /><Template ID=\"2\" /></mTemplatesIDList></Settings>";

		[Fact]
		public void SettingsReadAgain_KeepOneEntryPerWizardAndTemplate()
		{
			var settings = IncidentSettings.NewIncidentSettings(7);

			settings.UpdateSettings(Saved);
			// Reading the same XML twice must not double the lists, and the IDs keep their saved
			// order, 9 before 2.
			settings.UpdateSettings(Saved);

			Assert.Equal(new object[] { 4 }, settings.WizardsIDList.ToArray());
			Assert.Equal(new object[] { 9, 2 }, settings.TemplatesIDList.ToArray());
		}
	}
}
