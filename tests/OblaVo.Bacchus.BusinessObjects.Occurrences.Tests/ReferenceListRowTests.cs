using System.ComponentModel;
using System.Data;
using System.Linq;
using Csla.Data;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class ReferenceListRowTests
	{
		[Fact]
		public void TwoColumnsOfANonPersonTable_GiveParentIDAndCalculatedPathOnce()
		{
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Code", typeof(string));
			table.Columns.Add("ParentID", typeof(int));
			table.Columns.Add("CalculatedPath", typeof(string));
			table.Rows.Add(4, "Slip", "SL", 2, "Hazards\\Slip");

			using (SafeDataReader reader = new SafeDataReader(table.CreateDataReader()))
			{
				reader.Read();
				ReferenceListRow row = ReferenceListRow.GetReferenceListRow(reader, "Name,Code", "Hazard");

				Assert.Equal(new[] { "ID", "Name", "Code", "ParentID", "CalculatedPath" },
					row.GetProperties().Cast<PropertyDescriptor>().Select(p => p.Name));
			}
		}
	}
}
