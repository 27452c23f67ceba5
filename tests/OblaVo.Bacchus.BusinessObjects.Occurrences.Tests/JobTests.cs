using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	/// <summary>The user the login would have set up: a session on the "Bacchus" connection of ApplicationServer.</summary>
	internal class TestIdentity : IBacchusIdentity
	{
		public string Name => ApplicationServer.UserName;
		public string AuthenticationType => "Bacchus";
		public bool IsAuthenticated => true;
		public int GetUserID() => UserID;
		public string GetDepartmentPath() => "";
		public int GetDepartmentID() => DepartmentID;
		public OblaVo.Bacchus.BusinessObjects.Security.CountableKeyType AssignedLicenceType => default(OblaVo.Bacchus.BusinessObjects.Security.CountableKeyType);
		public AuthenticationMode AuthenticationMode => AuthenticationMode.LorbeLiaUserAndPassword;
		public AuthenticationMode OriginalAuthenticationMode => AuthenticationMode;
		public int UserID => 7;
		public string UserHash => "";
		public string UserFullName => "John Smith";
		public string SessionID => "6f1d3e3c-7b5e-4c1c-9e0a-2d8c1b0e4a11";
		public int DepartmentID => 1;
		public string ActiveDirectoryAlias => "";
		public string ConnectionName => "Bacchus";
		public string DatabaseMigrationNumber => "";
		public int MajorDBVersion => 0;
		public string Culture => "en-GB";
		public int LoginFailuresRemaining => 5;
		public ClientType ClientType => default(ClientType);
	}

	/// <summary>What each test class here starts from: the application server's stand-in and the observer's purge loop.</summary>
	public abstract class StandInTests
	{
		static StandInTests()
		{
			// The first weak delegate starts the observer's purge loop; started on a plain thread,
			// without xunit's SynchronizationContext that would wait for the endless worker.
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		protected StandInTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
			IdentityUtils.Setidentity(new TestIdentity());
			Session.Instance().SetOnline(true);
		}
	}

	public class JobTests : StandInTests
	{
		[Fact]
		public void Incident_StagesFollowTheirWorkflow_ClosingAStepStartsTheNext()
		{
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			var review = incident.Stages.AddNewOccurrenceIncidentStage();
			var fix = incident.Stages.AddNewOccurrenceIncidentStage();
			var check = incident.Stages.AddNewOccurrenceIncidentStage();
			var report = incident.Stages.AddNewOccurrenceIncidentStage();
			Assert.Equal(new[] { 1, 1, 1, 1 }, incident.StageWorkflows.Select(w => w.WorkflowOrder));
			incident.StageWorkflows.GetWorkflowItemByRelatedItemID(fix.ID).MoveRight();
			incident.StageWorkflows.GetWorkflowItemByRelatedItemID(report.ID).MoveRight();
			Assert.Equal(new[] { 1, 2, 2, 3 }, incident.StageWorkflows.Select(w => w.WorkflowOrder));
			Assert.Equal(new[] { WorkflowStatus.Running, WorkflowStatus.NotStarted, WorkflowStatus.NotStarted, WorkflowStatus.NotStarted },
				incident.SortedStages.Select(st => st.WorkflowStatus).ToArray());

			review.CloseStage();
			Assert.Equal(new[] { WorkflowStatus.Completed, WorkflowStatus.Running, WorkflowStatus.Running, WorkflowStatus.NotStarted },
				incident.SortedStages.Select(st => st.WorkflowStatus).ToArray());

			fix.CloseStage();
			Assert.Equal(WorkflowStatus.NotStarted, report.WorkflowStatus);
			check.CloseStage();
			Assert.Equal(WorkflowStatus.Running, report.WorkflowStatus);
			Assert.Equal(7, review.ClosedByPersonID);
		}

		[Fact]
		public void RiskMatrix_SeverityAndLikelihood_GiveTheBandOfTheirCell()
		{
			RiskAssessmentMatrix matrix = RiskAssessmentMatrix.GetDefaultV6RiskAssessmentMatrix();
			Assert.Equal(25, matrix.MatrixCellsCollection.Count);

			// One grid row per severity, one column per likelihood, each cell holding its band.
			IList<object> rows = matrix.BindableMatrix.Cast<object>().ToList();
			Func<int, string, string> band = (severity, likelihood) =>
			{
				object row = rows[severity - 1];
				int resultID = (int)TypeDescriptor.GetProperties(row)[likelihood].GetValue(row);
				return matrix.MatrixResultsCollection.ItemByTempID(resultID).Name;
			};
			Assert.Equal(new[] { "1", "2", "3", "4", "5" }, TypeDescriptor.GetProperties(rows[0]).Cast<PropertyDescriptor>().Select(p => p.Name));
			Assert.Equal("Low", band(1, "1"));
			Assert.Equal("Medium", band(1, "4"));
			Assert.Equal("High", band(3, "5"));
			Assert.Equal("Medium", band(3, "4"));
			Assert.Equal("High", band(5, "3"));

			// The grid edits a cell by its band.
			object middle = rows[2];
			TypeDescriptor.GetProperties(middle)["4"].SetValue(middle, "-3");
			Assert.Equal("High", band(3, "4"));
		}

		[Fact]
		public void RiskAssessment_MatrixValuesAreAllOrNone_APerformedAssessmentNeedsThem()
		{
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			OccurrenceIncidentRiskAssessment assessment = incident.RiskAssessments.AddNewV6OccurrenceIncidentRiskAssessment();
			assessment.Title = "Forklift near walkway";
			Assert.True(assessment.CheckAllRules());

			assessment.MatrixXValue = "3";
			assessment.CheckAllRules();
			Assert.Equal(new[] { "MatrixUsed", "MatrixYValue", "RiskValue" }, assessment.BrokenRulesCollection.Select(r => r.Property).OrderBy(p => p));

			assessment.MatrixUsed = "Default";
			assessment.MatrixYValue = "4";
			assessment.RiskValue = "High";
			Assert.True(assessment.CheckAllRules());

			assessment.ClearMatrixValues();
			assessment.PerformedDate = "01/03/2024";
			Assert.False(assessment.CheckAllRules());
			Assert.Equal("PerformedDate", assessment.BrokenRulesCollection.Single().Property);
		}

		[Fact]
		public void Incident_ClosingNeedsCloserDateAndClosedStages()
		{
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			incident.ReportTypeID = 3;
			incident.Stages.AddNewOccurrenceIncidentStage().StageTypeID = 2;
			Assert.True(incident.CheckAllRules());

			incident.StatusID = 2;
			incident.CheckAllRules();
			Assert.Equal(new[] { "ClosedByPersonID", "ClosedDate" }, incident.BrokenRulesCollection.Select(r => r.Property).OrderBy(p => p));

			incident.ClosedByPersonID = 7;
			incident.ClosedDate = "01/03/2024";
			incident.CheckAllRules();
			Assert.Equal(Strings.SCloseIncidentStageRule, incident.BrokenRulesCollection.Single().Description);

			incident.Stages[0].CloseStage();
			Assert.True(incident.CheckAllRules());
			Assert.True(incident.Closed);
		}

		[Fact]
		public void Incident_Saved_ThroughTheDataPortal_EndsAtTheDatabaseConnection()
		{
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			incident.Title = "Spill in bay 4";
			incident.ReportTypeID = 3;
			lock (ServerLog.Published) ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => incident.Save());

			// The server hides what failed from the caller and keeps it in its log: the SQL Server
			// connection, opened to read the stored copy of the incident.
			Assert.IsType<ServerOperationException>(e.InnerException);
			Exception logged = ServerLog.Published.First();
			Assert.IsType<DatabaseOperationException>(logged);
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("DatabaseHelper.ExecuteReader", logged.InnerException.StackTrace);
			Assert.Contains("OccurrenceIncident.GetServerObject", ServerLog.Published[1].StackTrace);
			Assert.True(incident.IsNew);
			Assert.Equal("Spill in bay 4", incident.Title);
		}

		[Fact]
		public void ReportTypeLookup_AddedThenEditedType_ShowsItsFormAndNumberSequences()
		{
			var lookup = ReportTypeLookupList.NewReportTypeLookupList();
			var type = ReportType.NewReportType();
			type.Name = "Near miss";
			type.ReportFormID = 4;
			type.OccurrenceNumberSequenceID = 3;
			lookup.ChannelNotification(null, "ReportType", new ObserverEventArgs("Added", type));
			Assert.Equal(4, lookup[0].ReportFormID);

			type.IncidentNumberSequenceID = 5;
			lookup.ChannelNotification(null, "ReportType", new ObserverEventArgs("Updated", type));

			Assert.Equal(new[] { 3, 5 }, new[] { lookup[0].OccurrenceNumberSequenceID, lookup[0].IncidentNumberSequenceID });
		}
	}
}
