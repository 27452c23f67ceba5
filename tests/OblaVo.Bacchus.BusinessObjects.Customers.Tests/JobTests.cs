using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Customers.Tests
{
	/// <summary>
	/// The customer jobs, run on the server side against the application server stand-in; whatever
	/// reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("jsmith"), new string[0]);
		}

		[Fact]
		public void Customer_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			Customer customer = Customer.NewCustomer();
			customer.Name = "Acme";
			customer.PostCode = new string('9', 201);
			Assert.False(customer.CheckAllRules());
			Assert.Contains("post code field has exceeded the maximum length of 200", customer.BrokenRulesString);
			customer.PostCode = "AB1 2CD";
			Assert.True(customer.CheckAllRules());
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => customer.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("BacchusBusinessBase2.Fetch", logged.InnerException.StackTrace);
			Assert.Contains("DataPortal_Update", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void Complaints_OpenAndOverdueCounts_FollowTheCustomersIncidentSummaries()
		{
			Customer customer = Customer.NewCustomer();
			CustomerIncidentSummaryCollection complaints = customer.CustomerIncidentSummaryCollection;
			complaints.AddNonPersistentIncident(Summary(1, DateTime.Today.AddDays(-3), 1));
			CustomerIncidentSummary closedLate = complaints.AddNonPersistentIncident(Summary(2, DateTime.Today.AddDays(-3), 2));
			CustomerIncidentSummary openLate = complaints.AddNonPersistentIncident(Summary(3, DateTime.Today.AddDays(-1), 1));
			complaints.AddNonPersistentIncident(Summary(4, DateTime.Today, 1));
			complaints.AddNonPersistentIncident(Summary(5, null, 1));

			Assert.Equal(4, customer.CountOfOpenIncidents);
			Assert.Equal(2, customer.CountOfOverdueIncidents);
			Assert.True(customer.CheckAllWarnings());
			Assert.Equal("2 Complaint(s) Overdue", customer.WarningsCollection.Cast<Warning>().Single().Description);

			complaints.Remove(openLate);
			complaints.Remove(closedLate);

			Assert.Equal(3, customer.CountOfOpenIncidents);
			Assert.Equal(1, customer.CountOfOverdueIncidents);
			Assert.Equal(3, customer.IncidentSummariesCount);
		}

		[Fact]
		public void Contacts_WithoutNamesLeaveTheCustomerInvalid_AndDeletedOnesAreNotCounted()
		{
			Customer customer = Customer.NewCustomer();
			customer.Name = "Acme";
			CustomerContact jane = customer.CustomerContactsCollection.AddNewCustomerContact();

			Assert.False(customer.CheckAllRules());
			Assert.Contains("A Forename for the Contact must be specified", jane.BrokenRulesString);
			Assert.Contains("A Surname must be specified for the Contact", jane.BrokenRulesString);
			jane.FirstName = "Jane";
			jane.LastName = "Doe";
			CustomerContact john = customer.CustomerContactsCollection.AddNewCustomerContact();
			john.FirstName = "John";
			john.LastName = "Roe";
			john.IsContactDeleted = true;

			Assert.True(customer.CheckAllRules());
			Assert.Equal(1, customer.ContactsCount);
		}

		[Fact]
		public void ReferenceChecks_BeforeDeletingACustomer_EndAtTheDatabaseConnection()
		{
			ServerLog.Published.Clear();
			Assert.Throws<DataPortalException>(() => CustomerRefStatusRO.GetConflictStatus(42));
			Assert.Throws<DataPortalException>(() => CustomerDeleteStatusCheck.GetCustomerDeleteStatusCheck(Customer.NewCustomer()));

			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Select(x => (SqlException)x.InnerException).ToArray();
			Assert.Contains("CustomerRefStatusRO.DataPortal_Fetch", logged[0].StackTrace);
			Assert.Contains("CustomerDeleteStatusCheck.Fetch", logged[1].StackTrace);
		}

		[Fact]
		public void ComplaintSummary_ShowsTheRaisingPersonOnceHoweverOftenItIsRead()
		{
			object[] values = Summary(6, null, 1);
			values[20] = "Acme/North";
			values[19] = "Jane Doe";
			var summary = Customer.NewCustomer().CustomerIncidentSummaryCollection.AddNonPersistentIncident(values);

			Assert.Equal("Acme/North(Jane Doe)", summary.RaisingCustomerPath);
			Assert.Equal("Acme/North(Jane Doe)", summary.RaisingCustomerPath);
		}

		[Fact]
		public void ComplaintSummary_UpdatedFromTheSameCustomer_ShowsThePersonsOnce()
		{
			object[] values = Summary(7, null, 1);
			values[18] = "Parts Ltd";
			values[19] = "Jane Doe";
			values[20] = "Acme/North";
			values[25] = "Bob Roe";
			Customer customer = Customer.NewCustomer();
			CustomerIncidentSummary summary = customer.CustomerIncidentSummaryCollection.AddNonPersistentIncident(values);

			customer.UpdateFromCustomer((Customer)customer.Clone());

			Assert.Equal("Parts Ltd(Bob Roe)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Acme/North(Jane Doe)", summary.RaisingCustomerPath);
		}

		[Fact]
		public void ComplaintSummary_RaisedByACustomersContact_NamesTheContact()
		{
			object[] values = Summary(8, null, 1);
			values[4] = 3;
			values[5] = 9;
			values[19] = "Jane Doe";
			values[20] = "Acme/North";
			var summary = Customer.NewCustomer().CustomerIncidentSummaryCollection.AddNonPersistentIncident(values);

			Assert.Equal("Acme/North (Jane Doe)", summary.RaisingName);
		}

		/// <summary>The row SelectCustomerIncidentSummarysByCustomerID gives for one complaint.</summary>
		private static object[] Summary(int id, DateTime? targetDate, int statusID)
		{
			object[] values = new object[27];
			values[0] = id;
			values[1] = "C" + id;
			values[2] = targetDate;
			values[9] = statusID;
			values[26] = new byte[8];
			return values;
		}
	}
}
