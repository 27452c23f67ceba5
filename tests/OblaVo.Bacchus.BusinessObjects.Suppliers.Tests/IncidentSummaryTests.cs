using System;
using System.Data;
using System.Reflection;
using CSLA.Data;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers.Tests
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

		/// <summary>A summary read from a row raised by Ann, contact 9 of customer 7 (Beta), against Acme's person Bob.</summary>
		private static SupplierIncidentSummary Fetched()
		{
			var table = new DataTable();
			foreach (string column in Columns)
				table.Columns.Add(column, typeof(object));
			DataRow row = table.NewRow();
			foreach (string column in Columns)
				row[column] = DBNull.Value;
			row["ID"] = 4;
			row["RaisingCustomerID"] = 7;
			row["RaisingPersonID"] = 9;
			row["RaisedAgainstSupplierPath"] = "Acme";
			row["RaisedAgainstPersonName"] = "Bob";
			row["RaisingCustomerPath"] = "Beta";
			row["RaisingPersonName"] = "Ann";
			table.Rows.Add(row);
			IDataReader reader = table.CreateDataReader();
			reader.Read();
			return (SupplierIncidentSummary)typeof(SupplierIncidentSummary)
				.GetMethod("GetSupplierIncidentSummary", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { new SafeDataReader(reader), true });
		}

		[Fact]
		public void FetchedSummary_RaisedByACustomersContact_NamesTheContact()
		{
			Assert.Equal("Beta (Ann)", Fetched().RaisingName);
		}

		[Fact]
		public void SummaryUpdatedFromAnother_NamesThePersonsOnce()
		{
			SupplierIncidentSummary summary = Fetched();

			// Supplier.UpdateFromSupplier copies each summary of the updated supplier into the shown one.
			typeof(SupplierIncidentSummary).GetMethod("CopyValues", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(summary, new object[] { Fetched() });

			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Beta(Ann)", summary.RaisingCustomerPath);
		}
	}
}
