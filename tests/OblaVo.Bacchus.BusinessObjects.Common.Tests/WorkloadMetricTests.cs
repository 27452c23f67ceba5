using OblaVo.Bacchus.BusinessObjects.Common;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class WorkloadMetricTests
	{
		[Fact]
		public void MetricWithoutTitle_BreaksTheTitleRule()
		{
			// A new metric carries no title, so the title rule is broken.
			WorkloadMetric metric = WorkloadMetric.NewWorkloadMetric(7);

			Assert.False(metric.CheckAllRules());
			Assert.Contains("You must specify a Title for the Metric", metric.BrokenRulesString);
		}

		[Fact]
		public void TitleWithBraces_IsShownAsItIs()
		{
			WorkloadMetric metric = WorkloadMetric.NewWorkloadMetric(7);
			// ToString must not treat braces as format placeholders; passed to string.Format as a
			// format, "{CAPA}" would throw a FormatException.
			metric.Title = "Open {CAPA} actions";

			Assert.Equal("Open {CAPA} actions", metric.ToString());
		}
	}
}
