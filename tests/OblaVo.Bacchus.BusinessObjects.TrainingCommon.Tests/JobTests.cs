using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon.Tests
{
	/// <summary>
	/// The jobs of the training event templates, run on the server side against the application
	/// server stand-in; whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			// There is no class fixture here. StandIn.Start runs before each test because xunit
			// makes a new instance per test.
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		[Fact]
		public void Template_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			var template = TrainingEventTemplate.NewTrainingEventTemplate();
			// Templates start in the Academy category, whereas new events start Unclassified.
			Assert.Equal((int)SystemTrainingEventCategory.Academy, template.EventCategoryID);

			Assert.False(template.CheckAllRules());
			Assert.Contains("Title", template.BrokenRulesString);
			// Saving an invalid template throws nothing and returns the same instance, unlike the
			// valid save below.
			Assert.Same(template, template.Save());
			// 201 characters is one over the 200 limit.
			template.Title = new string('x', 201);
			Assert.False(template.CheckAllRules());
			Assert.Contains("maximum length of 200", template.BrokenRulesString);
			template.Title = "Fire safety";
			template.Duration = 3;
			template.DurationMeasure = TrainingEventDurationMeasure.Hours;
			Assert.True(template.CheckAllRules());
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => template.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("BacchusBusinessBase2.Fetch", logged.InnerException.StackTrace);
			Assert.Contains("GetServerObject", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void Renewal_IsCheckedOnlyForRenewableTemplates_AndNamedInWords()
		{
			var template = TrainingEventTemplate.NewTrainingEventTemplate();
			template.Title = "First aid";
			// RenewValue 0 passes while IsRenewable is false, because the renewal rules apply only
			// to renewable templates.
			template.RenewValue = 0;
			Assert.True(template.CheckAllRules());

			template.IsRenewable = true;
			Assert.False(template.CheckAllRules());
			Assert.Contains("Renew Value must be at least 1", template.BrokenRulesString);
			template.RenewValue = 2;
			// Undefined counts as no renew measure.
			template.RenewMeasure = TrainingEventRenewMeasure.Undefined;
			Assert.False(template.CheckAllRules());
			Assert.Contains("Renew Measure must be defined", template.BrokenRulesString);
			template.RenewMeasure = TrainingEventRenewMeasure.Weeks;
			Assert.True(template.CheckAllRules());

			template.DurationMeasure = TrainingEventDurationMeasure.Hours;
			Assert.Equal("Weeks", template.RenewMeasureName);
			Assert.Equal("Hours", template.DurationMeasureName);
		}

		[Fact]
		public void StoredTemplate_FetchAndDeleteCheck_EndAtTheDatabaseConnection()
		{
			ServerLog.Published.Clear();
			var fetch = Assert.ThrowsAny<Exception>(() => TrainingEventTemplate.GetTrainingEventTemplate(42));
			var template = TrainingEventTemplate.NewTrainingEventTemplate();
			// The status check is begun with no callback or state, and the failure surfaces from
			// EndStatusCheck.
			var check = Assert.ThrowsAny<Exception>(() => template.EndStatusCheck(template.BeginStatusCheck(null, null)));

			// In both cases the innermost exception is ServerOperationException, whatever wraps
			// it.
			Assert.IsType<ServerOperationException>(fetch.GetBaseException());
			Assert.IsType<ServerOperationException>(check.GetBaseException());
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Select(x => x.InnerException).ToList();
			Assert.Equal(2, logged.Count);
			Assert.All(logged, x => Assert.IsType<SqlException>(x));
			Assert.Contains("BacchusBusinessBase2.Fetch", logged[0].StackTrace);
			Assert.Contains("BaseDeleteStatusCheck.Fetch", logged[1].StackTrace);
		}
	}
}
