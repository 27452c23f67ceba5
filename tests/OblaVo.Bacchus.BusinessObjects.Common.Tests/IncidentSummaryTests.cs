using System;
using System.Data;
using CSLA.Data;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class IncidentSummaryTests
	{
		private static readonly string[] Columns =
		{
			"ID", "Number", "TargetDate", "Details", "RaisingCustomerID", "RaisingPersonID", "RaisedAgainstDepartmentID",
			"StatusName", "SeverityName", "StatusID", "RaisedAgainstAreaOfStandardPath", "ClosedDate", "ClosedByPersonName",
			"FaultCategoryPath", "OwnerPersonName", "RaisedAgainstProcessDescription", "RaisedAgainstProductServiceDescription",
			"RaisedAgainstDepartmentPath", "RaisedAgainstSupplierPath", "RaisingPersonName", "RaisingCustomerPath", "RaisedDate",
			"ResolutionPath", "RootCausePath", "IncidentSourceTypePath", "RaisedAgainstPersonName", "Version"
		};

		/// <summary>A summary read from a row raised by Ann at customer Beta, against Acme's person Bob.</summary>
		private static IncidentSummary Fetched(bool raisedByCustomer = false)
		{
			var table = new DataTable();
			foreach (string column in Columns)
				table.Columns.Add(column, typeof(object));
			DataRow row = table.NewRow();
			foreach (string column in Columns)
				row[column] = DBNull.Value;
			row["ID"] = 4;
			row["RaisedAgainstDepartmentID"] = -1;
			row["RaisedAgainstSupplierPath"] = "Acme";
			row["RaisedAgainstPersonName"] = "Bob";
			row["RaisingCustomerPath"] = "Beta";
			row["RaisingPersonName"] = "Ann";
			if (raisedByCustomer)
			{
				row["RaisingCustomerID"] = 7;
				row["RaisingPersonID"] = 9;
			}
			table.Rows.Add(row);
			IDataReader reader = table.CreateDataReader();
			reader.Read();
			return IncidentSummary.GetIncidentSummary(new SafeDataReader(reader), true);
		}

		[Fact]
		public void SupplierAndCustomerPaths_ReadTwice_NameThePersonOnce()
		{
			IncidentSummary summary = Fetched();

			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Beta(Ann)", summary.RaisingCustomerPath);
			Assert.Equal("Beta(Ann)", summary.RaisingCustomerPath);
			Assert.Equal("Acme", summary.RaisedAgainstName);
		}

		[Fact]
		public void CopyOfASummary_NamesThePersonOnce()
		{
			IncidentSummary summary = Fetched();

			IncidentSummary copy = IncidentSummary.NewIncidentSummary(summary);

			Assert.Equal("Acme(Bob)", copy.RaisedAgainstSupplierPath);
			Assert.Equal("Beta(Ann)", copy.RaisingCustomerPath);
			Assert.Equal("Acme", copy.RaisedAgainstName);
			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
		}

		[Fact]
		public void RaisingName_OfASummaryRaisedByACustomersContact_NamesTheContact()
		{
			Assert.Equal("Beta (Ann)", Fetched(true).RaisingName);
		}
	}
}
