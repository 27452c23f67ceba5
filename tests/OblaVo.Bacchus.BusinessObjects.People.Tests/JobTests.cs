using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.People.Tests
{
	/// <summary>
	/// The jobs of the people objects, run on the server side against the application server stand-in;
	/// whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
			// Cleared here so that First() in LoggedSqlError finds this test's error.
			ServerLog.Published.Clear();
		}

		/// <summary>
		/// The SQL error behind the first logged database failure; the test fails if it is anything
		/// else.
		/// </summary>
		private static SqlException LoggedSqlError()
			=> Assert.IsType<SqlException>(ServerLog.Published.OfType<DatabaseOperationException>().First().InnerException);

		[Fact]
		public void Person_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			var person = Person.NewPerson();
			// A new person breaks the LastName rule until names are given.
			Assert.False(person.CheckAllRules());
			Assert.Contains("A LastName must be specified", person.BrokenRulesString);
			person.FirstName = "Jane";
			person.LastName = "Smith";
			Assert.True(person.CheckAllRules());

			var e = Assert.Throws<DataPortalException>(() => person.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			Assert.Contains("Person.DataPortal_Fetch", LoggedSqlError().StackTrace);
		}

		[Fact]
		public void JobRole_WithDuplicateCompetencyMended_IsSavedToTheDatabaseConnection()
		{
			var role = JobRole.NewJobRole();
			role.Title = "Nurse";
			role.Competencies.AddNewJobRoleCompetency().Title = "Fire safety";
			var second = role.Competencies.AddNewJobRoleCompetency();
			second.Title = "Fire safety";
			Assert.False(role.CheckAllRules());
			// The duplicate is reported on the second competency, not the first.
			Assert.Contains("This competency has already been added to the job role", second.BrokenRulesString);
			second.Title = "First aid";
			Assert.True(role.CheckAllRules());

			Assert.Throws<DataPortalException>(() => role.Save());
			Assert.Contains("BacchusBusinessBase2.Fetch", LoggedSqlError().StackTrace);
		}

		[Fact]
		public void AcademySync_AndJobRoleMatrix_EndAtTheDatabaseConnection()
		{
			// ThrowsAny accepts any wrapper, so only the innermost exception is checked.
			var sync = Assert.ThrowsAny<Exception>(() => UserSync.UpdateUserSyncByPK(5, 77, DateTime.Today));
			Assert.IsType<SqlException>(sync.GetBaseException());

			Assert.Throws<DataPortalException>(() => JobRoleCompetencyRequirementCollection.GetJobRoleCompetencyRequirementCollection(
				new JobRoleCompetencyRequirementCriteria(new List<int> { 1, 2 }, new List<int>())));
			Assert.Contains("MatrixCollectionBase.Fetch", LoggedSqlError().StackTrace);
		}
	}
}
