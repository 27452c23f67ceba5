using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Module = OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.Module;
using ObjectType = OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.ObjectType;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	/// <summary>
	/// The jobs of the common business objects, run on the server side against the application
	/// server stand-in; whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
		}

		[Fact]
		public void Department_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
			var department = Department.NewDepartment();

			Assert.False(department.CheckAllRules());
			Assert.Contains("Name", department.BrokenRulesString);
			Assert.Same(department, department.Save());
			department.Name = new string('x', 201);
			Assert.False(department.CheckAllRules());
			Assert.Contains("maximum length of 200", department.BrokenRulesString);
			department.Name = "Quality";
			Assert.True(department.CheckAllRules());
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => department.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("BacchusBusinessBase2.Fetch", logged.InnerException.StackTrace);
			Assert.Contains("GetServerObject", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void Login_ReadsTheUsersPasswordHash_EndsAtTheDatabaseConnection()
		{
			var e = Assert.Throws<DataPortalException>(() => BacchusPrincipal.Login(ApplicationServer.UserName, "secret", "Bacchus"));

			Assert.IsType<SqlException>(e.GetBaseException());
			Assert.Contains("UserPasswordLoader.DataPortal_Fetch", e.GetBaseException().StackTrace);
		}

		[Fact]
		public void Escalation_IsRefusedWhileTheUserIsLoggedIn_ElseReadsTheStoredHash()
		{
			lock (ApplicationServer.Sessions) ApplicationServer.Sessions["escalation"] = new SessionInfo(7, "jsmith", CountableKeyType.WorkGroupUsers, "Bacchus", "", "");
			var refused = Assert.Throws<InvalidOperationException>(() => EscalationPrincipal.Login("jsmith", "Bacchus"));
			Assert.Equal("An escalation account is already logged in using the server specified.", refused.Message);

			lock (ApplicationServer.Sessions) ApplicationServer.Sessions.Remove("escalation");
			var e = Assert.ThrowsAny<Exception>(() => EscalationPrincipal.Login("jsmith", "Bacchus"));
			Assert.IsType<SqlException>(e.GetBaseException());
		}

		[Fact]
		public void Licence_OfTheServer_HasExpired()
		{
			var info = LoginAvailabilityInfo.GetLoginAvailabilityInfo();
			Assert.True(info.LicenceExpired);
			Assert.True(info.GetLicenceDaysRemaining() < 0);
			Assert.Equal("Bacchus", info.AvailableConnections["BACCHUS"].ConnectionID);
		}

		[Fact]
		public void LargeAttachment_IsStoredOnDiskInChunks_ReadBackAndDeleted()
		{
			string source = Path.GetTempFileName();
			byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
			File.WriteAllBytes(source, data);
			var provider = new FileProvider();
			var attachment = SingleAttachment.NewSingleAttachment(new SingleAttachmentSProcNames("Audit"));
			attachment.AttachmentProvider = provider;
			var item = attachment.AttachmentItems.AddNewAttachmentItem(source, "report.bin", "", data.Length, DateTime.Now);

			item.UploadLargeFileData(42, "report.bin");
			string folder = Path.Combine("attachments", "None", "Normal", "42");
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "report.bin")));

			var contract = new BaseAttachmentContract { ParentID = 42, Module = Module.None, ObjectType = ObjectType.Normal, FileName = "report.bin" };
			var read = new MemoryStream();
			AttachmentManager.Instance.StreamAttachment(new StreamContentWriter(read), contract);
			Assert.Equal(data, read.ToArray());
			Assert.Equal(new[] { 1000, 2000, 2500 }, provider.Progress);

			item.DeleteLargeAttachmentPhysicalFile(42, Module.None, ObjectType.Normal);
			read = new MemoryStream();
			AttachmentManager.Instance.StreamAttachment(new StreamContentWriter(read), contract);
			Assert.Empty(read.ToArray());
			Assert.False(Directory.Exists(folder));
		}

		[Fact]
		public void LargeAttachment_NameLeavingTheAttachmentFolder_IsRefused()
		{
			var upload = new UploadAttachmentContract { ParentID = 43, Module = Module.None, ObjectType = ObjectType.Normal, FileName = "../../../outside.bin", FileData = new byte[] { 1 } };

			Assert.Throws<UnauthorizedAccessException>(() => AttachmentManager.Instance.UploadAttachment(upload));
			Assert.False(File.Exists("outside.bin"));
		}

		[Fact]
		public void AreaOfStandardLookup_EditedArea_ShowsItsNewSortOrder()
		{
			var lookup = AreaOfStandardLookupList.NewAreaOfStandardLookupList();
			var area = AreaOfStandard.NewAreaOfStandard();
			area.Name = "Clause 4";
			area.SortOrder = 1;
			lookup.ChannelNotification(new global::Observer.ChannelEvent(null, "AreaOfStandard", "Added", area));

			area.SortOrder = 2;
			lookup.ChannelNotification(new global::Observer.ChannelEvent(null, "AreaOfStandard", "Updated", area));

			Assert.Equal(2, lookup[0].SortOrder);
		}

		/// <summary>The client's side of an upload: hands out a local file in portions.</summary>
		private class FileProvider : IContentProvider
		{
			public readonly System.Collections.Generic.List<int> Progress = new System.Collections.Generic.List<int>();
			public void UploadComplete() { }
			public void OneWayProgress(int percent, string currentTask) { }
			public void StartUpload() { }
			public void DeleteFile(string path) => File.Delete(path);
			public IStreamableContent PrepareContent(string fileName) => new Content(File.ReadAllBytes(fileName), Progress);

			private class Content : IStreamableContent
			{
				private readonly byte[] mData;
				private readonly System.Collections.Generic.List<int> mProgress;
				private int mOffset;
				public Content(byte[] data, System.Collections.Generic.List<int> progress) { mData = data; mProgress = progress; }
				public int StreamSize => mData.Length;
				public DateTime ModifiedDate => DateTime.Now;
				public byte[] GetNextPortion(int portionSize)
				{
					byte[] portion = mData.Skip(mOffset).Take(portionSize).ToArray();
					mOffset += portion.Length;
					mProgress.Add(mOffset);
					return portion;
				}
			}
		}
	}
}
