using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class RiskAssessmentMatrixBaseTests : StandInTests
	{
		[Fact]
		public void RangeDirection_WordNames_ComparedAsText()
		{
			RiskAssessmentMatrix matrix = RiskAssessmentMatrix.GetDefaultV6RiskAssessmentMatrix();
			// These names are no plain numbers, so direction follows text order: "Level 5" first,
			// "Level 1" last.
			matrix.MatrixYValuesCollection.First().Name = "Level 5";
			matrix.MatrixYValuesCollection.Last().Name = "Level 1";

			Assert.True(matrix.RangeYHighToLow);
			Assert.False(matrix.RangeXHighToLow);
		}
	}
}
