using System.ComponentModel;
using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class MatrixRowItemPropertyDescriptorTests : StandInTests
	{
		[Fact]
		public void SetValue_ColumnWhoseRowHasNoCell_IsIgnored()
		{
			RiskAssessmentMatrix matrix = RiskAssessmentMatrix.GetDefaultV6RiskAssessmentMatrix();
			// Removing the first cell leaves exactly one row with four cells.
			matrix.MatrixCellsCollection.Remove(matrix.MatrixCellsCollection[0]);
			BindableMatrixRow row = matrix.BindableMatrix.Cast<BindableMatrixRow>().Single(r => r.Cells.Count == 4);
			// The column whose cell was removed reads as 0.
			PropertyDescriptor column = TypeDescriptor.GetProperties(row).Cast<PropertyDescriptor>().Single(p => 0.Equals(p.GetValue(row)));

			// Setting a column that has no cell creates none; it still reads 0 afterwards.
			column.SetValue(row, "-3");

			Assert.Equal(0, column.GetValue(row));
		}
	}
}
