using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Audits.FactoryHelpers;
using OblaVo.Bacchus.BusinessObjects.Audits.Utils;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using Velnozo.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Audits.Tests
{
	/// <summary>
	/// The audit's jobs, run on the server side against the application server stand-in; whatever
	/// reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class AuditTests : IClassFixture<AuditTests.Startup>
	{
		/// <summary>Starts the lookup-list factory's cache off xunit's context (it waits on async work there); stops the work manager at the end.</summary>
		public class Startup : IDisposable
		{
			public Startup()
			{
				var t = new Thread(() => GC.KeepAlive(LookupListFactory.Instance));
				t.Start();
				t.Join();
			}
			public void Dispose() { WorkManager.Instance.Dispose(); }
		}

		public AuditTests(Startup startup)
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		private static string Day(int month, int day) => new DateTime(2030, month, day).ToString("d");

		/// <summary>A new audit with a title and a schedule; choosing its calendar reads the calendar from the database.</summary>
		private static Audit ScheduledAudit()
		{
			var audit = Audit.NewAudit();
			audit.Title = "Supplier audit";
			audit.ScheduledStartDate = Day(3, 4);
			var e = Assert.Throws<DataPortalException>(() => audit.AuditCategoryID = 3);
			Assert.Contains("AuditCategory.GetAuditCategory", e.StackTrace);
			return audit;
		}

		[Fact]
		public void Audit_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			var audit = Audit.NewAudit();
			Assert.False(audit.CheckAllRules());
			Assert.Contains("You must specify a Title for the Audit", audit.BrokenRulesString);
			Assert.Contains("You must select a Calendar for the Audit", audit.BrokenRulesString);
			Assert.Same(audit, audit.Save());

			ServerLog.Published.Clear();
			audit = ScheduledAudit();
			Assert.Equal(3, audit.AuditCategoryID);
			Assert.IsType<SqlException>(ServerLog.Published.Single().GetBaseException());
			audit.ActualStartDate = Day(3, 5);
			audit.ActualEndDate = Day(3, 4);
			Assert.False(audit.CheckAllRules());
			Assert.Contains("<ActualStartDate> must be before the <ActualEndDate>", audit.BrokenRulesString);
			audit.ActualEndDate = Day(3, 6);
			Assert.True(audit.CheckAllRules(), audit.BrokenRulesString);
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => audit.Save());

			Assert.Contains("DataPortal.Update", e.Message);
			var sql = ServerLog.Published.Select(x => x.GetBaseException()).OfType<SqlException>().Single();
			Assert.Contains("Audit.DataPortal_Fetch", sql.StackTrace);
		}

		[Fact]
		public void ScheduledEndDate_ClearedAgain_IsEmpty()
		{
			var audit = Audit.NewAudit();
			audit.ScheduledEndDate = Day(3, 10);

			audit.ScheduledEndDate = "";

			Assert.Equal("", audit.ScheduledEndDateCalendar);
		}

		[Fact]
		public void Closing_NeedsTheAuditPerformedItsReportAcceptedAndACloser()
		{
			var audit = ScheduledAudit();
			Assert.False(audit.CanAccept);
			audit.ClosedDate = Day(3, 9);
			Assert.False(audit.CheckAllRules());
			Assert.Contains("You must specify a closing person to close the Audit", audit.BrokenRulesString);
			Assert.Contains("You must specify the actual start date and end date in order to close the audit", audit.BrokenRulesString);

			audit.ClosedDate = "";
			audit.ActualStartDate = Day(3, 5);
			audit.ActualEndDate = Day(3, 6);
			audit.AgreedByPersonID = 7;
			Assert.True(audit.CanAccept);
			Assert.False(audit.CanClose);
			audit.ClosedDate = Day(3, 9);
			audit.ClosedByPersonID = 7;
			Assert.False(audit.CheckAllRules());
			Assert.Contains("You must accept the audit report in order to close the audit", audit.BrokenRulesString);

			audit.ClosedDate = "";
			audit.AgreedOnDate = Day(3, 8);
			Assert.True(audit.CanClose);
			audit.ClosedDate = Day(3, 9);
			Assert.True(audit.CheckAllRules(), audit.BrokenRulesString);
		}

		[Fact]
		public void StatusInEachMonth_FollowsScheduledPerformedAcceptedAndClosed()
		{
			var audit = ScheduledAudit();
			var window = new DateTime(2030, 1, 1);
			Assert.Equal(0, audit.GetAuditStatusInMonth(window, 3));
			audit.ScheduleConfirmed = true;
			Assert.Equal(1, audit.GetAuditStatusInMonth(window, 3));

			audit.ActualStartDate = Day(4, 2);
			audit.ActualEndDate = Day(4, 3);
			audit.AgreedByPersonID = 7;
			audit.AgreedOnDate = Day(5, 6);
			audit.ClosedByPersonID = 7;
			audit.ClosedDate = Day(7, 1);

			Assert.Equal(new[] { -1, -1, 1, 2, 3, -1, 5, -1 }, Enumerable.Range(1, 8).Select(m => audit.GetAuditStatusInMonth(window, m)));
			Assert.Equal(-1, audit.GetAuditStatusInMonth(window, 14));
		}

		/// <summary>The parameters an item's save sends with its update (DoModifyUpdate).</summary>
		private static IDataParameter[] UpdateParameters(object item)
		{
			return (IDataParameter[])item.GetType().GetMethod("GetParametersCollection", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(BusinessBaseUpdateType) }, null)
				.Invoke(item, new object[] { BusinessBaseUpdateType.Modify });
		}

		[Fact]
		public void Auditor_EditedNoteAndLeadFlag_GoWithItsUpdate()
		{
			var auditor = Audit.NewAudit().AuditorsCollection.AddNewAuditor(5, false);
			auditor.Note = "Leads the site visit";
			auditor.IsLeadAuditor = true;

			var update = UpdateParameters(auditor);

			Assert.NotNull(update);
			Assert.Equal(5, update.Single(p => p.ParameterName == "@PersonID").Value);
			Assert.Equal(true, update.Single(p => p.ParameterName == "@IsLeadAuditor").Value);
			Assert.Equal("Leads the site visit", update.Single(p => p.ParameterName == "@Note").Value);
		}

		[Fact]
		public void ScopeItem_EditedFlags_GoWithItsUpdate()
		{
			var item = Audit.NewAudit().AuditScopeItemsCollection.AddNewAuditScopeItem(8, ScopeItemType.AreaOfStandard, false);
			item.IsPlanned = true;

			var update = UpdateParameters(item);

			Assert.NotNull(update);
			Assert.Equal(8, update.Single(p => p.ParameterName == "@ItemID").Value);
			Assert.Equal(true, update.Single(p => p.ParameterName == "@IsPlanned").Value);
		}

		[Fact]
		public void ChecklistTemplateQuestions_AreNumberedByTheirLevels()
		{
			var questions = AuditChecklistTemplate.NewAuditChecklistTemplate().AuditChecklistTemplateQuestionsCollection;
			var first = questions.AddNewQuestion();
			var child = questions.AddNewQuestion();
			var grandchild = questions.AddNewQuestion();
			var second = questions.AddNewQuestion();

			questions.Demote(child);
			questions.Demote(grandchild);
			questions.Demote(grandchild);

			Assert.Equal(new[] { "1", "1.1", "1.1.1", "2" }, new[] { first, child, grandchild, second }.Select(q => q.Number));
		}

		[Fact]
		public void RecurringAuditDates_AreRefusedWithoutTheICalendarLicence()
		{
			var e = Assert.Throws<TypeInitializationException>(() =>
				RecurringAuditsHelper.GenerateOccurrenceDates("DTSTART:20300304\r\nRRULE:FREQ=WEEKLY;COUNT=3", SeriesBehaviour.DateRange));

			Assert.Contains("licence", e.InnerException.Message);
		}

		[Fact]
		public void Registering_LoadsTheIncidentsAssemblyBesideTheCaller()
		{
			var e = Assert.Throws<FileNotFoundException>(() => AuditFactoryHelper.Register());

			Assert.Equal(Path.Combine(Path.GetDirectoryName(new Uri(typeof(AuditTests).Assembly.CodeBase).LocalPath), "OblaVo.Bacchus.BusinessObjects.Incidents.dll"), e.FileName);
		}

		[Fact]
		public void AuditCategoryLookup_EditedCategory_ShowsWhetherItRaisesAnIncident()
		{
			var lookup = AuditCategoryLookupList.NewAuditCategoryLookupList();
			var category = AuditCategory.NewAuditCategory();
			category.Name = "Supplier";
			lookup.ChannelNotification(new global::Observer.ChannelEvent(null, "AuditCategory", "Added", category));
			Assert.False(lookup[0].RaiseAsIncident);

			category.RaiseAsIncident = true;
			lookup.ChannelNotification(new global::Observer.ChannelEvent(null, "AuditCategory", "Updated", category));

			Assert.True(lookup[0].RaiseAsIncident);
		}
	}
}
