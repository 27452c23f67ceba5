using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using CSLA;
using Microsoft.ServiceModel.Web;
using LorbeLiaRestService.CoreServices.Helpers;
using LorbeLiaRestService.CoreServices.RssFeed;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace LorbeLiaRestService.CoreServices.Tests
{
	/// <summary>
	/// The jobs of the service core: the RSS feed, and the sign-in of a request against the
	/// application server stand-in, which ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		private const string Service = "http://web/lorbelia/Documents.svc/";

		public JobTests()
		{
			// xunit builds a new instance per test, so this runs before each one.
			StandIn.Start();
		}

		[Fact]
		public void Feed_OfDocuments_IsWrittenAsRss20()
		{
			var feed = new RssFeed.RssFeed { Channel = { Title = "Active documents", Description = "All active documents", Link = Service + "documents/active" } };
			feed.Channel.Items.Add(new RssItem { Title = "D-1 - Health & Safety", Description = "Number: D-1  Status: Active  Revision: 3", Link = Service + "documents/active/attachment?number=D-1", PermaLink = Service + "documents/active/attachment?number=D-1" });
			// Without a Link the item carries only the guid.
			feed.Channel.Items.Add(new RssItem { Title = "D-2 - Url Attachment", Description = "Number: D-2", PermaLink = Service + "documents/active/attachment?number=D-2" });
			// One second of slack, because RSS dates are written to the whole second.
			DateTimeOffset before = DateTimeOffset.Now.AddSeconds(-1);

			string xml = new RssFormatter().FormatRss(feed);

			var rss = XElement.Parse(xml);
			Assert.Equal("rss", rss.Name.LocalName);
			Assert.Equal("2.0", (string)rss.Attribute("version"));
			XElement channel = rss.Element("channel");
			Assert.Equal("Active documents", (string)channel.Element("title"));
			Assert.Equal(Service + "documents/active", (string)channel.Element("link"));
			Assert.Equal("All active documents", (string)channel.Element("description"));
			Assert.InRange(DateTimeOffset.Parse((string)channel.Element("lastBuildDate")), before, DateTimeOffset.Now);
			XElement[] items = channel.Elements("item").ToArray();
			Assert.Equal(2, items.Length);
			// The "&" must be escaped in the XML and come back intact after parsing.
			Assert.Equal("D-1 - Health & Safety", (string)items[0].Element("title"));
			Assert.Equal("Number: D-1  Status: Active  Revision: 3", (string)items[0].Element("description"));
			Assert.Equal(Service + "documents/active/attachment?number=D-1", (string)items[0].Element("link"));
			// PermaLink becomes the guid, marked isPermaLink="true".
			Assert.Equal("true", (string)items[1].Element("guid").Attribute("isPermaLink"));
			Assert.Equal(Service + "documents/active/attachment?number=D-2", (string)items[1].Element("guid"));
		}

		[Fact]
		public void AnonymousAccount_SignsInThroughBacchusPrincipal_EndsAtTheDatabaseConnection()
		{
			// The mode is static and shared, so each test sets the one it needs.
			ApplicationServer.Mode = AuthenticationMode.LorbeLiaUserAndPassword;
			var anonymous = new CustomPrincipal(ConfigurationManager.AppSettings["AnonymousUser"], ConfigurationManager.AppSettings["AnonymousPassword"]) { OverrideWindowsAuthentication = true };

			// The anonymous account from app settings must sign in through the password loader,
			// shown by the stack trace below.
			var e = Assert.Throws<DataPortalException>(() => new ServiceSession(anonymous));

			Assert.IsType<SqlException>(e.GetBaseException());
			Assert.Contains("UserPasswordLoader.DataPortal_Fetch", e.GetBaseException().StackTrace);
		}

		[Fact]
		public void SignIn_FollowsTheDatabasesAuthenticationMode()
		{
			ApplicationServer.Mode = AuthenticationMode.LorbeLiaUserAndPassword;
			// The session reads the mode the server reports.
			Assert.Equal(AuthenticationMode.LorbeLiaUserAndPassword, ServiceSession.CurrentAuthenticationMode());
			// A mode the service cannot sign in with is a server error.
			var refused = Assert.Throws<WebProtocolException>(() => new ServiceSession("jsmith", "secret"));
			// A mode the service cannot sign in with maps to HTTP 500.
			Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);

			// Windows mode signs in with the password.
			ApplicationServer.Mode = AuthenticationMode.Windows;
			// Under Windows mode UserIsValid goes to the database and ends at the connection.
			Assert.IsType<SqlException>(Assert.Throws<DataPortalException>(() => ServiceSession.UserIsValid("jsmith", "secret")).GetBaseException());
		}
	}
}
