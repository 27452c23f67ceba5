using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using OblaVo.Bacchus.Messaging.Dispatch;
using OblaVo.Bacchus.Messaging.Dispatch.Interface;
using OblaVo.Bacchus.Messaging.Resources;
using OblaVo.Bacchus.Messaging.ServerInterface;
using Xunit;

namespace OblaVo.Bacchus.Messaging.Dispatch.Tests
{
	public class MessagingDispatchTests
	{
		const string SmtpDispatcher = "OblaVo.Bacchus.Messaging.Dispatch.SMTP.SMTPMessageDispatcher";
		static readonly ConnectionInfo Conn = new ConnectionInfo("Main", "Server=localhost;Database=Bacchus", "SqlClient", "SQLServer", "en-GB");

		static MessageDispatcherLoader LoadShippedDispatchers()
		{
			// The folder is passed without a trailing separator; the loader reads the
			// dispatchers.xml found in that folder, here the one shipped beside the test binaries.
			MessageDispatcherLoader loader = new MessageDispatcherLoader(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
			loader.LoadDispatchers();
			return loader;
		}

		static string TempDir()
		{
			// Each test gets its own new folder, so tests running in parallel never share settings
			// or attachment files.
			string dir = Path.Combine(Path.GetTempPath(), "dispatch-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		[Fact]
		public void DispatcherIsCreatedByNameFromDispatchersXml()
		{
			MessageDispatcherLoader loader = LoadShippedDispatchers();

			Assert.Equal(1, loader.DispatcherCount);
			Assert.Equal(SmtpDispatcher, loader.DispatcherName(0));
			Assert.IsType<SMTP.SMTPMessageDispatcher>(loader.CreateDispatcher(SmtpDispatcher));

			ArgumentException e = Assert.Throws<ArgumentException>(() => loader.CreateDispatcher("Folder.Missing"));
			Assert.Equal(string.Format(MessagingStrings.GetResourceString("SDispatcherNotFound"), "Folder.Missing"), e.Message);
		}

		[Fact]
		public void LoaderSkipsEntriesThatAreMissingOrNotDispatchers()
		{
			string dir = TempDir();
			MessageDispatcherRegistration registration = new MessageDispatcherRegistration();
			// The three entries are an assembly that does not exist, a type that is not a
			// dispatcher, and the real SMTP dispatcher. Only the last one may be loaded.
			registration.Add("Missing.dll", "Missing.Dispatcher");
			registration.Add(typeof(MailMessageCreator).Assembly.Location, typeof(MailMessageCreator).FullName);
			registration.Add(typeof(MailMessageCreator).Assembly.Location, SmtpDispatcher);
			MessageDispatcherRegistration.SaveSettings(registration, Path.Combine(dir, "dispatchers.xml"));

			MessageDispatcherLoader loader = new MessageDispatcherLoader(dir);
			loader.LoadDispatchers();

			Assert.Equal(1, loader.DispatcherCount);
			Assert.True(loader.DispatcherExists(SmtpDispatcher));
		}

		[Fact]
		public void SmtpDispatcherSendsTheMessageToTheSmtpServer()
		{
			string dir = TempDir();
			string image = Path.Combine(dir, "logo.png");
			File.WriteAllBytes(image, new byte[] { 137, 80, 78, 71 });
			// The listener must be started before the settings file is written, because its port
			// is only known once it is bound.
			SmtpListener server = new SmtpListener();
			File.WriteAllText(Path.Combine(dir, "smtp.xml"),
				"<SMTPSettings><Format>Text</Format><EncodingString>UTF8</EncodingString>"
				+ "<CDOSettings><Item name='smtpserver' value='127.0.0.1'/><Item name='smtpserverport' value='" + server.Port + "'/></CDOSettings>"
				+ "<CustomHeader><Item name='x-site' value='North'/></CustomHeader></SMTPSettings>");
			SMTPSettings settings = SMTPSettings.LoadSettings(Path.Combine(dir, "smtp.xml"));
			Assert.False(settings.IsHtmlFormat);

			Message message = new Message();
			message.From = "bacchus@example.com";
			message.To = "ann@example.com;bob@example.com";
			message.CC = "cat@example.com";
			message.BCC = "dan@example.com";
			message.ReplyTo = "help@example.com";
			message.Subject = "Incident raised";
			// MultiPart makes both bodies go out as alternatives, which the content-type checks
			// below depend on.
			message.Format = MessageFormat.MultiPart;
			message.Body.PlainTextBody = "Plain words";
			message.Body.HTMLBody = "<p>Rich words</p><img alt=\"\" src=\"" + image + "\">";
			message.Attachments.Add(new MessageImageAttachment(image));
			message.Attachments.Add(new MessageAttachment("report.txt", Encoding.ASCII.GetBytes("report")));

			IMessageDispatcher dispatcher = LoadShippedDispatchers().CreateDispatcher(SmtpDispatcher);
			dispatcher.Settings = settings;
			dispatcher.DispatchMessage(Conn, message);
			// This blocks until the fake server has finished the session, so Recipients and Data
			// are complete before they are read.
			server.Wait();

			// The BCC address must reach the server as a recipient while never appearing as a
			// header.
			Assert.Equal(new[] { "ann@example.com", "bob@example.com", "cat@example.com", "dan@example.com" }, server.Recipients.ToArray());
			// The text attachment is expected in base64 form inside the DATA text.
			Assert.Contains("cmVwb3J0", server.Data);
			// Header names are compared lower-cased, so their casing in the sent message does not
			// matter.
			string data = server.Data.ToLowerInvariant();
			// "src=3d" is the quoted-printable form of "src=". The image path in the HTML must
			// have been replaced by a cid: reference to the inline attachment.
			foreach (string part in new[] { "to: ann@example.com, bob@example.com", "cc: cat@example.com", "reply-to: help@example.com",
				"x-site: north", "x-dbtype: sqlserver", "content-type: text/plain", "plain words", "content-type: text/html", "rich words",
				"src=3d\"cid:", "content-id: <", "filename=report.txt" })
				Assert.Contains(part, data);
			Assert.DoesNotContain("bcc:", data);
			// The alternatives are the first part of the multipart/mixed message.
			string mixed = Regex.Match(data, "multipart/mixed; boundary=(\\S+)").Groups[1].Value;
			Assert.Contains("--" + mixed + "\ncontent-type: multipart/alternative", data);
		}

		[Fact]
		public void BadAddressesAreFoundAndStopTheMessage()
		{
			// Invalid and empty entries are dropped and the rest are joined with ';'. Empty
			// entries are never reported as invalid.
			Assert.Equal("ann@example.com;bob@example.com", EmailValidator.GetValidEmails("ann@example.com;not an address;;bob@example.com"));
			Assert.Equal(new[] { "not an address" }, EmailValidator.GetInvalidEmails("ann@example.com;not an address;").ToArray());

			Message message = new Message();
			message.From = "bacchus@example.com";
			message.To = "ann@example.com;not an address";
			// Creating the mail does not drop a bad address: one bad address stops the whole
			// message.
			Assert.Throws<FormatException>(() => new MailMessageCreator(new SMTPSettings()).CreateMessage(Conn, message));
		}

		[Fact]
		public void DefaultServerSettingsLieInTheAppDataFolderAndAreSaved()
		{
			MessageDispatchServerSettings settings = new MessageDispatchServerSettings();
			// The separator is appended so that a sibling folder sharing the same name prefix
			// cannot satisfy StartsWith.
			string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar;
			Assert.StartsWith(appData, Path.GetDirectoryName(settings.LogFile));
			Assert.Equal(Path.GetDirectoryName(settings.LogFile), Path.GetDirectoryName(settings.QueuedMessageFolder));

			string file = Path.Combine(TempDir(), "server.xml");
			settings.DefaultFromAddress = "bacchus@example.com";
			settings.SaveSettings(file);
			Assert.Equal("bacchus@example.com", MessageDispatchServerSettings.LoadSettings(file).DefaultFromAddress);
		}

		// A one-message SMTP server on 127.0.0.1: records the RCPT TO addresses and the DATA text.
		class SmtpListener
		{
			/// <summary>
			/// Port 0 lets the system pick a free port; Port reads back the one actually bound.
			/// </summary>
			readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
			readonly Task mTask;
			public readonly List<string> Recipients = new List<string>();
			public string Data;

			public SmtpListener()
			{
				mListener.Start();
				// Start is called before Serve is queued, so a client that connects at once is not
				// refused.
				mTask = Task.Run(() => Serve());
			}

			public int Port { get { return ((IPEndPoint) mListener.LocalEndpoint).Port; } }

			/// <summary>
			/// The session must end within 10 seconds, or the test fails instead of hanging.
			/// </summary>
			public void Wait() { Assert.True(mTask.Wait(10000)); }

			void Serve()
			{
				using (TcpClient client = mListener.AcceptTcpClient())
				{
					StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
					// SMTP replies must end in CRLF. AutoFlush sends each reply before the next
					// read; without it both sides would wait on each other.
					StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
					writer.WriteLine("220 localhost");
					// The session ends on QUIT or when the client closes the connection.
					for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
					{
						if (line.StartsWith("RCPT TO:"))
							Recipients.Add(line.Substring(8).Trim('<', '>', ' '));
						if (line == "DATA")
						{
							writer.WriteLine("354 end with .");
							StringBuilder data = new StringBuilder();
							// Data ends at a line holding a single dot. Dot-stuffed lines are kept
							// as they arrive.
							for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
								data.AppendLine(line);
							Data = data.ToString();
						}
						// Every command, and the end of DATA, is answered with 250, so the client
						// never sees a rejection.
						writer.WriteLine("250 OK");
					}
					writer.WriteLine("221 bye");
				}
				// The listener stops after one client, so each instance serves exactly one
				// message.
				mListener.Stop();
			}
		}
	}
}
