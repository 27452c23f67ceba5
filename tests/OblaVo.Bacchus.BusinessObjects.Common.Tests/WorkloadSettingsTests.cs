using OblaVo.Bacchus.BusinessObjects.Common;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class WorkloadSettingsTests
	{
		[Fact]
		public void SettingsReadTwice_HoldEachSelectedMetricOnce()
		{
			WorkloadSettings settings = WorkloadSettings.NewWorkloadSettings(12);
			string stored = "<?xml version=\"1.0\"?><Settings><mMetricLookAhead Val=\"7\" /><mSelectedMetricIDs>" +
				"<SelectedMetric ID=\"3\" /><SelectedMetric ID=\"5\" /></mSelectedMetricIDs><mSettingsVersion Val=\"2\" /></Settings>";

			// Reading the same settings twice must replace the selected IDs, giving 3, 5 rather
			// than 3, 5, 3, 5.
			settings.UpdateSettings(stored);
			settings.UpdateSettings(stored);

			// Compared as objects, since the list holds boxed integers.
			Assert.Equal(new object[] { 3, 5 }, settings.SelectedMetricIDs.ToArray());
		}
	}
}
