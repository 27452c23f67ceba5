using System;
using System.IO;
using System.Net;
using System.Text;
using LorbeLiaRestService.CoreServices.Exceptions;
using LorbeLiaRestService.CoreServices.RssFeed;
using LorbeLiaRestService.CoreServices.ServiceContracts;
using Microsoft.ServiceModel.Web;
using Xunit;

namespace LorbeLiaRestService.CoreServices.Tests
{
	/// <summary>
	/// The document service contract served over HTTP on this machine the way the web application
	/// hosts it, with an implementation that answers or fails through the service's own exceptions.
	/// </summary>
	public class ServiceHostTests
	{
		[Fact]
		public void Requests_AreRoutedByTheUriTemplates_AndFaultsBecomeHttpStatuses()
		{
			var address = new Uri("http://127.0.0.1:48266/Documents.svc/");
			// The requests below are built by appending to this address as a string, so it has to
			// keep its trailing slash.
			using (var host = new WebServiceHost2(typeof(Documents), address))
			{
				host.Open();

				// The feed title carries the terms, which shows that the query string value
				// reached SearchActive as searchTerms.
				var (status, body) = Get(address + "documents/active?terms=safety");
				Assert.Equal(HttpStatusCode.OK, status);
				Assert.Contains("<title>Active documents matching safety</title>", body);

				(status, body) = Get(address + "documents/active/attachment?number=D-1&attID=4");
				// ServiceException.NotFound comes back as a 404 whose body holds its message with
				// the document number filled in.
				Assert.Equal(HttpStatusCode.NotFound, status);
				Assert.Contains("Specified document (D-1) not found or access denied.", body);

				(status, body) = Get(address + "documents/revision?number=D-1&revision=3");
				Assert.Equal(HttpStatusCode.Forbidden, status);
				// The message is HTML-encoded inside the error page, so the angle brackets around
				// the revision arrive as &lt; and &gt;.
				Assert.Contains("<B>Error Performing Request: </B>Revision &lt;3&gt; is withdrawn</P>", body);
			}
		}

		private static (HttpStatusCode, string) Get(string uri)
		{
			HttpWebResponse response;
			// GetResponse throws a WebException for an error status, and the response stays in
			// e.Response. The filter lets failures with no response at all, such as a refused
			// connection, propagate.
			try
			{
				response = (HttpWebResponse)WebRequest.Create(uri).GetResponse();
			}
			catch (WebException e) when (e.Response != null)
			{
				response = (HttpWebResponse)e.Response;
			}
			using (response)
			using (var reader = new StreamReader(response.GetResponseStream()))
				return (response.StatusCode, reader.ReadToEnd());
		}

		public class Documents : IDocumentService
		{
			public Stream SearchActive(string searchTerms)
			{
				var feed = new RssFeed.RssFeed { Channel = { Title = "Active documents matching " + searchTerms, Description = "Search", Link = "http://127.0.0.1/" } };
				return new MemoryStream(Encoding.UTF8.GetBytes(new RssFormatter().FormatRss(feed)));
			}

			public void GetActiveDocumentAttachment(string number, string attID) => throw ServiceException.NotFound("document", number);
			public void GetDocumentRevision(string number, string revision) => throw new RestProtocolException(HttpStatusCode.Forbidden, "Revision <" + revision + "> is withdrawn", null);
			/// <summary>
			/// The members these requests never reach throw.
			/// </summary>
			public Stream SearchDraft(string searchTerms) => throw new NotImplementedException();
			public Stream SearchDraftApproved(string searchTerms) => throw new NotImplementedException();
			public void GetDraftDocumentAttachment(string number, string attID) => throw new NotImplementedException();
			public void GetDraftApprovedDocumentAttachment(string number, string attID) => throw new NotImplementedException();
			public void GetDocumentRevisionAttachment(string number, string revision, string attID) => throw new NotImplementedException();
		}
	}
}
