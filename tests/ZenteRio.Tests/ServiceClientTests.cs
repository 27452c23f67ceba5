using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Bacchus.Tests;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Server;
using OblaVo.Bacchus.ServiceClient;
using Xunit;

namespace ZenteRio.Tests
{
	public class ApplicationServerClientProxyTests
	{
		[Fact]
		public void UseService_ReachesTheServerServedAtServiceEndpoint()
		{
			StandIn.Start();
			Assert.Equal("stand-in 1.0", ApplicationServerClientProxy.DefaultInstance().Version);
		}

		[Fact]
		public void UseService_NothingListening_CallEndsAtTheConnectionError()
		{
			// Port 0 lets the system pick a free port; stopping the listener right away leaves
			// nothing on it, so the proxy's connect is refused.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int freePort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();

			string result = InDomainWithSettings("true", "127.0.0.1:" + freePort);

			Assert.Equal("RemotingException: Connection refused | ", result);
		}

		[Fact]
		public void InProcess_EndsAtTheMissingBacchusServerDll()
		{
			string result = InDomainWithSettings("false", "");

			Assert.StartsWith("ApplicationException", result);
			Assert.Contains("FileNotFoundException", result);
			// The server assembly is looked for in the application base of the new domain, which
			// is this test's base directory.
			Assert.Contains("File name: '" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BacchusServer.dll") + "'", result);
		}

		/// <summary>
		/// Asks the proxy for the server version in a new application domain whose config file holds
		/// the given settings, and returns what came back (exceptions as "Type: message | inner").
		/// </summary>
		private static string InDomainWithSettings(string useService, string serviceEndpoint)
		{
			// The proxy reads UseService and ServiceEndpoint from the domain's config file, so
			// each setting pair needs its own domain with its own file.
			string config = Path.GetTempFileName();
			File.WriteAllText(config, "<configuration><appSettings><add key='UseService' value='" + useService +
				"'/><add key='ServiceEndpoint' value='" + serviceEndpoint + "'/></appSettings></configuration>");
			var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
			AppDomain domain = AppDomain.CreateDomain("proxy", null, setup);
			try
			{
				// DoCallBack runs the static method inside the new domain; only the string result
				// comes back, through domain data.
				domain.DoCallBack(AskVersion);
				return (string)domain.GetData("result");
			}
			finally
			{
				// In finally, so a failed call still leaves neither the domain nor the temporary
				// config file behind.
				AppDomain.Unload(domain);
				File.Delete(config);
			}
		}

		private static void AskVersion()
		{
			string result;
			try
			{
				result = ApplicationServerClientProxy.DefaultInstance().Version;
			}
			catch (Exception e)
			{
				// A null InnerException concatenates as an empty string, which is why the refused
				// case ends in " | " with nothing after it.
				result = e.GetType().Name + ": " + e.Message + " | " + e.InnerException;
			}
			AppDomain.CurrentDomain.SetData("result", result);
		}
	}

	public class SecurityClientTests
	{
		public SecurityClientTests()
		{
			StandIn.Start();
			// Sessions is a static dictionary shared with the server, so writes to it are made
			// under its lock.
			lock (ApplicationServer.Sessions)
			{
				ApplicationServer.Sessions["full"] = new SessionInfo(7, "user", CountableKeyType.WorkGroupUsers, "conn", "", "");
				ApplicationServer.Sessions["secondary"] = new SessionInfo(7, "user", CountableKeyType.Secondary, "conn", "", "");
			}
			// The rules the server holds: role 1 is the reporter, role 2 objects of status 3.
			ApplicationServer.DynamicRoles[1] = Def(1, 0, false, new DynamicStateDefinition.MatchCondition { PropertyName = "ReportedByPersonID", MatchUserID = true });
			ApplicationServer.DynamicRoles[2] = Def(2, 0, false, Cond("StatusID", "3", "int"));
			ApplicationServer.RolePermissions[1] = SecurableCommandID.EditDocument;
			ApplicationServer.RolePermissions[2] = SecurableCommandID.DeleteDocument;
			// xUnit builds a new instance for every test, so this constructor runs each time;
			// without Clear the states would be added again and again.
			ApplicationServer.StatePermissions.Clear();
			ApplicationServer.StatePermissions.AddRange(new[] {
				Def(10, SecurableCommandID.PrintDocument, false, Cond("StatusID", "3", "int", CompareMethod.NotEqual)),
				Def(11, SecurableCommandID.ViewIncident, false, Cond("ReportTypeID", "2", "int"), Cond("IsRejected", "true", "bool")),
				Def(12, SecurableCommandID.ViewDocumentSummary, true, Cond("ReportTypeID", "2", "int"), Cond("IsRejected", "true", "bool")) });
			// The second entry is null. The view-conditions test expects exactly one condition set
			// from this array.
			ApplicationServer.StaticPermissionStates[SecurableCommandID.PrintDocument] = new[] {
				"<DynamicStateDefinition><ID>3</ID><MatchConditions><MatchCondition><PropertyName>DocumentTypeID</PropertyName><MatchValue>8</MatchValue></MatchCondition>" +
				"<MatchCondition><PropertyName>RaisedAgainstDepartmentID</PropertyName><MatchValue>12</MatchValue></MatchCondition></MatchConditions></DynamicStateDefinition>",
				null };
		}

		private static DynamicStateDefinition Def(int id, SecurableCommandID cmd, bool or, params DynamicStateDefinition.MatchCondition[] conditions)
			=> new DynamicStateDefinition { ID = id, AppliedToSecurableCommand = cmd, OrOperator = or, MatchConditions = conditions.ToList() };

		private static DynamicStateDefinition.MatchCondition Cond(string property, string value, string type, CompareMethod op = CompareMethod.Equals)
			=> new DynamicStateDefinition.MatchCondition { PropertyName = property, MatchValue = value, ValueType = type, Operator = op };

		public class Occurrence
		{
			public int ReportedByPersonID { get; set; }
			public int ReportTypeID { get; set; }
			public int StatusID { get; set; }
			public bool IsRejected { get; set; }
		}

		[Fact]
		public void InstancePermissions_FollowTheMatchConditionsOfRolesAndStates()
		{
			// Reported by user 7, of report type 2 and status 4, not rejected.
			var node = new SecurityGraphNode(SecurableObjectType.Occurrence);
			// IncidentID is DBNull, as a database row would give it for a missing value.
			node.Populate(new Dictionary<string, object> { { "ID", 5 }, { "ReportedByPersonID", 7 }, { "RecordedByPersonID", 9 },
				{ "ReportTypeID", 2 }, { "StatusID", 4 }, { "IsRejected", false }, { "IncidentID", DBNull.Value } });
			var dataObject = new Occurrence { ReportedByPersonID = 7, ReportTypeID = 2, StatusID = 4, IsRejected = false };
			// Role 1 (reporter) gives EditDocument, role 2 (status 3) would give DeleteDocument; the states
			// give PrintDocument (status not 3), not ViewIncident (type 2 and rejected), ViewDocumentSummary (type 2 or rejected).
			var expected = new[] { SecurableCommandID.EditDocument, SecurableCommandID.PrintDocument, SecurableCommandID.ViewDocumentSummary };

			// A graph node and a plain object carrying the same property values must give the same
			// permissions.
			foreach (object examined in new object[] { node, dataObject })
			{
				var perms = SecurityClient.GetInstance().GetInstanceSpecificPermissions("full", examined, SecurableObjectType.Occurrence, 7, 5);
				Assert.Equal(expected.OrderBy(c => c), perms.OrderBy(c => c));
			}
			// Another user is no reporter; a Secondary licence session is allowed no command here.
			Assert.DoesNotContain(SecurableCommandID.EditDocument, SecurityClient.GetInstance().GetInstanceSpecificPermissions("full", node, SecurableObjectType.Occurrence, 8, 5));
			// Same user and object as above, but the session holds a Secondary key.
			Assert.Empty(SecurityClient.GetInstance().GetInstanceSpecificPermissions("secondary", node, SecurableObjectType.Occurrence, 7, 5));
		}

		[Fact]
		public void ViewConditions_AreReadFromTheStateDefinitionsOfAPermission()
		{
			var conditions = SecurityClient.GetInstance().GetViewConditions("full", SecurableCommandID.PrintDocument).Single();

			Assert.Equal(2, conditions.Count);
			Assert.True(conditions[0].MatchTypeRule);
			Assert.Equal(8, conditions[0].MatchTypeConditionID1);
			Assert.True(conditions[1].MatchRelatedDepartment);
			Assert.Equal(12, conditions[1].RelatedDepartmentID);
		}

		[Fact]
		public void GraphPermissions_ReadTheObjectFromTheConnectionsDatabase()
		{
			// The connection the server names is SQL Server on 127.0.0.1, where none runs.
			Assert.Throws<SqlException>(() => SecurityClient.GetInstance().GetInstanceSpecificPermissions("full", SecurableObjectType.IncidentStage, 7, 12, "conn"));
		}
	}

	public class SecurityGraphNodeTests
	{
		[Fact]
		public void Node_TakesKeyParentAndChildrenFromTheMappingOfItsType()
		{
			var stage = new SecurityGraphNode(SecurableObjectType.IncidentStage);
			stage.Populate(new Dictionary<string, object> { { "ID", 12 }, { "CreatedByPersonID", 7 }, { "OwnerPersonID", 9 }, { "IncidentID", 40 } });

			Assert.Equal(12, stage.ID);
			Assert.False(stage.IsRoot);
			Assert.Equal(40, stage.ParentID);
			Assert.Equal(SecurableObjectType.Incident, stage.ParentSecurableObjectType);
			Assert.Equal(new[] { SecurableObjectType.IncidentStageAction }, stage.ChildCollectionTypes.ToArray());
			Assert.True(new SecurityGraphNode(SecurableObjectType.Incident).IsRoot);
			// Department has no mapping for graph nodes.
			Assert.Throws<ArgumentOutOfRangeException>(() => new SecurityGraphNode(SecurableObjectType.Department));
		}
	}
}
