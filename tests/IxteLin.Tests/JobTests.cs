using System;
using System.Linq;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Web;
using AuthenticationType = IxteLin.Contracts.Data.AuthenticationType;
using DocumentFolder = IxteLin.Contracts.Data.DocumentFolder;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Core.EntityTranslators.ManagedLists;
using IxteLin.Core.Utils;
using Svc = IxteLin.Services;
using OblaVo.Bacchus.Security.Common;
using Velnozo.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace IxteLin.Tests
{
	/// <summary>
	/// The services' jobs, called as the WCF host calls them, against the application server stand-in,
	/// which hands out SQL Server on localhost (not running here).
	/// </summary>
	public class JobTests : IClassFixture<JobTests.Startup>
	{
		private static readonly string Token = Encryption.Encrypt("QP¦jsmith¦secret¦Bacchus");

		public class Startup : IDisposable
		{
			public Startup()
			{
				ApplicationServer.Mode = AuthenticationMode.WindowsUser;
				StandIn.Start();
				// The first service runs Global.Init, whose lookup caches open async operations on the
				// current context, which xunit's context waits for.
				var t = new Thread(() => new Svc.Core());
				t.Start();
				t.Join();
			}
			public void Dispose() { WorkManager.Instance.Dispose(); }
		}

		[Fact]
		public void Core_TellsItsVersion_TheDatabases_TheirSignInMode_AndTheLicence()
		{
			var core = new Svc.Core();
			Assert.StartsWith("1.0.0", core.GetLorbeLiaWebServiceVersion());
			Assert.Equal(new[] { "Bacchus" }, core.AvailableConnections());
			Assert.Equal(AuthenticationType.WindowsAuthentication, core.GetServerAuthenticationType("Bacchus"));
			Assert.Equal(ServiceFaultCode.FaultValidation, Assert.Throws<FaultException<ServiceFault>>(() => core.GetServerAuthenticationType("Other")).Detail.FaultCode);
			Assert.True(core.HasServerLicenseExpired());
		}

		[Fact]
		public void Core_Authenticate_ChecksTheUserInTheDatabase_AndRefusesAnUnknownDatabase()
		{
			var core = new Svc.Core();
			Assert.IsType<SqlException>(Assert.ThrowsAny<Exception>(() => core.Authenticate("jsmith", "wrong", "Bacchus")).GetBaseException());
			Assert.Equal(ServiceFaultCode.InvalidDatabaseFault, Assert.Throws<FaultException<ServiceFault>>(() => core.Authenticate("jsmith", "wrong", "Other")).Detail.FaultCode);
		}

		[Fact]
		public void Services_SignInWithTheirToken_BeforeTheirWork()
		{
			Assert.IsType<SqlException>(Assert.ThrowsAny<Exception>(() => new Svc.Document().GetDocument(Token, 1)).GetBaseException());
			Assert.IsType<SqlException>(Assert.ThrowsAny<Exception>(() => new Svc.NonConformance().GetNonConformance(Token, 1)).GetBaseException());
			Assert.Equal(ServiceFaultCode.InvalidTokenFault, Assert.Throws<FaultException<ServiceFault>>(() => new Svc.Incident().GetIncident("not a token", 1, false)).Detail.FaultCode);
		}

		[Fact]
		public void DocumentFolder_KeepsItsCreationDate_OverTheWire()
		{
			var serializer = new DataContractSerializer(typeof(DocumentFolder));
			var stream = new MemoryStream();
			serializer.WriteObject(stream, new DocumentFolder { Name = "Policies", DateCreated = "01/07/2012" });
			stream.Position = 0;

			Assert.Equal("01/07/2012", ((DocumentFolder)serializer.ReadObject(stream)).DateCreated);
		}

		[Fact]
		public void Attachment_WithoutObjectID_IsABadRequest()
		{
			var context = new HttpContext(new HttpRequest("Attachment.ashx", "http://127.0.0.1/Attachment.ashx", ""), new HttpResponse(new StringWriter()));
			NameValueCollection headers = context.Request.Headers;
			typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(headers, false);
			headers["Operation"] = "Download";
			headers["Token"] = Token;
			headers["ObjectType"] = "Audit";

			var fault = Assert.Throws<FaultException<ServiceFault>>(() => new Svc.Attachment().ProcessRequest(context));

			Assert.Equal("ObjectID not specified", fault.Message);
			Assert.Equal(400, context.Response.StatusCode);
		}

		[Fact]
		public void ReportFormLayout_AnEmptyProperty_KeepsTheNextOne()
		{
			var layout = IxteLin.Core.Utils.FormLayout.LayoutXmlReader.ParseXml(
				"<XtraSerializer version=\"1.0\" application=\"DataLayoutControl\"><property name=\"Items\" iskey=\"true\">" +
				"<property name=\"Item1\" iskey=\"true\"><property name=\"Name\">Notes</property><property name=\"TextVisible\" />" +
				"<property name=\"ParentName\">Root</property></property></property></XtraSerializer>");

			Assert.Equal("Notes", layout[0].Name);
			Assert.False(layout[0].TextVisible);
			Assert.Equal("Root", layout[0].ParentName);
		}

		[Fact]
		public void ManagedLists_IncidentAndReferenceLists_AreServed_AndASupplierListReadsItsSuppliers()
		{
			var held = new[] { new RecordVersion { ID = 7, Version = "1" } };
			foreach (var type in new[] { ManagedListType.IncidentPriority, ManagedListType.IncidentStatus, ManagedListType.OccurrenceReportType, ManagedListType.ReferenceList })
			{
				Assert.Equal(new[] { 7 }, ManagedListTranslatorFactory.GetManagedListTranslator(type, DateTime.Now, false).GetDeletedItems(new object[0], held));
			}

			var supplier = OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier.NewSupplier();
			supplier.Name = "Acme Castings";
			var added = ManagedListTranslatorFactory.GetManagedListTranslator(ManagedListType.Supplier, DateTime.Now, false).GetNewItems(new[] { supplier }, new RecordVersion[0]);

			Assert.Equal("Acme Castings", added.Single().Name);
		}

		[Fact]
		public void Core_ManagedLists_AskedByTheirContractValue_AreFetched_NotMissing()
		{
			foreach (var type in new[] { ManagedListType.IncidentPriority, ManagedListType.Location, ManagedListType.Supplier, ManagedListType.Person })
			{
				// The list's own fetch reaches the application server, which cannot build its query here.
				Assert.IsType<OblaVo.Bacchus.BusinessObjects.CommonTypes.ServerOperationException>(Assert.ThrowsAny<Exception>(() => Svc.Core.RetrieveManagedList(type)).GetBaseException());
			}
		}
	}
}
