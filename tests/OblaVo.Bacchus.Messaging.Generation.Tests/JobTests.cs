using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CSLA;
using CSLA.Data;
using DevExpress.XtraReports.UI;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using Xunit;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.Messaging.Generation.Tests
{
	public class ReviewedDocument : BacchusBusinessBase
	{
		public ReviewedDocument(int id) { SetID(id); }
		public string Title { get; set; }
		public DateTime ReviewDate { get; set; }
		public int Duration { get; set; }
		public int DurationUnit { get; set; }
		public string Owner { get; set; }
		public string Site { get; set; }
		public string Rule { get; set; }
		public int Status { get; set; }
		public override string FriendlyName => Title;
		protected override CriteriaBase NewCriteria() => null;
		protected override void ReFetch() { }
	}

	public class DocumentResult : MessageTriggerResultBase
	{
		public DocumentResult(MessageID id, object baseData, ReviewedDocument row)
			: base(JobTests.Database, id, new TypedList(typeof(ReviewedDocument)) { row })
		{
			SetBaseData(baseData);
			PrepareData();
		}
		public Condition Goto { get; set; }
		public override int GotoRegister { get; set; }
		protected override bool DoPrepareData() => true;
		protected override Condition DoGetGotoCondition() => Goto;
		protected override Type DoGetGotoListType() => typeof(ReviewedDocument);
	}

	public class JobTests
	{
		internal static readonly ConnectionInfo Database = new ConnectionInfo("QA",
			"Data Source=localhost,1433;Initial Catalog=Bacchus;User ID=bacchus;Password=bacchus;Connect Timeout=3", "SqlServer", "Sql", "en-GB");

		private class SettingRow : MessageSettingContainer
		{
			public SettingRow(string name, ModuleKey module, object body, byte gotoInclude, bool iCalendar, string mappings)
			{
				var table = new DataTable();
				var values = new object[] { 31, name, name, (short)3, (short)module, "", "", body, (short)MessageFormat.Html, "Review of {0}", gotoInclude, true, iCalendar, mappings };
				foreach (var value in values) table.Columns.Add("C" + table.Columns.Count, value is DBNull ? typeof(string) : value.GetType());
				table.Rows.Add(values);
				var reader = new SafeDataReader(table.CreateDataReader());
				reader.Read();
				Fetch(reader, false);
			}
		}

		private static ReviewedDocument Document() => new ReviewedDocument(7)
		{
			Title = "Fire plan", ReviewDate = new DateTime(2030, 5, 6, 9, 30, 0), Duration = 2, DurationUnit = 1, Site = "Leeds"
		};

		private static string Mappings(Action<ICalendarFileFieldMapper> change = null)
		{
			var mapper = new ICalendarFileFieldMapper
			{
				ProdID = "-//Bacchus//Messaging//EN", StartDateField = "ReviewDate", StartDateDeltaField = "Duration",
				StartDateDeltaDurationField = "DurationUnit", LocationField = "Site", RecurrenceInfo = "Rule",
				SummaryFieldFormat = "Review: {0}", DescriptionFieldFormat = "{0} owned by {1}", ExclusionField = "Status", ExclusionValue = 9
			};
			mapper.SummaryFields.Add("Title");
			mapper.DescriptionFields.AddRange(new[] { "Title", "Owner" });
			change?.Invoke(mapper);
			var xml = new StringBuilder();
			using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
				new XmlSerializer(typeof(ICalendarFileFieldMapper)).Serialize(writer, mapper);
			return xml.ToString();
		}

		private static byte[] Template(string imagePath)
		{
			var report = new BaseReport();
			var detail = report.GetBandOfType(typeof(DetailBand));
			var title = new XRLabel { Width = 300 };
			title.DataBindings.Add(new XRBinding("Text", "Title"));
			detail.Controls.Add(title);
			detail.Controls.Add(new XRLabel { Text = "Site map", NavigateUrl = "http://localhost/sites?a=1&b=2", Location = new Point(0, 40) });
			detail.Controls.Add(new XRPictureBox { ImageUrl = imagePath, Location = new Point(0, 80) });
			var stream = new MemoryStream();
			report.SaveLayout(stream);
			return stream.ToArray();
		}

		private static MessageGenerator Generator() => new MessageGenerator(Database, new ReportGenerator())
		{
			BacchusWebLocation = "http://localhost/QPulseWeb/", BacchusNewWebLocation = "http://localhost/web", DefaultFromAddress = "bacchus@localhost"
		};

		[Fact]
		public void Message_FromItsSetting_HasTheReportBodies_LinksAndAttachments()
		{
			string image = Path.GetTempFileName();
			File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
			var settings = new SettingRow("DocumentCreated", ModuleKey.Documents, Template(image), 3, true, Mappings());
			var result = new DocumentResult(settings.MessageId, Document(), Document());

			Message message = Generator().GenerateMessage(settings, result, Database, 42, true, "Fire plan");

			Assert.Equal("Review of Fire plan", message.Subject);
			string html = message.Body.HTMLBody;
			Assert.Contains("<a href=\"http://localhost/QPulseWeb/GoTo.aspx\">Open the record in the web client</a><br />"
				+ "<a href=\"http://localhost/web/documents/7\">Open the record in the new web client</a>", html);
			Assert.Contains(">Fire plan</td>", html);
			Assert.Contains("<a href='http://localhost/sites?a=1&amp;b=2'>Site map</a>", html);
			Assert.StartsWith("http://localhost/web/documents/7\r\nhttp://localhost/QPulseWeb/GoTo.aspx\r\nFire plan\r\nSite map", message.Body.PlainTextBody);

			var attachments = message.Attachments.Cast<MessageAttachment>().ToArray();
			Assert.Equal(new[] { image, "GoToRecord.goto", "Invitation.ics" }, attachments.Select(a => a.AttachmentName));
			string gotoFile = Path.GetTempFileName();
			using (var file = File.Create(gotoFile)) attachments[1].GetFileData().CopyTo(file);
			GotoFile opened = GotoFile.OpenFile(gotoFile, false);
			Assert.Equal("QA", opened.Database);
			Assert.Equal(new[] { 42 }, opened.ConditionIDS);

			string ics = attachments[2].GetFileData().ReadAll();
			string base64Goto = Convert.ToBase64String(File.ReadAllBytes(gotoFile));
			Assert.StartsWith("BEGIN:VCALENDAR\nPRODID:-//Bacchus//Messaging//EN\nVERSION:2.0\nMETHOD:REQUEST\nBEGIN:VEVENT\n"
				+ "ATTACH;VALUE=BINARY;ENCODING=BASE64;FILENAME=GoToRecord.goto:" + base64Goto + "\nORGANIZER;CN=bacchus@localhost\n", ics);
			var start = new DateTime(2030, 5, 6, 9, 30, 0);
			Assert.Contains("DTSTART;VALUE=DATE-TIME:" + start.ToUniversalTime().ToString("yyyyMMddTHHmmssZ")
				+ "\nDTEND;VALUE=DATE-TIME:" + start.AddHours(2).ToUniversalTime().ToString("yyyyMMddTHHmmssZ") + "\n", ics);
			Assert.Contains("DESCRIPTION:Fire plan owned by Not specified\\nLorbeLia Web GoTo: http://localhost/QPulseWeb/GoTo.aspx\\n\\n", ics);
			Assert.Contains("DESCRIPTION:Fire plan owned by Not specified\\nNew LorbeLia Web GoTo: http://localhost/web/documents/7\\n\\n", ics);
			Assert.Contains("\nLOCATION:Leeds\nSUMMARY:Review: Fire plan\nSEQUENCE:0\nUID:ReviewedDocument-", ics);
			Assert.EndsWith("-7\nEND:VEVENT\nEND:VCALENDAR\n", ics);
		}

		[Fact]
		public void CalendarDates_AllDayRecurringOrExcluded_FollowTheMappedFields()
		{
			var doc = Document();
			doc.ReviewDate = new DateTime(2030, 5, 6);
			string allDay = ICalendarAttachmentGenerator.GenerateICalendarAttachment(Mappings(), doc, GotoInclude.None, null, null, null, null)
				.GetFileData().ReadAll();
			Assert.Contains("\nDTSTART;VALUE=DATE:20300506\nDTEND;VALUE=DATE:20300507\nDESCRIPTION:Fire plan owned by Not specified\n\n", allDay);

			doc.Rule = "RRULE:FREQ=WEEKLY;COUNT=5;BYDAY=MO";
			string recurring = ICalendarAttachmentGenerator.GenerateICalendarAttachment(Mappings(m => m.IsCancellation = true), doc, GotoInclude.None, null, null, null, null)
				.GetFileData().ReadAll();
			Assert.Contains("METHOD:CANCEL", recurring);
			Assert.Contains("\nRRULE:FREQ=WEEKLY;COUNT=4;BYDAY=MO\n", recurring);
			Assert.DoesNotContain("DTSTART", recurring);

			doc.Status = 9;
			Assert.Null(ICalendarAttachmentGenerator.GenerateICalendarAttachment(Mappings(), doc, GotoInclude.None, null, null, null, null));
		}

		private class ReviewMeeting
		{
			public int ID { get; set; }
			public string Title { get; set; }
			public DateTime ReviewDate { get; set; }
		}

		[Fact]
		public void CalendarUid_OfTheSameRecordLoadedTwice_IsTheSame()
		{
			Func<string> uid = () => ICalendarAttachmentGenerator.GenerateICalendarAttachment(Mappings(), new ReviewMeeting { ID = 7, Title = "Fire plan", ReviewDate = new DateTime(2030, 5, 6) },
				GotoInclude.None, null, null, null, null).GetFileData().ReadAll().Split('\n').Single(l => l.StartsWith("UID:"));
			Assert.Equal(uid(), uid());
		}

		[Fact]
		public void CalendarDates_TimedStartWithoutEndOrDurationFields_IsAllDay()
		{
			string ics = ICalendarAttachmentGenerator.GenerateICalendarAttachment(
				Mappings(m => { m.StartDateDeltaField = null; m.StartDateDeltaDurationField = null; }), Document(), GotoInclude.None, null, null, null, null)
				.GetFileData().ReadAll();
			Assert.Contains("\nDTSTART;VALUE=DATE:20300506\nDTEND;VALUE=DATE:20300507\n", ics);
		}

		[Fact]
		public void GotoLinks_FollowTheSettingsModuleAndSite()
		{
			var nc = new SettingRow("NCRaised", ModuleKey.NC, DBNull.Value, 3, false, "");
			var result = new DocumentResult(nc.MessageId, null, Document());
			var generator = Generator();

			Assert.Equal("qpulselocate:88/db=QA;id=42", generator.GetWinGoToLink(nc, 42));
			Assert.Equal("http://localhost/QPulseWeb/GoTo.aspx?cid=42&db=QA", generator.GetWebGoToLink(nc, result, 42));
			Assert.Null(generator.GetNewWebGoToLink(nc, result, 42));
			generator.BacchusWebLocation = "https://localhost/bacchus/";
			generator.AvailableConnectionsCount = 2;
			Assert.Equal("https://qa.localhost/bacchus?gotoid=42&db=QA", generator.GetWebGoToLink(nc, result, 42));

			var winOnly = new SettingRow("NCRaised", ModuleKey.NC, DBNull.Value, 1, false, "");
			Assert.Null(generator.GetWebGoToLink(winOnly, result, 42));
			Assert.Null(new MessageGenerator().GetWinGoToLink(winOnly, 42));
		}

		private class ListedRecipients : RecipientsGenerator
		{
			public object[] States;
			public void Resolve(IMessageTriggerResult result, Message message) => DoResolveRecipients(result, message);

			protected override ResolvedMessageRecipientsList ResolveRecipients(object contextState, object newState, object oldState, IMessageTriggerResult triggerResult)
			{
				States = new[] { oldState, newState, contextState };
				var list = new ResolvedMessageRecipientsList { ReplyTo = "owner@x" };
				list.Add(Recipient(RecipientNotifyType.To, "a@x"));
				list.Add(Recipient(RecipientNotifyType.CC, "a@x"));
				list.Add(Recipient(RecipientNotifyType.CC, "b@x"));
				list.Add(Recipient(RecipientNotifyType.BCC, "c@x"));
				list.Add(Recipient(RecipientNotifyType.BCC, "d@x"));
				return list;
			}

			private static ResolvedMessageRecipient Recipient(RecipientNotifyType type, string email)
			{
				var table = new DataTable();
				foreach (var column in "PersonID,DisplayName,EMail1,EMail2,EMail3,DefaultEmailIndex,PersonIsArchived".Split(','))
					table.Columns.Add(column, column == "PersonID" || column == "DefaultEmailIndex" ? typeof(int) : column == "PersonIsArchived" ? typeof(bool) : typeof(string));
				table.Rows.Add(4, "P", email, "", "", 0, email == "d@x");
				var reader = new SafeDataReader(table.CreateDataReader());
				reader.Read();
				return new ResolvedMessageRecipient(new MessageRecipient { NotifyType = type }, reader);
			}
		}

		[Fact]
		public void Recipients_FromTheOldAndNewStates_GoIntoToCcAndBcc()
		{
			ReviewedDocument before = Document(), after = Document();
			var result = new DocumentResult(new MessageID(), new ArrayList { before, after }, after);
			var generator = new ListedRecipients();
			var message = new Message();

			generator.Resolve(result, message);

			Assert.Equal(new object[] { before, after, result.Data }, generator.States);
			Assert.Equal("a@x", message.To);
			Assert.Equal("b@x", message.CC);
			Assert.Equal("c@x", message.BCC);
			Assert.Equal("owner@x", message.ReplyTo);
		}

		[Fact]
		public void ReportFieldLabels_ComeFromTheServersCustomisation()
		{
			StandIn.Start();
			ApplicationServer.Labels["en-GB"] = new Hashtable { ["ReviewedDocument.Title"] = new ServicedCustomisationInfo { Label = "Document title" } };
			var properties = new ServerReportData(Database, typeof(ReviewedDocument)).GetItemProperties(null);
			Assert.Equal("Document title", properties["Title"].DisplayName);
		}

		[Fact]
		public void FaultPaths_EmptyOrBrokenTemplate_NoConnection_AndTheDatabaseSteps()
		{
			var empty = new SettingRow("DocumentCreated", ModuleKey.Documents, DBNull.Value, 2, false, "");
			var result = new DocumentResult(empty.MessageId, Document(), Document()) { Goto = new SimpleCondition("ID", Operator.Equal, 7) };
			var message = Generator().GenerateMessage(empty, result, Database);
			Assert.Empty(message.Attachments);
			Assert.DoesNotContain("Fire plan", message.Body.HTMLBody);
			Assert.Equal("http://localhost/web/documents/7\r\nhttp://localhost/QPulseWeb/GoTo.aspx\r\n", message.Body.PlainTextBody);

			var broken = new SettingRow("DocumentCreated", ModuleKey.Documents, Encoding.UTF8.GetBytes("not a layout"), 0, false, "");
			Assert.Throws<XmlException>(() => Generator().GenerateMessage(broken, result, Database));
			Assert.Throws<InvalidOperationException>(() => new MessageGenerator().GenerateMessage(empty, result, Database));

			Assert.Throws<SqlException>(() => GotoConditionGenerator.GenerateMessageGotoID(Database, result));
			Assert.Throws<SqlException>(() => new MessageRecipientsGenerator(new MessageRecipientsResolver(Database))
				.ResolveRecipients(new MessageSetting(), new MessageSettingCondition(), result, new Message()));
		}
	}

	internal static class StreamText
	{
		public static string ReadAll(this Stream stream) => new StreamReader(stream).ReadToEnd().Replace("\r\n", "\n");
	}
}
