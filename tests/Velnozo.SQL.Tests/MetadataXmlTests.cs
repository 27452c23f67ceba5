using OblaVo.Utilities;
using Velnozo.SQL.Metadata;
using Xunit;

namespace Velnozo.SQL.Tests
{
	public class MetadataXmlTests
	{
		[Fact]
		public void Metadata_RoundTripsThroughXml()
		{
			var md = new MetadataBase();
			var incident = md.Tables.AddNewTable("Incident", "tblIncident", "ID", "DeptID", "Raised");
			md.Tables.AddNewTable("Dept", "tblDept", "ID").AddPrimaryKey("ID");
			incident.AddForeignKey("Dept", "DeptID");
			// Set as Date, this column reads back as DateTime after the round trip.
			incident["Raised"].DataKind = DataKind.Date;
			// Multi-select on a foreign key column reads back as DataKind.MultiSelectList.
			incident["DeptID"].IsMultiSelect = true;
			// A table without columns writes its column dictionary as an empty element.
			md.Tables.AddNewTable("Audit", "tblAudit");

			// Setting AsXml rebuilds the whole model from the original's XML.
			var copy = new MetadataBase { AsXml = md.AsXml };

			Assert.Empty(copy.Tables["Audit"].Columns);
			var table = copy.Tables["Incident"];
			Assert.Equal("tblIncident", table.TableName);
			Assert.Equal(DataKind.DateTime, table["Raised"].DataKind);
			// The reference resolves to the copy's own Dept table object.
			Assert.Same(copy.Tables["Dept"], table["DeptID"].ReferenceTable);
			Assert.Equal(DataKind.MultiSelectList, table["DeptID"].DataKind);
		}
	}
}
