using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace LorbeLiaRestService.Tests
{
	/// <summary>
	/// The web site as the README starts it (run-site.sh: nginx and fastcgi-mono-server4 on this
	/// machine). No application server runs at the site's ServiceEndpoint, so a sign-in ends at the
	/// service error shown on the Error page.
	/// </summary>
	public class SiteTests
	{
		[Fact]
		public void Site_ServesTheLoginPage_AndShowsAFailedSignInOnTheErrorPage()
		{
			// Walks up from the test output folder to the site folder. If the test project moves
			// to a different depth, this path breaks.
			string site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../035_LorbeLiaRestService"));
			var start = new ProcessStartInfo("sh", "run-site.sh") { WorkingDirectory = site, UseShellExecute = false, RedirectStandardOutput = true };
			// run-site.sh reads PORT, and it has to match the client's BaseAddress.
			start.EnvironmentVariables["PORT"] = "48167";
			// Redirects are not followed, so their Location can be asserted. The cookie container
			// carries the session cookie from one request to the next.
			using (Process server = Process.Start(start))
			using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:48167/") })
			{
				try
				{
					// ReadLine blocks until the script prints its first line.
					Assert.StartsWith("LorbeLiaRestService: ", server.StandardOutput.ReadLine());
					// At most 60 tries, 250 ms apart, about 15 seconds. A refused connection
					// surfaces from .Result as an AggregateException and is retried.
					HttpResponseMessage response = null;
					// nginx answers 502 until fastcgi-mono-server4 listens.
					for (int i = 0; i < 60 && (response == null || response.StatusCode == HttpStatusCode.BadGateway); i++)
					{
						System.Threading.Thread.Sleep(250);
						try { response = client.GetAsync("Default.aspx").Result; }
						catch (AggregateException) { }
					}
					Assert.Equal("/Login.aspx?requesturl=/Default.aspx", response.Headers.Location.OriginalString);
					// The document service shares the pages' session, so it asks for the sign-in too.
					response = client.GetAsync("Documents.svc/documents/active?terms=pump").Result;
					Assert.Equal("/Login.aspx?requesturl=/Documents.svc/documents/active?terms=pump", response.Headers.Location.OriginalString);

					string login = client.GetStringAsync("Login.aspx").Result;
					Assert.Contains("<input type=\"text\" name=\"UserNameTextBox\"", login);
					Assert.Contains("<input type=\"password\" name=\"PasswordTextBox\"", login);

					var form = new List<KeyValuePair<string, string>>();
					// Sends back every hidden form field, such as the page state, because the
					// postback needs them.
					foreach (Match hidden in Regex.Matches(login, "<input type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
						form.Add(new KeyValuePair<string, string>(hidden.Groups[1].Value, hidden.Groups[2].Value));
					form.Add(new KeyValuePair<string, string>("UserNameTextBox", "jsmith"));
					form.Add(new KeyValuePair<string, string>("PasswordTextBox", "secret"));
					// LoginButton names the button that raised the postback.
					form.Add(new KeyValuePair<string, string>("LoginButton", "Log in"));
					response = client.PostAsync("Login.aspx", new FormUrlEncodedContent(form)).Result;
					Assert.Equal("/Error.aspx?aspxerrorpath=/Login.aspx", response.Headers.Location.OriginalString);
					Assert.StartsWith("<b>There was an internal service error.</b>", client.GetStringAsync(response.Headers.Location.OriginalString).Result);
				}
				finally
				{
					// Stops the script through kill with its process ID, then waits at most 10
					// seconds for it to exit.
					Process.Start("kill", server.Id.ToString()).WaitForExit();
					server.WaitForExit(10000);
				}
			}
		}
	}
}
