using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Training.FactoryHelpers;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using Velnozo.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Training.Tests
{
	/// <summary>
	/// The jobs of the training events, run on the server side against the application server
	/// stand-in; whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests : IClassFixture<JobTests.Startup>
	{
		/// <summary>What the host program does at start (the module registers its types by name), run once; stops the work manager at exit.</summary>
		public class Startup : IDisposable
		{
			public Startup()
			{
				// The lookup cache opens async operations on the current context, which xunit's context waits for.
				var t = new Thread(TrainingFactoryHelper.Register);
				t.Start();
				t.Join();
			}
			public void Dispose() { WorkManager.Instance.Dispose(); }
		}

		public JobTests(Startup startup)
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		/// <summary>A person as the people lookups hand one over.</summary>
		private class Person : IROPerson
		{
			public int ID { get; set; }
			public string Name { get; set; }
			public bool IsUser => false;
			public string Title => "Nurse";
			public string Number => "E" + ID;
			public string JobTitle => "";
			public bool IsArchived => false;
			public string PrimaryEmail => "";
			public string UserName => "";
			public string UserPrincipleName => "";
			public IDepartment Department => null;
			public ICustomer Customer => null;
			public ISupplier Supplier => null;
		}

		private static ROPerson RO(int id, string name) => ROPerson.GetROPerson(new Person { ID = id, Name = name });

		[Fact]
		public void TrainingEvent_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			var training = TrainingEvent.NewTrainingEvent();
			Assert.Equal((int)SystemTrainingEventCategory.Unclassified, training.EventCategoryID);
			Assert.Equal("Months", training.RenewMeasureName);

			Assert.False(training.CheckAllRules());
			Assert.Contains("Title", training.BrokenRulesString);
			Assert.Contains("ScheduledDate", training.BrokenRulesString);
			training.Title = "Fire drill";
			training.ScheduledDate = DateTime.Today.ToString("d");
			training.DocumentID = 7;
			Assert.False(training.CheckAllRules());
			Assert.Contains("A document training event must have an event template", training.BrokenRulesString);
			training.EventTemplateID = 3;
			training.CompletedDate = DateTime.Today.ToString("d");
			Assert.False(training.CheckAllRules());
			Assert.Contains("A document revision must be selected", training.BrokenRulesString);
			training.DocumentRevisionID = 9;
			training.DurationMeasure = TrainingEventDurationMeasure.Hours;
			Assert.True(training.CheckAllRules());
			Assert.Equal("Hours", training.DurationMeasureName);
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => training.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("BacchusBusinessBase2.Fetch", logged.InnerException.StackTrace);
			Assert.Contains("GetServerObject", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void Attendees_AreBookedOnceEach_AtTheEventsCostPerAttendee()
		{
			var training = TrainingEvent.NewTrainingEvent(new List<ROPerson> { RO(5, "Ann"), RO(6, "Bob"), RO(5, "Ann") });
			Assert.Equal(new[] { 5, 6 }, training.Attendees.Cast<Attendee>().Select(a => a.PersonID));

			training.CostPerAttendee = 25m;
			var cy = training.Attendees.AddNewAttendee(RO(7, "Cy"));
			training.Attendees.AddNewAttendee(RO(6, "Bob"));

			Assert.Equal(3, training.Attendees.Count);
			Assert.Equal(25m, cy.AttendeeCost);
			Assert.Equal(0m, training.Attendees[0].AttendeeCost);
			Assert.Equal("Cy", cy.FullName);
			Assert.Same(training, cy.ParentTrainingEvent);
		}

		/// <summary>What an attendee's fetch runs once its row is read, for user 7 in a session holding the given non-instance rights.</summary>
		private static bool FetchedAttendeeCanView(params SecurableCommandID[] rights)
		{
			string sessionID = Guid.NewGuid().ToString();
			lock (ApplicationServer.Sessions)
				ApplicationServer.Sessions[sessionID] = new SessionInfo(7, ApplicationServer.UserName, CountableKeyType.WorkGroupUsers, "Bacchus", "", "");
			// The session's non-instance rights, as the security client keeps them once read from the server.
			var rightsOfSessions = (Dictionary<string, SecurableCommandID[]>)typeof(SecurityClient).GetField("nisCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			lock (rightsOfSessions) rightsOfSessions[sessionID] = rights;
			var identity = (BacchusIdentity)FormatterServices.GetUninitializedObject(typeof(BacchusIdentity));
			typeof(BacchusIdentity).GetField("mUserID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(identity, 7);
			typeof(BacchusIdentity).GetField("mSessionID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(identity, sessionID);
			Thread.CurrentPrincipal = new GenericPrincipal(identity, new string[0]);

			var attendee = new Attendee(21);
			typeof(Attendee).GetMethod("AfterFetch", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(attendee, null);
			return attendee.CanView;
		}

		[Fact]
		public void FetchedAttendee_IsViewable_OnlyWithTheEventsViewRight()
		{
			Assert.False(FetchedAttendeeCanView());
			Assert.True(FetchedAttendeeCanView(SecurableCommandID.TrainingEvent_Can_View));
		}

		[Fact]
		public void CompletedEventRequiringEvaluations_WarnsOfTheAttendeesOverdueEvaluations()
		{
			var training = TrainingEvent.NewTrainingEvent(new List<ROPerson> { RO(5, "Ann"), RO(6, "Bob"), RO(7, "Cy") });
			training.EvaluationsRequired = true;
			Assert.False(training.CheckAllWarnings());

			training.CompletedDate = DateTime.Today.ToString("d");
			training.Attendees[0].Evaluation.CompletedDate = DateTime.Today.ToString("d");
			Assert.True(training.CheckAllWarnings());
			Assert.Contains("2 evaluations are overdue", training.GetWarningsString());

			training.Attendees[1].Evaluation.CompletedDate = DateTime.Today.ToString("d");
			training.Attendees[2].Evaluation.CompletedDate = DateTime.Today.ToString("d");
			Assert.False(training.CheckAllWarnings());
		}
	
		[Fact]
		public void RegisteredLists_StoredEventsAndPossibleAttendees_EndAtTheDatabaseConnection()
		{
			Assert.IsType<TrainingEventsList>(ListFactory.Instance.NewList("TrainingEvent"));
			ServerLog.Published.Clear();

			Assert.ThrowsAny<Exception>(() => ListFactory.Instance.GetList("TrainingEvent"));
			Assert.ThrowsAny<Exception>(() => TrainingEvent.GetTrainingEvent(42));
			Assert.ThrowsAny<Exception>(() => PossibleAttendeesList.GetPossibleAttendeesList(new SimpleCondition(), 3, true));

			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Select(x => Assert.IsType<SqlException>(x.InnerException)).ToList();
			Assert.Equal(3, logged.Count);
			Assert.Contains("BacchusRootCollectionBase2.DataPortal_Fetch", logged[0].StackTrace);
			Assert.Contains("BacchusBusinessBase2.Fetch", logged[1].StackTrace);
			Assert.Contains("PossibleAttendeesList.DataPortal_Fetch", logged[2].StackTrace);
		}
	}
}
