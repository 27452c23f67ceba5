using System.Security.Principal;
using System.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Audits.Tests
{
	/// <summary>
	/// A user's audit settings read back from the XML that DoSerializeSettings writes.
	/// </summary>
	public class AuditSettingsTests
	{
		/// <summary>
		/// Each m-named element keeps its value in Val. Column layouts are Column elements with
		/// Name, VisibleIndex and Width. The empty ChecklistTemplateFormColumnSettings element must
		/// read back as an empty list.
		/// </summary>
		private const string Saved = "<?xml version=\"1.0\"?><Settings><mMetricLookAhead Val=\"7\" /><mKeywordSearch Val=\"True\" />"
			+ "<mShowMRU Val=\"True\" /><mShowSearchFolders Val=\"True\" /><mShowMyFolders Val=\"True\" /><mShowNew Val=\"True\" />"
			+ "<mSearchFoldersIDList /><mMyFoldersIDList /><mLastViews /><mLastSearchConditions /><mMRUList />"
			+ "<mLastRegister Key=\"1\" /><mSettingsVersion Val=\"1\" /><mShowNewAudit Val=\"True\" /><mShowNewAuditFromWizard Val=\"True\" />"
			+ "<mWizardScheduleConfirmed Val=\"False\" /><mDefaultRelationshipScopeType Val=\"Process\" /><mDefaultTitleScopeType Val=\"Structure\" />"
			+ "<mDefaultCategoryID Val=\"4\" /><ChecklistFormColumnSettings><Column Name=\"Title\" VisibleIndex=\"2\" Width=\"120\" /></ChecklistFormColumnSettings>"
			+ "<ChecklistTemplateFormColumnSettings /></Settings>";

		public AuditSettingsTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		[Fact]
		public void SavedSettings_BringBackWizardDefaultsAndColumnLayouts()
		{
			var settings = AuditSettings.NewAuditSettings(7);

			// UpdateSettings overwrites the new settings with the values in the XML.
			settings.UpdateSettings(Saved);

			Assert.False(settings.WizardScheduleConfirmed);
			Assert.Equal("Process", settings.DefaultRelationshipScopeType);
			Assert.Equal("Structure", settings.DefaultTitleScopeType);
			Assert.Equal(4, settings.DefaultCategoryID);
			var column = Assert.Single(settings.ChecklistFormColumnSettings);
			Assert.Equal("Title", column.ColumnName);
			Assert.Equal(2, column.VisibleIndex);
			Assert.Equal(120, column.Width);
			Assert.Empty(settings.ChecklistTemplateFormColumnSettings);
		}
	}
}
