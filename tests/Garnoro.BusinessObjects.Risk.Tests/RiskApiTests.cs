using System;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace Garnoro.BusinessObjects.Risk.Tests
{
	/// <summary>
	/// The risk client's jobs against the stand-in API, with the URL and key the application server
	/// stand-in hands out as its settings (read once per process by RiskApiConnectionProvider).
	/// </summary>
	public class RiskApiTests
	{
		private static readonly RiskApiStandIn Api = new RiskApiStandIn();

		static RiskApiTests()
		{
			// These must be set before StandIn.Start and the first Instance(), because the
			// provider reads its settings once per process.
			ApplicationServer.RiskApiUrl = Api.BaseUrl;
			ApplicationServer.RiskApiKey = RiskApiStandIn.Key;
			StandIn.Start();
			while (RiskApiConnectionProvider.Instance().Initalising)
				Thread.Sleep(10);
		}

		[Fact]
		public void Registers_AreFetchedForAnOrganisationalUnit()
		{
			Assert.True(RiskApiConnectionProvider.Instance().ApiOnline);
			// The answer key must match the request text exactly, including the pageSize=9999
			// single page and the parameter order.
			Api.Answer("GET /api/v1/AssetRegister?pageSize=9999&orgUnitId=3",
				"{'Results':[{'AssetRegisterId':5,'Name':'Plant','NumberOfAssets':2,'OrganisationalUnitGuids':['g1','g2']}]}");
			Api.Answer("GET /api/v1/HazardRegister?pageSize=9999&orgUnitId=3", "{'Results':[{'HazardRegisterId':6,'Name':'Site'}]}");

			AssetRegister asset = new AssetRegisterRequest().GetCollection(3).Single();
			HazardRegister hazard = new HazardRegisterRequest().GetCollection(3).Single();

			Assert.Equal(new object[] { 5, "Plant", 2, "g2" }, new object[] { asset.AssetRegisterId, asset.Name, asset.NumberOfAssets, asset.OrganisationalUnitGuids[1] });
			// A hazard register's Name surfaces as Title.
			Assert.Equal("Site", ((IApiJsonObject)hazard).Title);
		}

		[Fact]
		public void Risks_AreFetchedForARegister_NamedByItsType()
		{
			// The register type goes into the query as its enum name.
			Api.Answer("GET /api/v1/Risk?pageSize=9999&registerType=Hazard&registerId=4",
				"{'Results':[{'Id':1,'Title':'Fall','InherentRiskRating':'High'},{'Id':2,'Title':'Fire'}]}");

			var risks = new RiskRequest().GetCollection(RiskRegisterTypeEnum.Hazard, 4).ToList();

			Assert.Equal(new[] { "Fall", "Fire" }, risks.Select(r => r.Title));
			Assert.Equal("High", risks[0].InherentRiskRating);
		}

		[Fact]
		public void ManagedLists_AreFetchedByType()
		{
			Api.Answer("GET /api/v1/ManagedList?pageSize=9999&type=threat", "{'Results':[{'Id':8,'Name':'Flood'}]}");
			Api.Answer("GET /api/v1/ManagedList?pageSize=9999&type=consequence", "{'Results':[{'Id':9,'Name':'Injury'}]}");

			Assert.Equal("Flood", new ThreatRequest().GetCollection().Single().Name);
			Assert.Equal(9, new ConsequenceRequest().GetCollection().Single().Id);
		}

		[Fact]
		public void UnfilteredLists_AreFetchedInOnePage()
		{
			Api.Answer("GET /api/v1/OrganisationalUnit?pageSize=9999",
				"{'Results':[{'Id':1,'Name':'Group','ParentId':null,'ChildIds':[2]},{'Id':2,'Name':'Works','ParentId':1,'ChildIds':[]}]}");
			// The path is lowercase and the JSON field is spelled Desciption, as this test stands;
			// Description is read from that field.
			Api.Answer("GET /api/v1/riskcontrol?pageSize=9999", "{'Results':[{'RiskControlId':4,'Title':'Guard','Desciption':'Fixed guard'}]}");

			var units = new OrganisationalUnitRequest().GetCollection().ToList();
			IApiJsonObject control = new RiskControlRequest().GetCollection().Single();

			Assert.Equal(new int?[] { null, 1 }, units.Select(u => u.ParentId));
			Assert.Equal(2, units[0].ChildIds.Single());
			Assert.Equal("Fixed guard", control.Description);
		}

		[Fact]
		public void GetObjectById_FetchesOneItem_AndLinksToItsPageOnTheRiskSite()
		{
			Api.Answer("GET /api/v1/Risk/12", "{'Id':12,'Title':'Noise','Owner':'Ann'}");

			Risk risk = new RiskRequest().GetObjectById(12);

			Assert.Equal("Ann", risk.Owner);
			Assert.Equal(Api.BaseUrl.Replace("api/v1/", "Risk/Details/12"), risk.GetLink().GetUrl());
			// A link with no item set throws.
			Assert.Throws<ArgumentException>(() => new RiskApiLink().GetUrl());
		}

		[Fact]
		public void ErrorStatuses_ReachTheCaller()
		{
			// A 500 surfaces as a WebException from the web request. A 204 is raised as
			// HttpRequestException carrying that status.
			Api.Answer("GET /api/v1/Risk/13", "", 500);
			Api.Answer("GET /api/v1/Risk/14", "", 204);

			var error = Assert.Throws<WebException>(() => new RiskRequest().GetObjectById(13));
			var notOk = Assert.Throws<HttpRequestException>(() => new RiskRequest().GetObjectById(14));

			Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)error.Response).StatusCode);
			Assert.Equal(HttpStatusCode.NoContent, notOk.StatusCode);
		}

		[Fact]
		public void OfflineApi_RefusesEveryCall_UntilACheckSucceeds()
		{
			var provider = RiskApiConnectionProvider.Instance();
			// A failing root status marks the API offline, and every request then throws before it
			// is sent.
			Api.RootStatus = 503;
			try
			{
				provider.CheckConnection();

				Assert.False(provider.ApiOnline);
				Assert.Contains("not online", Assert.Throws<Exception>(() => new ThreatRequest().GetCollection()).Message);
				Assert.Throws<Exception>(() => new RiskRequest().GetObjectById(12));
			}
			finally
			{
				// Restore this in finally: the provider is a process-wide singleton, and leaving
				// it offline would fail the other tests.
				Api.RootStatus = 200;
				provider.CheckConnection();
			}
			Assert.True(provider.ApiOnline);
		}
	}
}
