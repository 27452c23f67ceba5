using System;
using OblaVo.Utilities;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class ProgressTests
	{
		[Fact]
		public void UpdateProgress_TellsTheHandlerWhichMeterMoved()
		{
			var progress = new Progress();
			object sender = null;
			progress.OnUpdateProgress += (s, e) => sender = s;

			progress.UpdateProgress("Copying", 3);

			Assert.Same(progress, sender);
		}

		[Fact]
		public void InitializeProgress_TellsTheHandlerWhichMeterStarted()
		{
			var progress = new Progress();
			object sender = null;
			progress.OnInitializeProgress += (s, e) => sender = s;

			progress.InitializeProgress(10);

			Assert.Same(progress, sender);
		}
	}
}
