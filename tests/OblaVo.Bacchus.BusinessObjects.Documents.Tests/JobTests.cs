using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Documents.Tests
{
	/// <summary>
	/// The document jobs, run on the server side against the application server stand-in; whatever
	/// reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		private const int Me = 7;

		static JobTests()
		{
			// The session's first new ID is -1, which the documents read as "no revision".
			int unused = Session2.NewID;
		}

		public JobTests()
		{
			StandIn.Start();
			// The signed-in user, set the way a host program does: user 7.
			var identity = (BacchusIdentity)FormatterServices.GetUninitializedObject(typeof(BacchusIdentity));
			typeof(BacchusIdentity).GetField("mUserID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(identity, Me);
			IdentityUtils.Setidentity(identity);
		}

		[Fact]
		public void Document_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			Document doc = Document.NewDocument();
			doc.Title = "Fire safety policy";
			Assert.Equal(DocumentStatus.Draft, doc.StatusID);
			Assert.False(doc.CheckAllRules());
			Assert.Contains("You must specify a Number for the Document", doc.BrokenRulesString);
			Assert.Contains("You must specify a type for the Document", doc.BrokenRulesString);
			doc.Number = "POL-001";
			doc.DocumentTypeID = 3;
			Assert.True(doc.CheckAllRules());
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => doc.Save());

			Assert.IsType<CommonTypes.ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<OblaVo.Bacchus.Security.Common.DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("Document.Fetch", logged.InnerException.StackTrace);
			Assert.Contains("DataPortal_Update", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void Revision_CheckedOutByMeOrAnother_WarnsWhoMayCheckIn_AndTheNextRevisionIsBumped()
		{
			Document doc = Document.NewDocument();
			Assert.Equal("1", doc.RevisionReference);
			Assert.False(doc.IsCheckedOut);
			DocumentRevisionCheckOut checkOut = DocumentRevisionCheckOut.NewDocumentRevisionCheckOut(doc.ID);
			checkOut.CheckOutPersonID = Me;
			checkOut.CheckOutLocation = Path.Combine("work", "checkouts", "3f2504e0");

			doc.CheckOutInfo.UpdateState(checkOut);

			Assert.True(doc.IsCheckedOutByMe);
			Assert.True(doc.CheckAllWarnings());
			Warning mine = doc.GetWarningsCollection()[0];
			Assert.Equal("DocumentCheckedOutByMe", mine.WarningName);
			Assert.EndsWith(" to " + Path.Combine("work", "checkouts"), mine.Description);

			checkOut.CheckOutPersonID = Me + 1;
			doc.CheckOutInfo.UpdateState(checkOut);

			Assert.True(doc.IsCheckedOut);
			Assert.False(doc.IsCheckedOutByMe);
			doc.CheckAllWarnings();
			Assert.Equal("DocumentCheckedOutByUser", doc.GetWarningsCollection()[0].WarningName);

			Assert.Equal("2", Document.GetNewRevisionReference(doc.RevisionReference));
			Assert.Equal("A.10", Document.GetNewRevisionReference("A.9"));
			Assert.Equal("1", Document.GetNewRevisionReference(" "));
		}

		[Fact]
		public void ChangeRequests_CountedForTheRevisionAsItsFilteredListShowsThem()
		{
			Document doc = Document.NewDocument();
			ChangeRequest working = Add(doc, doc.ID, SystemChangeRequestStatus.WorkingDraft);
			Add(doc, doc.ID, SystemChangeRequestStatus.InProgress);
			Add(doc, doc.ID, SystemChangeRequestStatus.Closed);
			Add(doc, doc.ID - 100, SystemChangeRequestStatus.Closed);

			var shown = new ChangeRequestFilteredList(doc.ChangeRequestsCollection, doc.ID);
			shown.ApplyFilter();
			Assert.Equal(3, shown.Count);
			Assert.Equal(3, doc.ChangeRequestsCount);

			// Implementing a request in a stored revision closes it; reopening it drops that revision.
			working.ImplementedInRevisionID = 42;
			Assert.Equal((int)SystemChangeRequestStatus.Closed, working.StatusID);
			working.StatusID = (int)SystemChangeRequestStatus.InProgress;
			Assert.Equal(-1, working.ImplementedInRevisionID);
		}

		private static ChangeRequest Add(Document doc, int raisedAgainst, SystemChangeRequestStatus status)
		{
			ChangeRequest request = ChangeRequest.NewChangeRequest();
			request.RaisedAgainstRevisionID = raisedAgainst;
			request.StatusID = (int)status;
			doc.ChangeRequestsCollection.Add(request);
			return request;
		}

		[Fact]
		public void DocumentSearch_OnTheStatusAlone_IsStrippedToThatStatus()
		{
			int status = -1;

			Condition rest = DocumentBOUtils.GetStrippedCondition(
				new SimpleCondition("Document.Revision.StatusID", Operator.Equals, (int)DocumentStatus.Active), ref status);

			Assert.True(Condition.Null(rest));
			Assert.Equal((int)DocumentStatus.Active, status);
		}

		[Fact]
		public void Approver_RecordingAResponse_ShowsTheApproverHasResponded()
		{
			Document doc = Document.NewDocument();
			ApprovalCycle cycle = doc.ApprovalCyclesCollection.AddNewApprovalCycle();
			ApprovalItem approver = cycle.ApprovalItemsCollection.AddNewApprovalItem(Me, "Dana Reyes");
			Assert.NotEqual(ApprovalWorkflowStatus.HasResponded, approver.ApprovalStatus);

			approver.ResponseID = (int)ApprovalResponse.Accepted;

			Assert.Equal(ApprovalWorkflowStatus.HasResponded, approver.ApprovalStatus);
		}

		[Fact]
		public void ApprovalTemplate_Copied_KeepsEachOfItsDocumentActions()
		{
			ApprovalTemplate template = ApprovalTemplate.NewApprovalTemplate();
			template.DocumentActionTemplatesCollection.AddNewDocumentActionTemplate().Details = "Review the risk assessment";
			template.DocumentActionTemplatesCollection.AddNewDocumentActionTemplate().Details = "Brief the staff";

			ApprovalTemplate copy = ApprovalTemplate.NewApprovalTemplate(template);

			Assert.Equal(new[] { "Review the risk assessment", "Brief the staff" },
				copy.DocumentActionTemplatesCollection.Cast<DocumentActionTemplate>().Select(a => a.Details));
		}

		[Fact]
		public void DocumentTypeLookup_AddedThenUpdatedType_ShowsItsApprovalTemplate()
		{
			DocumentTypeLookupList lookup = DocumentTypeLookupList.NewDocumentTypeLookupList();
			DocumentType type = DocumentType.NewDocumentType();
			type.Name = "Policy";
			type.ApprovalTemplateID = 5;

			lookup.ChannelNotification(new Observer.ChannelEvent(null, "DocumentType", "Added", type));
			Assert.Equal(5, lookup[0].ApprovalTemplateID);

			type.ApprovalTemplateID = 6;
			lookup.ChannelNotification(new Observer.ChannelEvent(null, "DocumentType", "Updated", type));
			Assert.Equal(6, lookup[0].ApprovalTemplateID);
		}

		[Fact]
		public void Attachment_WithoutReadOnlyCopy_IsAppliedAndClearedKeepingItsDisplayName()
		{
			Document source = Document.NewDocument();
			source.DocumentAttachment.AttachmentItems.AddNewAttachmentItem(Path.Combine("work", "Fire plan.docx"), "Fire plan", "", 10, DateTime.Now);
			Document target = Document.NewDocument();

			target.DocumentAttachment.ApplyAttachment(source.DocumentAttachment);
			source.DocumentAttachment.ClearReadOnlyFileData();

			Assert.Equal("Fire plan", target.DocumentAttachment.AttachmentItems[0].DisplayFileName);
			Assert.Equal("Fire plan", source.DocumentAttachment.AttachmentItems[0].DisplayFileName);
		}

		[Fact]
		public void TagMerge_OnWordAndPdfAttachments_IsRefusedByTheLicence()
		{
			Document doc = Document.NewDocument();

			var word = Assert.Throws<TypeInitializationException>(() =>
				DocumentWordTagHelper.UpdateTags(new byte[] { 0x50, 0x4B }, doc, ".docx", false, null, true, true, true, true));
			var pdf = Assert.Throws<TypeInitializationException>(() =>
				DocumentPDFTagHelper.UpdateTags(new byte[] { 0x25, 0x50 }, doc, string.Empty));

			Assert.Contains("no Aspose.Words licence is available", word.InnerException.Message);
			Assert.Contains("no Aspose.Pdf licence is available", pdf.InnerException.Message);
		}
	}
}
