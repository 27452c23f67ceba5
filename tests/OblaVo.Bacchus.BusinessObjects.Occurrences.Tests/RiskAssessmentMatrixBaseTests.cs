using System.Linq;
using System.Threading;
using Bacchus.Tests;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Server;
using OblaVo.Observer;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class RiskAssessmentMatrixBaseTests
	{
		static RiskAssessmentMatrixBaseTests()
		{
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		public RiskAssessmentMatrixBaseTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
			IdentityUtils.Setidentity(new TestIdentity());
			Session.Instance().SetOnline(true);
		}

		[Fact]
		public void RangeDirection_WordNames_ComparedAsText()
		{
			RiskAssessmentMatrix matrix = RiskAssessmentMatrix.GetDefaultV6RiskAssessmentMatrix();
			matrix.MatrixYValuesCollection.First().Name = "Level 5";
			matrix.MatrixYValuesCollection.Last().Name = "Level 1";

			Assert.True(matrix.RangeYHighToLow);
			Assert.False(matrix.RangeXHighToLow);
		}
	}
}
