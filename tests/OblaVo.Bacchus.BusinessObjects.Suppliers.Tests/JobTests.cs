using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Suppliers.FactoryHelpers;
using OblaVo.Bacchus.Security.Common;
using Velnozo.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers.Tests
{
	/// <summary>
	/// The supplier jobs, run on the server side against the application server stand-in; whatever
	/// reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests : IClassFixture<JobTests.Startup>
	{
		/// <summary>What the host program does at start (the module registers its types by name), run once; stops the work manager at exit.</summary>
		public class Startup : IDisposable
		{
			/// <summary>
			/// Join blocks until registration ends, so every test sees the registered names.
			/// </summary>
			public Startup()
			{
				// The lookup cache opens async operations on the current context, which xunit's context waits for.
				var t = new Thread(SupplierFactoryHelper.Register);
				t.Start();
				t.Join();
			}
			/// <summary>
			/// Runs once, after the last test of the class.
			/// </summary>
			public void Dispose() { WorkManager.Instance.Dispose(); }
		}

		public JobTests(Startup startup)
		{
			// xunit builds a new instance per test, so StandIn.Start runs before every test.
			StandIn.Start();
			// Server calls take the caller from the thread's principal, which has no roles here.
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("jsmith"), new string[0]);
		}

		[Fact]
		public void Supplier_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			Supplier supplier = Supplier.NewSupplier();
			supplier.Name = "Acme Castings";
			// 201 and 21 characters each break a length rule. The reference number limit is 20, as
			// the message states.
			supplier.PostCode = new string('9', 201);
			supplier.ReferenceNumber = new string('R', 21);
			Assert.False(supplier.CheckAllRules());
			Assert.Contains("post code field has exceeded the maximum", supplier.BrokenRulesString);
			Assert.Contains("reference number field has exceeded the maximum length of 20", supplier.BrokenRulesString);
			supplier.PostCode = "AB1 2CD";
			supplier.ReferenceNumber = "REF-1";
			// Both approval IDs are set and the lengths are within limits, so every rule passes.
			supplier.SupplierApprovalStatusID = 3;
			supplier.SupplierApprovalBasisID = 4;
			Assert.True(supplier.CheckAllRules());
			// Cleared so that the single DatabaseOperationException checked below comes from this
			// save alone.
			ServerLog.Published.Clear();

			// No database answers at localhost, so the save fails on the server and the client
			// gets a DataPortalException wrapping ServerOperationException.
			var e = Assert.Throws<DataPortalException>(() => supplier.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			// The first database access on save is a managed list item fetch. The last log entry
			// comes from DataPortal_Update.
			Assert.Contains("ManagedListItemBase.DataPortal_Fetch", logged.InnerException.StackTrace);
			Assert.Contains("DataPortal_Update", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void ApprovalStatusAndBasis_AreFlatNamedLists_RegisteredByName_WhoseLookupsAreReadFromTheDatabase()
		{
			// These names are the ones registered in Startup.
			Assert.IsType<SupplierApprovalStatusLookupList>(LookupListFactory.Instance.NewLookupList("SupplierApprovalStatus"));
			Assert.Equal(SecurableCommandID.AdministrationApprovalBasisSelect, LookupListFactory.Instance.GetListDescriptor("SupplierApprovalBasis").SecurableCommandID);
			Assert.IsType<SupplierApprovalStatusList>(ListFactory.Instance.NewList("SupplierApprovalStatus"));
			SupplierApprovalStatus status = SupplierApprovalStatus.NewSupplierApprovalStatus();
			SupplierApprovalBasis basis = SupplierApprovalBasis.NewSupplierApprovalBasis();
			// A new status or basis has no Name, which breaks its rules.
			Assert.False(status.CheckAllRules());
			Assert.False(basis.CheckAllRules());
			Assert.Contains("A Name must be specified", status.BrokenRulesString);
			status.Name = "Approved";
			basis.Name = "ISO 9001 certificate";

			Assert.True(status.CheckAllRules());
			Assert.True(basis.CheckAllRules());
			// Neither list is hierarchical, so FullName is just the Name with no parent path.
			Assert.False(status.IsHierarchical || basis.IsHierarchical);
			Assert.Equal("Approved", status.FullName);
			Assert.Equal("ISO 9001 certificate", basis.FullName);

			ServerLog.Published.Clear();
			Assert.Throws<DataPortalException>(() => SupplierApprovalStatusLookupList.GetSupplierApprovalStatusLookupList());
			Assert.Throws<DataPortalException>(() => SupplierApprovalBasisLookupList.GetSupplierApprovalBasisLookupList());
			// Each of the two lookup fetches reaches SQL and logs one DatabaseOperationException.
			Assert.Equal(2, ServerLog.Published.OfType<DatabaseOperationException>().Count(x => x.InnerException is SqlException));
		}

		[Fact]
		public void Contacts_WithoutNamesOrTwiceInTheList_LeaveTheSupplierInvalid_AndDeletedOnesAreNotCounted()
		{
			Supplier supplier = Supplier.NewSupplier();
			supplier.Name = "Acme Castings";
			// A new contact starts with neither name, and that also leaves the supplier invalid.
			SupplierContact jane = supplier.SupplierContactsCollection.AddNewSupplierContact();

			Assert.False(supplier.CheckAllRules());
			Assert.Contains("A Forename for the Contact must be specified", jane.BrokenRulesString);
			Assert.Contains("A Surname must be specified for the Contact", jane.BrokenRulesString);
			jane.FirstName = "Jane";
			jane.LastName = "Doe";
			SupplierContact twin = supplier.SupplierContactsCollection.AddNewSupplierContact();
			twin.FirstName = "Jane";
			twin.LastName = "Doe";
			Assert.False(supplier.CheckAllRules());
			Assert.Contains("This contact is already in the list", twin.BrokenRulesString);
			// The changed name and the deleted flag together clear the duplicate. ContactsCount
			// leaves the deleted contact out, giving 1.
			twin.LastName = "Roe";
			twin.IsContactDeleted = true;

			Assert.True(supplier.CheckAllRules());
			Assert.Equal(1, supplier.ContactsCount);
		}

		[Fact]
		public void ReviewWarning_IsRaisedOnlyOnceTheReviewDateHasPassed()
		{
			Supplier supplier = Supplier.NewSupplier();
			supplier.Name = "Acme Castings";
			Assert.False(supplier.CheckAllWarnings());

			// Dates are strings in the short date format ("d"). A review date of today does not
			// warn; a date before today does.
			supplier.ReviewDate = DateTime.Today.ToString("d");
			Assert.False(supplier.CheckAllWarnings());
			supplier.ReviewDate = DateTime.Today.AddDays(-1).ToString("d");

			Assert.True(supplier.CheckAllWarnings());
			Assert.Equal("Review overdue", supplier.WarningsCollection.Cast<Warning>().Single().Description);
		}

		[Fact]
		public void ReferenceChecks_BeforeDeletingASupplier_EndAtTheDatabaseConnection()
		{
			ServerLog.Published.Clear();
			Assert.Throws<DataPortalException>(() => SupplierRefStatusRO.GetConflictStatus(42));
			Assert.Throws<DataPortalException>(() => SupplierDeleteStatusCheck.GetSupplierDeleteStatusCheck(Supplier.NewSupplier()));

			// The logs come in call order: the conflict status fetch first, then the delete status
			// check.
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Select(x => (SqlException)x.InnerException).ToArray();
			Assert.Contains("SupplierRefStatusRO.DataPortal_Fetch", logged[0].StackTrace);
			Assert.Contains("SupplierDeleteStatusCheck.Fetch", logged[1].StackTrace);
		}
	}
}
