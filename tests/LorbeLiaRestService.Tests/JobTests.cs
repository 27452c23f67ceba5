using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using CSLA;
using Microsoft.ServiceModel.Web;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.CoreServices.Helpers;
using LorbeLiaRestService.CoreServices.RssFeed;
using LorbeLiaRestService.Documents;
using LorbeLiaRestService.Documents.Helpers;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace LorbeLiaRestService.Tests
{
	/// <summary>
	/// The jobs of the web application without its web host: the pages' background search, the
	/// search condition, and the document service's feed and attachment pages. Sign-ins go to the
	/// application server stand-in and end at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		private const string ServicePath = "http://web/lorbelia/Documents.svc";

		public JobTests()
		{
			StandIn.Start();
			ApplicationServer.Mode = AuthenticationMode.Windows;
		}

		[Fact]
		public void Search_RunsInTheBackground_AndEndsAtTheSignInsDatabaseConnection()
		{
			Guid key = new Guid(BackgroundTaskController.BeginFetchDocuments(new CustomPrincipal("jsmith", "secret"), "Active", "pump seal"));
			BackgroundTaskResult result = null;
			for (int i = 0; i < 300 && (result = BackgroundTaskController.GetResult(key)) == null; i++)
				Thread.Sleep(100);

			var error = Assert.IsType<DataPortalException>(result.value);
			Assert.IsType<SqlException>(error.GetBaseException());
			Assert.Contains("ServiceSession.Init", error.StackTrace);
		}

		[Fact]
		public void SearchCondition_TakesTheStatus_AndTheTermsInNumberTitleOrKeywords_OrEveryWordInKeywords()
		{
			var condition = DocumentConditionBuilder.GetDocumentCondition(DocumentConditionBuilder.ResolveStatusString("Active"), null, "Pump Seal");
			Func<int, string, string, string, bool> matches = (status, number, title, keywords) => condition.Evaluate(new Hashtable
				{ ["Document.Revision.StatusID"] = status, ["Document.Number"] = number, ["Document.Revision.Title"] = title, ["Document.Revision.Keywords"] = keywords });

			Assert.True(matches(2, "WI-1", "Pump seal replacement", ""));
			Assert.True(matches(2, "WI-1", "Work instruction", "seal, maintenance, pump"));
			Assert.False(matches(2, "WI-1", "Work instruction", "pump"));
			Assert.False(matches(1, "WI-1", "Pump seal replacement", ""));
			Assert.Equal(HttpStatusCode.BadRequest, Assert.Throws<WebProtocolException>(() => DocumentConditionBuilder.ResolveStatusString("archived")).StatusCode);
		}

		[Fact]
		public void SearchFeed_IsRss20_WithALinkToEachDocument_AndItsAttachment()
		{
			var pump = Revision("WI-1/A", "3", new AttachmentContract { AttachmentID = 4, DisplayFileName = "plan.pdf", Extension = ".pdf", IsEmbedded = true });
			XElement channel = WithFakes(new[] { pump }, () => XElement.Load(new DocumentService().SearchActive("pump"))).Element("channel");

			Assert.Equal(ServicePath + "/documents/active", (string)channel.Element("link"));
			XElement item = channel.Elements("item").Single();
			Assert.Equal("WI-1/A - Pump seal replacement", (string)item.Element("title"));
			Assert.Equal(ServicePath + "/documents/active/attachment?number=WI-1%2fA", (string)item.Element("link"));

			var formatter = new DocumentFeedFormatter();
			RssFeed attachmentFeed = new RssFeed();
			attachmentFeed.Channel.Items.Add(formatter.GetItemFeedForDocumentAttachment(new FixedSession(), pump));
			string attachmentLink = ServicePath + "/documents/active/attachment?number=WI-1%2fA&attID=4";
			Assert.Equal(attachmentLink, (string)XElement.Parse(new RssFormatter().FormatRss(attachmentFeed)).Element("channel").Element("item").Element("link"));
			Assert.Equal(attachmentLink, formatter.GetItemFeedForDocumentAttachment(new FixedSession(), "WI-1/A", pump.Attachments[0]).Links[0].Uri.AbsoluteUri);
		}

		[Fact]
		public void AttachmentFeed_ForADocumentWithNoAttachmentsArray_HasNoItems()
		{
			var feed = new DocumentFeedFormatter().GetFeedForAttachments(new FixedSession(), "WI-1/A", "Attachments", new Uri(ServicePath), Revision("WI-1/A", "3", null));
			Assert.Empty(feed.Feed.Items);
		}

		[Fact]
		public void RevisionAttachment_WithSeveralAndNoIndex_IsChosenFromALinkToEach()
		{
			var revision = Revision("WI-1/A", "3", new AttachmentContract { AttachmentID = 4, DisplayFileName = "plan.pdf" }, new AttachmentContract { AttachmentID = 5, DisplayFileName = "seal & gasket.dwg" });
			var output = new StringWriter();
			HttpContext.Current = Request(null, output);
			try
			{
				WithFakes(new[] { revision }, () => { new DocumentService().GetDocumentRevision("WI-1/A", "3"); return 0; });
				HttpContext.Current.Response.Flush();
			}
			finally
			{
				HttpContext.Current = null;
			}

			Assert.Contains("<a href=\"/Documents.svc/documents/revision/attachment?number=WI-1%2fA&revision=3&attID=4\">plan.pdf</a>", output.ToString());
			Assert.Contains("<a href=\"/Documents.svc/documents/revision/attachment?number=WI-1%2fA&revision=3&attID=5\">seal &amp; gasket.dwg</a>", output.ToString());
			// An attID the revision lacks, and a revision without attachments, are refused.
			var service = new DocumentService();
			Assert.Equal(HttpStatusCode.BadRequest, Assert.Throws<WebProtocolException>(() => service.GetDocumentAttachmentFromContract(revision, "9", d => { })).StatusCode);
			Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<WebProtocolException>(() => service.GetDocumentAttachmentFromContract(Revision("WI-2", "1"), null, d => { })).StatusCode);
		}

		private static DocumentContract Revision(string number, string revision, params AttachmentContract[] attachments)
		{
			return new DocumentContract { DocumentNumber = number, RevisionNumber = revision, DocumentStatus = "Active", Title = "Pump seal replacement", Attachments = attachments };
		}

		private static HttpContext Request(CustomPrincipal user, TextWriter output)
		{
			var context = new HttpContext(new HttpRequest("Documents.svc", "http://127.0.0.1/Documents.svc", ""), new HttpResponse(output));
			SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			context.Session["UserPrincipal"] = user;
			return context;
		}

		/// <summary>
		/// Runs the action with the service's stand-in builders giving a fixed session and a
		/// fetcher that finds the given documents.
		/// </summary>
		private static T WithFakes<T>(DocumentContract[] documents, Func<T> action)
		{
			var session = DocumentService.mServiceSession;
			var fetcher = DocumentService.mDocumentFetcher;
			DocumentService.mServiceSession = () => new FixedSession();
			DocumentService.mDocumentFetcher = () => new FixedFetcher { Documents = documents };
			try
			{
				return action();
			}
			finally
			{
				DocumentService.mServiceSession = session;
				DocumentService.mDocumentFetcher = fetcher;
			}
		}

		private class FixedSession : IServiceSession
		{
			public string VirtualFolderRoot => "http://web/lorbelia";
			public string DocumentServicePath => ServicePath;
			public string ConnectionString => "";
			public string ConnectionID => "Bacchus";
			public string Culture => "en-GB";
			public string Provider => "";
			public string DbType => "";
			public string LorbeLiaWebAddress => "http://web/LorbeLiaWeb";
			public string FullName => "J Smith";
			public void Dispose() { }
		}

		private class FixedFetcher : IDocumentFetcher
		{
			public DocumentContract[] Documents;
			public DocumentContract[] QueryDocumentsList(string status, string keywords) => Documents;
			public DocumentContract GetDocumentRevision(string documentNumber, string revisionNumber) => Documents.First(d => d.DocumentNumber == documentNumber && d.RevisionNumber == revisionNumber);
			public DocumentContract[] GetDocuments(string status) => throw new NotImplementedException();
			public DocumentContract GetDocument(string documentNumber, string status) => throw new NotImplementedException();
			public Uri GetDocumentAttachmentLink(IServiceSession session, string docNumber, string status) => throw new NotImplementedException();
			public Uri GetDocumentAttachmentLinkByRevision(IServiceSession session, string docNumber, string revisionNumber) => throw new NotImplementedException();
			public DocumentContract[] GetDocumentFolderContents(IServiceSession currentSession, string folderName) => throw new NotImplementedException();
		}
	}
}
