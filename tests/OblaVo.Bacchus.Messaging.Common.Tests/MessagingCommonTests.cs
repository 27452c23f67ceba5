using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using Xunit;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;
using MessageException = OblaVo.Bacchus.Messaging.ServerInterface.MessageException;

namespace OblaVo.Bacchus.Messaging.Common.Tests
{
	/// <summary>
	/// An incident as its module saves it, and the module's trigger set as the messaging server
	/// loads it: settings applied, then the unit of work run through a trigger tree.
	/// </summary>
	public class Incident : BacchusBusinessBase
	{
		/// <summary>
		/// NewCriteria and ReFetch do nothing, because these incidents are only used as states in a
		/// unit of work.
		/// </summary>
		public Incident(int id, int severity) { SetID(id); Severity = severity; }
		public int Severity { get; set; }
		public override string FriendlyName => "Incident " + ID;
		protected override CriteriaBase NewCriteria() => null;
		protected override void ReFetch() { }
	}

	public class IncidentResult : MessageTriggerResultBase, IEvaluateConditions
	{
		public IncidentResult(MessageID id, Incident incident)
			: base(MessagingCommonTests.Database, id, new TypedList(typeof(Incident)) { incident }) { }
		public override int GotoRegister { get; set; }
		protected override bool DoPrepareData() => true;
		protected override Condition DoGetGotoCondition() => null;
		protected override Type DoGetGotoListType() => typeof(Incident);
		/// <summary>
		/// Conditions see only Severity, under that name.
		/// </summary>
		public bool Evaluate(Conjunction c) => c.Evaluate(new Hashtable { { "Severity", ((Incident)Data[0]).Severity } });
	}

	public class SeverityRaised : IMessageTrigger
	{
		public SeverityRaised(MessageID id) { ID = id; }
		public MessageID ID { get; }
		public bool Test(object oldState, object newState, IList results)
		{
			// Fires only when severity rises; an equal or lower severity adds no result.
			if (((Incident)newState).Severity <= ((Incident)oldState).Severity) return false;
			results.Add(new IncidentResult(ID, (Incident)newState));
			return true;
		}
	}

	public class IncidentTriggers : ModuleMessageTriggers
	{
		/// <summary>
		/// Must match the module ID of the ModuleMessageSettings that are applied.
		/// </summary>
		public override short ModuleID => 3;
		/// <summary>
		/// Each result's message ID carries this command, as the first test asserts.
		/// </summary>
		protected override void SetSecurableCommandIDs() =>
			SetSecurableCommandID(new[] { "IncidentUpdated" }, SecurableCommandID.EditIncidentBasicDetails);
		public override ArrayList Process(object unitOfWork)
		{
			var uow = (BacchusBusinessBaseUnitOfWork)unitOfWork;
			var results = new ArrayList();
			using (var tree = new MessageTriggerTree())
			{
				// MessageSetting resolves the ID from the applied settings, so ApplySettings must
				// run before Process.
				tree.AddRootTrigger(new SeverityRaised(MessageSetting("IncidentUpdated")));
				// Compares the initial state with modified state 0.
				tree.Process(uow.InitialState(), uow.ModifiedState(0), results);
			}
			return results;
		}
	}

	public class Route { public List<object> Targets { get; } = new List<object>(); }
	public class RouteTarget { public int PersonID { get; set; } }
	public class RouteNote { public int PersonID { get; set; } }
	public class MessageSettingBO { public bool TriggerUpdate { get; set; } }

	public class MessagingCommonTests
	{
		/// <summary>
		/// Connect Timeout=3 keeps the connection attempts short. No server runs here, so every
		/// load ends in SqlException.
		/// </summary>
		internal static readonly ConnectionInfo Database = new ConnectionInfo("Bacchus",
			"Data Source=localhost,1433;Initial Catalog=Bacchus;User ID=bacchus;Password=bacchus;Connect Timeout=3", "SqlServer", "Sql", "en-GB");

		private static SafeDataReader Reader(string columns, params object[] values)
		{
			var table = new DataTable();
			string[] names = columns.Split(',');
			// Column types follow the values. A DBNull value gets a string column, since DBNull
			// gives no useful type. There must be one value per name.
			for (int i = 0; i < names.Length; i++) table.Columns.Add(names[i], values[i] is DBNull ? typeof(string) : values[i].GetType());
			table.Rows.Add(values);
			var reader = new SafeDataReader(table.CreateDataReader());
			// The reader is returned already on its only row.
			reader.Read();
			return reader;
		}

		private static MessageSettingCondition Condition(string name, params Condition[] conditions)
		{
			var condition = new MessageSettingCondition { Name = name };
			foreach (var c in conditions) condition.RootCondition.Add(c);
			return condition;
		}

		[Fact]
		public void TriggerTree_OverAUnitOfWork_FiresTheMessageWhoseConditionHolds()
		{
			var setting = new MessageSetting();
			setting.MessageId.Name = "IncidentUpdated";
			// Severity goes from 2 to 5, so "Severe" (>3) holds, "Minor" (<4) does not, and
			// "Always" has no conditions and holds.
			setting.Conditions.Add(Condition("Severe", new SimpleCondition("Severity", Operator.GreaterThan, 3)));
			setting.Conditions.Add(Condition("Minor", new SimpleCondition("Severity", Operator.LessThan, 4)));
			setting.Conditions.Add(Condition("Always"));
			var settings = new ModuleMessageSettings(3);
			settings.AddSetting(setting);
			var triggers = new IncidentTriggers();
			triggers.ApplySettings(settings);
			var uow = new BacchusBusinessBaseUnitOfWork(new Incident(7, 2));
			uow.RegisterModifiedState(new Incident(7, 5));

			// Exactly one result, because the one root trigger fired once.
			var result = (IMessageTriggerResult)triggers.Process(uow).Cast<object>().Single();
			result.PrepareData();
			var fired = MessageSettingConditionEvaluator.EvaluateConditions(setting.Conditions, result);

			Assert.Equal(new[] { "Severe", "Always" }, fired.Cast<MessageSettingCondition>().Select(c => c.Name));
			Assert.Equal(new object[] { SecurableCommandID.EditIncidentBasicDetails }, result.ID.AssociatedSecurableCommandIDs.Cast<object>());
			var lowered = new BacchusBusinessBaseUnitOfWork(new Incident(7, 5));
			lowered.RegisterModifiedState(new Incident(7, 1));
			Assert.Empty(triggers.Process(lowered));
		}

		/// <summary>
		/// Logs each test it runs and returns a fixed outcome, so the walk order can be checked.
		/// </summary>
		private class Step : IMessageTrigger
		{
			private readonly bool mResult; private readonly List<string> mLog;
			public Step(string name, bool result, List<string> log) { Name = name; mResult = result; mLog = log; }
			public string Name { get; }
			public MessageID ID => null;
			public bool Test(object oldState, object newState, IList results) { mLog.Add(Name); return mResult; }
		}

		[Fact]
		public void TriggerTree_RunsChildrenOnlyAfterAFailedTest_AndStopsWhenAHandlerSaysSo()
		{
			var log = new List<string>();
			var tree = new MessageTriggerTree();
			var a = tree.AddRootTrigger(new Step("A", false, log));
			a.AddChild(new Step("B", true, log)).AddChild(new Step("C", false, log));
			a.AddChild(new Step("D", false, log));
			tree.AddRootTrigger(new Step("E", false, log));
			// The handler stops the walk after D, so E never runs.
			tree.AfterProcessNode += (s, e) => e.Continue = ((Step)e.TriggerPoint).Name != "D";

			tree.Process(null, null, new ArrayList());

			// A failed, so its children B and D run. B passed, so its child C is skipped.
			Assert.Equal(new[] { "A", "B", "D" }, log);
		}

		[Fact]
		public void DynamicRole_ResolvesThePersonsAlongItsObjectPath()
		{
			// The object path ends in [RouteTarget], so the RouteNote's 99 is skipped. The -1
			// person is left out as well.
			var role = new DynamicRecipient(Reader("ID,Name,ObjectPath,Properties,ApplyTo,ModuleID,Condition,IsManagerRecipient",
				5, "Route Stakeholder", "Route.Targets.[RouteTarget]", "PersonID", (short)2, 8, DBNull.Value, false));
			var route = new Route();
			route.Targets.AddRange(new object[] { new RouteTarget { PersonID = 12 }, new RouteNote { PersonID = 99 }, new RouteTarget { PersonID = -1 } });
			var other = new Route();
			other.Targets.Add(new RouteTarget { PersonID = 15 });

			// With this ApplyTo value, the role applies to the new state but not to the old one or
			// the trigger context.
			Assert.True(role.AppliesTo(MessageDataState.New));
			Assert.False(role.AppliesTo(MessageDataState.Old | MessageDataState.TriggerContext));
			var resolver = new DynamicRoleResolver();
			Assert.Equal(new object[] { 12 }, resolver.Resolve(role, route).Cast<object>());
			// Given several roots, the persons found under each are joined in order.
			Assert.Equal(new object[] { 12, 15 }, resolver.Resolve(role, new[] { route, other }).Cast<object>());
			// An object that is not on the path resolves to nobody.
			Assert.Empty(resolver.Resolve(role, new Incident(1, 1)));

			var misnamed = new DynamicRecipient(Reader("ID,Name,ObjectPath,Properties,ApplyTo,ModuleID,Condition,IsManagerRecipient",
				6, "Owner", "Route", "OwnerID", (short)11, 8, DBNull.Value, false));
			// A property that the path's object lacks is an error, not an empty result.
			Assert.Throws<MissingMemberException>(() => resolver.Resolve(misnamed, route));
		}

		[Fact]
		public void SettingsAndRecipientLoads_EndAtTheSqlConnection_AndAFailedLoadIsNotRetried()
		{
			var cache = new MessageSettingsCache();

			// The first load reaches SQL through LoadSettings.
			var e = Assert.Throws<SqlException>(() => cache.AcquireMessageSettings(Database));
			Assert.Contains("DBMessageSettings.LoadSettings", e.StackTrace);
			// The failure is kept for the connection string: another culture with the same string
			// gets MessageException without a retry.
			var again = Assert.Throws<MessageException>(() => cache.AcquireMessageSettings(
				new ConnectionInfo("Bacchus", Database.ConnectionString, "SqlServer", "Sql", "fr-FR")));
			Assert.Equal("No settings loaded for: " + Database.ConnectionString, again.Message);
			// An explicit refresh goes to the database again.
			Assert.Throws<SqlException>(() => cache.RefreshDBSettings(Database));
			Assert.Throws<SqlException>(() => new MessageRecipientsResolver(Database)
				.Resolve(new MessageID(), new MessageSettingCondition(), null, new Route(), null));
		}

		private static ResolvedMessageRecipient Resolved(RecipientNotifyType type, string email, bool archived = false)
		{
			return new ResolvedMessageRecipient(new MessageRecipient { NotifyType = type },
				Reader("PersonID,DisplayName,EMail1,EMail2,EMail3,DefaultEmailIndex,PersonIsArchived", 4, "P", email, "", "", -1, archived));
		}

		[Fact]
		public void ResolvedRecipients_KeepEachAddressInItsHighestList_AndLeaveOutArchivedPersons()
		{
			// The same address appears in two lists, and one person is archived.
			var list = new ResolvedMessageRecipientsList();
			list.Add(Resolved(RecipientNotifyType.Recipient, "a@x"));
			list.Add(Resolved(RecipientNotifyType.CCRecipient, "a@x"));
			list.Add(Resolved(RecipientNotifyType.CCRecipient, "b@x"));
			list.Add(Resolved(RecipientNotifyType.BCCRecipient, "b@x"));
			list.Add(Resolved(RecipientNotifyType.Recipient, "d@x", true));

			list.Consolidate();

			// An address stays only in the highest list it appears in: a@x in To beats CC, b@x in
			// CC beats BCC. The archived d@x is left out.
			Assert.Equal("a@x", list.ListToEmailString(RecipientNotifyType.To));
			Assert.Equal("b@x", list.ListToEmailString(RecipientNotifyType.CC));
			Assert.Equal("", list.ListToEmailString(RecipientNotifyType.BCC));
			// A recipient with no notify type is rejected.
			Assert.Throws<NotSupportedException>(() => list.Add(Resolved(RecipientNotifyType.Null, "e@x")));
		}

		[Fact]
		public void ResolvedRecipient_CloneKeepsThePersonAndLeavesAnArchivedOneOut()
		{
			// The clone keeps the person and the archived flag, so it is still left out.
			var clone = (ResolvedMessageRecipient)Resolved(RecipientNotifyType.Recipient, "d@x", true).Clone();
			var list = new ResolvedMessageRecipientsList();
			list.Add(clone);

			Assert.Equal(4, clone.PersonID);
			Assert.Equal("", list.ListToEmailString(RecipientNotifyType.To));
		}

		private class SettingRow : MessageSettingContainer
		{
			public void Read(SafeDataReader reader) => Fetch(reader, false);
		}

		[Fact]
		public void SettingRow_ReadByPosition_AndEnabledGoesBackIntoTheStatus()
		{
			var row = new SettingRow();
			// Fields are read by position, so the column order here must match what Fetch expects.
			row.Read(Reader("ID,DisplayName,Name,Status,AssocModule,Description,ReportObjectTypeName,Body,Format,Subject,IncludeGoTo,CanIncludeICalendar,ICalendarEnabled,ICalendarFieldMappings",
				146, "Stage can start", "StageCanStart", (short)3, (short)13, "", "", new byte[] { 60, 98, 62 }, (short)2, "Start {0}", (byte)3, true, false, ""));

			Assert.Equal(146, row.MessageId.ID);
			Assert.Equal("StageCanStart", row.MessageId.Name);
			// A Status of 3 gives both flags, as asserted.
			Assert.True(row.MessageId.Enabled && row.MessageId.UseReplyTo);
			Assert.Equal(GotoInclude.WindowsClient | GotoInclude.WebApp, row.GotoInclude);
			Assert.Equal(new byte[] { 60, 98, 62 }, row.GetBody());
			row.MessageId.Enabled = false;
			// Clearing Enabled writes back to the raw status: 3 becomes 2.
			Assert.Equal(2, row.MessageId.RawStatus);
		}

		[Fact]
		public void TriggerResult_DataIsReadableOnlyWhilePrepared()
		{
			var result = new IncidentResult(new MessageID(), new Incident(1, 1));
			// Data is readable only between PrepareData and DiscardData.
			Assert.Throws<MessageException>(() => result.Data);
			result.PrepareData();
			Assert.Single(result.Data);
			result.DiscardData();
			Assert.Throws<MessageException>(() => result.Data);
		}

		[Fact]
		public void SettingsSaved_AsksTheServerToReloadItsTriggers()
		{
			var uow = new BacchusBusinessBaseUnitOfWork(new MessageSettingBO { TriggerUpdate = true });
			// With only an initial state there is no change, so no reload is requested.
			Assert.False(new MessagingTriggers().Process(uow));
			uow.RegisterModifiedState(new MessageSettingBO());
			// A request follows once a modified state is registered, as asserted here with
			// TriggerUpdate false on that state.
			Assert.True(new MessagingTriggers().Process(uow));
		}

		[Fact]
		public void TriggerSetRegistration_RoundTripsThroughItsFile()
		{
			var registration = new ModuleTriggerSetRegistration();
			registration.Add("Bacchus.Incidents", "Bacchus.Incidents.IncidentTriggers");
			string file = Path.GetTempFileName();

			ModuleTriggerSetRegistration.SaveSettings(registration, file);
			var item = ModuleTriggerSetRegistration.LoadSettings(file).Items.Single();

			Assert.Equal("Bacchus.Incidents.IncidentTriggers", item.FullTriggerSetName);
			// The assembly name is stored in the file as an attribute of its own.
			Assert.Contains("assemblyname=\"Bacchus.Incidents\"", File.ReadAllText(file));
		}
	}
}
