using System;
using System.Data;
using CSLA.Data;

namespace Bacchus.Tests
{
	/// <summary>
	/// The row an incident summary is read from (003 IncidentSummary, 010 SupplierIncidentSummary): raised by Ann
	/// at customer Beta, against Acme's person Bob.
	/// </summary>
	internal static class IncidentSummaryRow
	{
		private static readonly string[] Columns =
		{
			"ID", "Number", "TargetDate", "Details", "RaisingCustomerID", "RaisingPersonID", "RaisedAgainstDepartmentID",
			"StatusName", "SeverityName", "StatusID", "RaisedAgainstAreaOfStandardPath", "ClosedDate", "ClosedByPersonName",
			"FaultCategoryPath", "OwnerPersonName", "RaisedAgainstProcessDescription", "RaisedAgainstProductServiceDescription",
			"RaisedAgainstDepartmentPath", "RaisedAgainstSupplierPath", "RaisingPersonName", "RaisingCustomerPath", "RaisedDate",
			"ResolutionPath", "RootCausePath", "IncidentSourceTypePath", "RaisedAgainstPersonName", "Version"
		};

		/// <summary>A reader on the row; raisedByCustomer makes Ann contact 9 of customer 7.</summary>
		public static SafeDataReader Read(bool raisedByCustomer)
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
			return new SafeDataReader(reader);
		}
	}
}
