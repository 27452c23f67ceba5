using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using Csla;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.Xpo.Common;
using Xunit;
using BacchusPrincipal = OblaVo.Bacchus.BusinessObjects.Common.BacchusPrincipal;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace Garnoro.BusinessObjects.OccurrencesCommon.Tests
{
	/// <summary>An incident row carrying the source link that GetSourceTitle reads.</summary>
	public class LinkedIncident : BaseObject
	{
		public LinkedIncident(Session session) : base(session) { }

		public string SourceLink { get; set; }
	}

	public class GetSourceTitleFunctionTests
	{
		/// <summary>
		/// One layer serves both the test's own sessions and the data service double, so the rows
		/// committed here are the rows the service answers with.
		/// </summary>
		private readonly IDataLayer layer = new SimpleDataLayer(new InMemoryDataStore());

		public GetSourceTitleFunctionTests()
		{
			// As the host program does at start-up, before criteria name the function.
			CriteriaOperator.RegisterCustomFunction(new GetSourceTitleFunction());
			// The data service reads the caller from the principal that every call carries.
			Thread.CurrentPrincipal = (BacchusPrincipal)FormatterServices.GetUninitializedObject(typeof(BacchusPrincipal));
			// xUnit builds a new class instance for each test, so every test passes in a fresh
			// layer. Start reopens nothing after the first call and only swaps the layer.
			XpoDataServiceDouble.Start(layer);
		}

		private static string Link(int auditId)
		{
			// Link is called again inside the assertion, so serializing the same id must give the
			// same text both times.
			var args = new IncidentSourceArgs(PublishedModule.Audit, auditId) { IncidentTypeName = "not in XML" };
			args.SourceInfo["Stage"] = "2";
			using (var writer = new StringWriter())
			{
				new XmlSerializer(typeof(IncidentSourceArgs)).Serialize(writer, args);
				return writer.ToString();
			}
		}

		[Fact]
		public void Criteria_FindIncidentsByTheTitleOfTheirSourceAudit_ReadThroughTheXpoDataService()
		{
			using (var uow = new UnitOfWork(layer))
			{
				// ID 4 matches Link(4). Link(99) names an audit that does not exist, and the third
				// incident has no link. That gives the title, the deleted message and "" in ID
				// order.
				new OccurrenceIncidentSourceLinkAudit(uow) { ID = 4, Title = "Fire drill" };
				new LinkedIncident(uow) { SourceLink = Link(4) };
				new LinkedIncident(uow) { SourceLink = Link(99) };
				new LinkedIncident(uow);
				uow.CommitChanges();
			}
			using (var session = new Session(layer))
			{
				// Only the first incident's source audit is titled "Fire drill".
				var found = new XPCollection<LinkedIncident>(session, CriteriaOperator.Parse("GetSourceTitle(SourceLink) = ?", "Fire drill"));
				Assert.Equal(Link(4), found.Single().SourceLink);

				var title = new ExpressionEvaluator(CriteriaOperator.Parse("GetSourceTitle(SourceLink)"));
				Assert.Equal(new[] { "Fire drill", "The source Audit has been deleted", "" },
					new XPCollection<LinkedIncident>(session).OrderBy(i => i.ID).Select(i => title.Evaluate(i)));
			}
		}

		[Fact]
		public void FormatAndEvaluate_RejectOtherProvidersAndBadLinks()
		{
			var function = new GetSourceTitleFunction();
			// Only the SQL Server provider gets a call to dbo.GetSourceTitle. Any other provider
			// throws instead of producing SQL.
			Assert.Equal("dbo.GetSourceTitle(N0.[SourceLink])", function.Format(typeof(MSSqlConnectionProvider), "N0.[SourceLink]"));
			Assert.Throws<NotSupportedException>(() => function.Format(typeof(InMemoryDataStore), "N0.[SourceLink]"));
			// A non-string argument fails the cast. XML that does not deserialize as
			// IncidentSourceArgs fails in XmlSerializer.
			Assert.Throws<InvalidCastException>(() => function.Evaluate(4));
			Assert.Throws<InvalidOperationException>(() => function.Evaluate("<Audit/>"));
		}
	}

	public class CommandTests
	{
		public CommandTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
		}

		[Fact]
		public void Commands_RunThroughTheDataPortalToTheUsersSqlConnection()
		{
			// The application server stand-in hands out SQL Server on localhost, which does not run here.
			var e = Assert.Throws<DataPortalException>(() => DataPortal.Execute(new ModuleEnabledCommand(PublishedModule.Audit)));
			Assert.IsType<System.Data.SqlClient.SqlException>(e.GetBaseException());
			Assert.Contains("ModuleEnabledCommand.DataPortal_Execute", e.GetBaseException().StackTrace);

			e = Assert.Throws<DataPortalException>(() => DataPortal.Execute(new RiskAssessmentPublishedCommand(PublishedModule.Audit)));
			Assert.IsType<System.Data.SqlClient.SqlException>(e.GetBaseException());
			Assert.Contains("RiskAssessmentPublishedCommand.DataPortal_Execute", e.GetBaseException().StackTrace);
		}
	}
}
