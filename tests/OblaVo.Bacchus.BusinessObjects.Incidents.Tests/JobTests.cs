using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.Tests
{
	/// <summary>
	/// The incident's jobs, run on the server side against the application server stand-in; whatever
	/// reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
			ServerLog.Published.Clear();
		}

		private static string Today => DateTime.Today.ToString("d");

		private static string LoggedSqlStack()
			=> ServerLog.Published.Select(x => x.GetBaseException()).OfType<SqlException>().First().StackTrace;

		/// <summary>
		/// The incident the data portal's create hands back when the database holds no default
		/// template (creating one reads that template: see the first test).
		/// </summary>
		internal static Incident CreatedIncident()
			=> (Incident)Activator.CreateInstance(typeof(Incident), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { Session2.NewID }, null);

		[Fact]
		public void Incident_CreatedEditedAndSaved_EndsAtTheDatabaseConnection()
		{
			Assert.Throws<DataPortalException>(() => Incident.NewIncident());
			Assert.Contains("IncidentTemplate.Fetch", LoggedSqlStack());

			var incident = CreatedIncident();
			Assert.False(incident.CheckAllRules());
			Assert.Contains("You must select a source for the Non-Conformance", incident.BrokenRulesString);
			incident.IncidentSourceTypeID = 3;
			incident.Details = "Guard missing on press 4";
			Assert.True(incident.CheckAllRules(), incident.BrokenRulesString);
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => incident.Save());

			Assert.Contains("DataPortal.Update", e.Message);
			Assert.Contains("BacchusBusinessBase.DoDataPortalUpdate", ServerLog.Published.OfType<DataPortalException>().First().StackTrace);
			Assert.Contains("BacchusBusinessBase2.Fetch", LoggedSqlStack());
		}

		[Fact]
		public void Stages_StartLevelByLevel_AndTheIncidentClosesWhenAllAreClosed()
		{
			var incident = CreatedIncident();
			incident.IncidentSourceTypeID = 3;
			var stages = incident.IncidentStagesCollection;
			var investigate = stages.AddNewIncidentStage(1, "Investigate");
			investigate.WorkflowOrder = 1;
			var fix = stages.AddNewIncidentStage(2, "Fix");
			fix.WorkflowOrder = 2;
			var again = stages.AddNewIncidentStage(2, "Fix");
			Assert.False(incident.CheckAllRules());
			Assert.Contains("A Stage already exists for this incident with that Stage Type", again.BrokenRulesString);
			stages.Remove(again);
			var action = investigate.IncidentStageActionsCollection.AddNewIncidentStageAction();
			Assert.Equal(WorkflowStatus.CanStart, investigate.WorkflowStatus);
			Assert.Equal(WorkflowStatus.OnHold, fix.WorkflowStatus);
			Assert.True(action.CanComplete);

			investigate.ClosedByPersonID = 5;
			investigate.ClosedDate = Today;
			Assert.False(incident.CheckAllRules());
			Assert.Contains("Cannot close Stage until all associated actions are complete", investigate.BrokenRulesString);

			action.CompletedDate = Today;
			Assert.True(incident.CheckAllRules(), incident.BrokenRulesString);
			Assert.Equal(WorkflowStatus.Complete, investigate.WorkflowStatus);
			Assert.Equal(WorkflowStatus.CanStart, fix.WorkflowStatus);
			Assert.True(investigate.CanReOpen);
			Assert.False(incident.CanClose);

			incident.ClosedByPersonID = 5;
			incident.ClosedDate = Today;
			incident.StatusID = (int)SystemIncidentStatus.Closed;
			// A closed incident's rules read its source's mandatory fields from the database.
			Assert.Throws<DataPortalException>(() => incident.CheckAllRules());
			Assert.Contains("IncidentMandatoryFieldSet.DataPortal_Fetch", LoggedSqlStack());
			Assert.Contains("Cannot close Non-Conformance until all associated Stages are closed", incident.BrokenRulesString);

			incident.ClosedDate = "";
			fix.ClosedByPersonID = 5;
			fix.ClosedDate = Today;
			Assert.True(incident.CanClose);
		}

		[Fact]
		public void ActionInfo_OnIncidentUpdate_OffersReopenOnceCompleted_AndSkipsARemovedAction()
		{
			var incident = CreatedIncident();
			var stage = incident.IncidentStagesCollection.AddNewIncidentStage(1, "Investigate");
			var action = stage.IncidentStageActionsCollection.AddNewIncidentStageAction();
			var info = (IncidentStageActionInfo)Activator.CreateInstance(typeof(IncidentStageActionInfo), true);
			foreach (var (field, value) in new[] { ("mID", action.ID), ("mIncidentID", incident.ID), ("mStageID", stage.ID) })
				FindField(info.GetType(), field).SetValue(info, value);
			var updated = new global::Observer.ChannelEvent(incident, "Incident", "Updated", incident);

			action.CompletedDate = Today;
			info.ChannelNotification(updated);
			Assert.True(info.CanReopen);

			// An action removed from its stage leaves the item as it was.
			stage.IncidentStageActionsCollection.Remove(action);
			info.ChannelNotification(updated);
			Assert.True(info.CanReopen);
		}

		[Fact]
		public void ActionInfo_CopiedFromTheIncident_KeepsTheStageOwnersName()
		{
			var incident = CreatedIncident();
			incident.OwnerPersonName = "Ivy Lane";
			var stage = incident.IncidentStagesCollection.AddNewIncidentStage(1, "Investigate");
			FindField(stage.GetType(), "mOwnerPersonName").SetValue(stage, "Sam Hill");
			var action = stage.IncidentStageActionsCollection.AddNewIncidentStageAction();
			var info = (IncidentStageActionInfo)Activator.CreateInstance(typeof(IncidentStageActionInfo), true);
			foreach (var (field, value) in new[] { ("mID", action.ID), ("mStageID", stage.ID) })
				FindField(info.GetType(), field).SetValue(info, value);

			info.CopyValuesFromIncident(incident);

			Assert.Equal("Sam Hill", info.StageOwnerPersonName);
		}

		private static FieldInfo FindField(Type type, string name)
			=> type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) ?? FindField(type.BaseType, name);
	}
}
