using System.Linq;
using System.Threading;
using OblaVo.Observer;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class DataFieldListTests
	{
		static DataFieldListTests()
		{
			// The list's weak delegates start the observer's endless purge loop: started here on a
			// plain thread, as in JobTests.
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		[Fact]
		public void FromXml_FieldWithNoValueAfterAnArchivedField_IsKept()
		{
			DataFieldList fields = new DataFieldList();
			fields.Add(DataFieldFactory.GetDataField("Cause", "string", "Wet floor"));
			fields.Add(DataFieldFactory.GetDataField("Cost", "numeric", null));
			fields.Add(DataFieldFactory.GetDataField("Witness", "string", ""));
			// The stored form of a report whose first field was archived since.
			int first = fields.GetXml().IndexOf("<Archived>false</Archived>");
			string xml = fields.GetXml().Remove(first, 26).Insert(first, "<Archived>true</Archived>");

			DataFieldList read = new DataFieldList();
			read.FromXml(xml);

			Assert.Equal(new[] { "Cost", "Witness" }, read.Select(f => f.Name));
			Assert.Null(read.GetDataFieldByName("Cost").Value);
			Assert.Equal("", read.GetDataFieldByName("Witness").Value);
		}
	}
}
