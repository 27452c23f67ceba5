using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class ModuleSettingsBaseTests
	{
		/// <summary>
		/// The MRU items are stored newest first with keys 12, 5, 9, neither ascending nor
		/// descending, so any re-sorting on read would show.
		/// </summary>
		private const string Stored =
			"<?xml version=\"1.0\" standalone=\"no\"?><Settings><mMetricLookAhead Val=\"7\" /><mKeywordSearch Val=\"True\" />" +
			"<mKeywordSearchFields Val=\"Title;Number\" /><mShowMRU Val=\"True\" /><mShowSearchFolders Val=\"True\" />" +
			"<mShowMyFolders Val=\"True\" /><mShowNew Val=\"True\" /><mSearchFoldersIDList /><mMyFoldersIDList /><mLastViews />" +
			"<mLastSearchConditions /><mMRUList><MRUItem Description=\"Newest\" Key=\"12\" /><MRUItem Description=\"Older\" Key=\"5\" />" +
			"<MRUItem Description=\"Oldest\" Key=\"9\" /></mMRUList><mLastRegister Key=\"1\" /><mSettingsVersion Val=\"1\" /></Settings>";

		[Fact]
		public void UpdateSettings_ReadsBackTheStoredKeywordSearchFields()
		{
			var settings = new Settings();

			settings.UpdateSettings(Stored);

			Assert.Equal("Title;Number", settings.KeywordSearchFields);
		}

		[Fact]
		public void UpdateSettings_KeepsTheStoredOrderOfTheMRUList()
		{
			var settings = new Settings();

			settings.UpdateSettings(Stored);

			// A sort by key would give 5, 9, 12; the stored order must survive.
			Assert.Equal(new[] { 12, 5, 9 }, settings.MRUList.Cast<MRUItem>().Select(item => item.Key));
		}

		/// <summary>The settings of a module that keeps no settings of its own.</summary>
		private class Settings : ModuleSettingsBase
		{
		}
	}
}
