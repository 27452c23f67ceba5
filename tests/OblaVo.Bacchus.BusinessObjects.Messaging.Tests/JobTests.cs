using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using Xunit;
using XPMessageRecipient = OblaVo.Bacchus.BusinessObjects.XPO.Common.Lists.PossibleMessageRecipientsList.XPMessageRecipient;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Messaging.Tests
{
	/// <summary>
	/// The messaging settings jobs, run on the server side against the application server stand-in;
	/// whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("jsmith"), new string[0]);
		}

		[Fact]
		public void MessageSetting_WithConditionAndRecipient_Saved_EndsAtTheDatabaseConnection()
		{
			MessageSettingBO setting = MessageSettingBO.NewMessageSettingBO();
			setting.Name = "IncidentRaised";
			setting.Subject = "Incident raised";
			setting.BodyText = "<p>A new incident</p>";
			MessageConditionBase condition = setting.Conditions.AddNewMessageCondition();
			condition.Name = "All incidents";
			((MessageRecipientBOList)condition.Recipients).AddNewMessageRecipientBO().PersonID = 5;
			// Cleared first so that Single() below finds only the database error raised by this
			// save.
			ServerLog.Published.Clear();

			// The caller only sees a DataPortalException wrapping a ServerOperationException; the
			// SqlException itself stays in the server log.
			var e = Assert.Throws<DataPortalException>(() => setting.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("MessageSettingBO.Fetch", logged.InnerException.StackTrace);
			// The last log entry traces back through GetServerObject, where the stored copy is
			// read before saving.
			Assert.Contains("MessageSettingBO.GetServerObject", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void Escalation_DescriptionRuleBrokenAndMended_SavedWithItsPoints_EndsAtTheDatabaseConnection()
		{
			Escalation escalation = Escalation.NewEscalation();
			escalation.Title = "Incident overdue";
			escalation.EscalationType = EscalationType.Reminder | EscalationType.Overdue;
			EscalationPoint point = escalation.Points.AddNewEscalationPoint();
			point.LifeTime = 3;
			point.Conditions.AddNewMessageCondition().Name = "Owner";
			// 201 characters is one over the 200-character limit on Description.
			escalation.Description = new string('x', 201);

			// An invalid escalation is not sent to the server: Save hands back the same instance
			// and the broken rule is recorded.
			Assert.Same(escalation, escalation.Save());
			Assert.Contains("The Description has exceeded the maximum length of 200", escalation.BrokenRulesString);
			// A point cannot be saved on its own, only as part of its escalation.
			Assert.Throws<NotSupportedException>(() => point.Save());
			escalation.Description = "Reminds the owner, then the manager";
			// Cleared after the rejected save so that Single() below sees only the error from the
			// valid save.
			ServerLog.Published.Clear();

			Assert.Throws<DataPortalException>(() => escalation.Save());

			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("BacchusBusinessBase2.Fetch", logged.InnerException.StackTrace);
		}

		[Fact]
		public void Escalation_ContextIsItsFirstFieldsRoot_AndMapsToTheDataModuleBothWays()
		{
			Escalation escalation = Escalation.NewEscalation();
			// With no fields there is no root context, so no module.
			Assert.Equal(ModuleKey.None, escalation.DataModuleKey);

			escalation.Fields.Add(new Field("EquipmentItem.NextServiceDate"));
			escalation.Fields.Add(new Field("Incident.Title"));

			// Only the first field's root counts; the Incident field added second changes nothing.
			Assert.Equal("EquipmentItem", escalation.RootContext);
			Assert.Equal(ModuleKey.Equipment, escalation.DataModuleKey);
			// Every listed context maps to a module key and back to the same name.
			foreach (string context in new[] { "Audit", "Customer", "Document", "EquipmentItem", "Incident", "Person", "Supplier", "TrainingEvent", "Occurrence", "OccurrenceIncident" })
				Assert.Equal(context, Escalation.GetContext(Escalation.GetModuleKey(context)));
			// Matching is case-sensitive: lower-case "incident" maps to no module.
			Assert.Equal(ModuleKey.None, Escalation.GetModuleKey("incident"));
		}

		[Fact]
		public void SavedSettings_AskTheMessagingServerToReloadItsTriggers_UnlessTheClientSaysNot()
		{
			MessageSettingBO setting = MessageSettingBO.NewMessageSettingBO();
			var unitOfWork = new BacchusBusinessBaseUnitOfWork(setting);
			// A unit of work with nothing registered as modified asks for no reload.
			Assert.False(new MessagingTriggers().Process(unitOfWork));

			unitOfWork.RegisterModifiedState(setting);
			Assert.True(new MessagingTriggers().Process(unitOfWork));

			// The same modified setting asks for no reload once TriggerUpdate is false.
			setting.TriggerUpdate = false;
			Assert.False(new MessagingTriggers().Process(unitOfWork));
			var escalationSaved = new BacchusBusinessBaseUnitOfWork(Escalation.NewEscalation());
			escalationSaved.RegisterModifiedState(Escalation.NewEscalation());
			// A modified escalation on its own asks for no reload.
			Assert.False(new MessagingTriggers().Process(escalationSaved));
		}

		[Fact]
		public void SettingsList_DeletedSettingLeavesTheList_AndTheListSaveEndsAtTheDatabaseConnection()
		{
			MessageSettingBOList list = MessageSettingBOList.NewMessageSettingBOList();
			MessageSettingBO kept = MessageSettingBO.NewMessageSettingBO();
			MessageSettingBO deleted = MessageSettingBO.NewMessageSettingBO();
			list.Add(kept);
			list.Add(deleted);
			// Although kept is added twice, after the delete the list holds it only once.
			list.Add(kept);

			deleted.Delete();

			Assert.Same(kept, Assert.Single(list));
			ServerLog.Published.Clear();
			Assert.Throws<DataPortalException>(() => list.Save());
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("MessageSettingBOList.DataPortal_Update", logged.InnerException.StackTrace);
		}

		[Fact]
		public void CandidateRecipients_FromTheXpoLists_BecomeMessageRecipientsWithTheirIDsAndAddresses()
		{
			// DefaultEmailIndex 0 makes EMail1 the dispatch address.
			var person = new XPMessageRecipient { ID = 7, PersonID = 3, GroupID = -1, StaticRoleID = -1, DynamicRoleID = -1, Data = "", DisplayName = "Jane Doe", EMail1 = "jane@example.com", DefaultEmailIndex = 0 };

			PossibleMessageRecipientsList list = PossibleMessageRecipientsList.ToList(new[] { person });

			RecipientBO recipient = list[0];
			Assert.Equal(7, recipient.ID);
			Assert.Equal(3, recipient.PersonID);
			Assert.Equal("Jane Doe", recipient.DisplayName);
			Assert.Equal("jane@example.com", recipient.DispatchAddress);
		}
	}
}
