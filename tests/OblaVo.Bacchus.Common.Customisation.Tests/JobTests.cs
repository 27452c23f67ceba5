using System;
using System.Collections;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.FieldDescriptorsRegistrars;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Metadata;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.Common.Customisation.Tests
{
	public class JobTests : IClassFixture<JobTests.Startup>
	{
		/// <summary>The signed-in user's identity (a real login reads the database, which does not run here).</summary>
		public class SignedInIdentity : BacchusIdentity { }

		/// <summary>The client at start: the server's labels for its culture, the descriptors 068's Global registers, the provider.</summary>
		public class Startup
		{
			public readonly BusinessObjectDataProvider Provider;
			public Startup()
			{
				StandIn.Start();
				ApplicationServer.Labels["en"] = new Hashtable {
					["Occurrence"] = new ServicedCustomisationInfo { Label = "Event" },
					["UserAccount.Department"] = new ServicedCustomisationInfo { Label = "Team" },
					["Department.Name"] = new ServicedCustomisationInfo { Label = "Unit" },
					["Revision.ReviewDate"] = new ServicedCustomisationInfo { Label = "Next Review" } };
				// FieldDescriptorsRegistrar.Register stops at the incidents assembly (not built yet): its Admin, Document and Equipment steps.
				foreach (var name in new[] { "Admin", "Document", "Equipment" })
					typeof(FieldDescriptorsRegistrar).Assembly.GetType("OblaVo.Bacchus.Core.FieldDescriptorsRegistrars." + name + "FieldsRegistrar")
						.GetMethod("Register").Invoke(null, null);
				Thread.CurrentPrincipal = new GenericPrincipal(new SignedInIdentity(), new string[0]);
				Provider = new BusinessObjectDataProvider();
			}
		}

		private readonly BusinessObjectDataProvider mProvider;
		public JobTests(Startup startup) { mProvider = startup.Provider; }

		[Fact]
		public void LabelTokens_TakeTheCustomisedLabels_ElseAReadableDefaultOfThePath()
		{
			Assert.Equal("Raise an Event for the Team of Reported By",
				ClientCustomisationCache.Instance.ResolveTokens("Raise an {Occurrence} for the {UserAccount.DepartmentID} of {Incident.ReportedByPerson}"));
		}

		[Fact]
		public void FieldCaption_IsQualifiedByItsOwner_FollowingTheReferenceToItsObject_AnUnknownFieldGivesThePath()
		{
			Assert.Equal("Team Unit", mProvider.GetFieldCaption("UserAccount.DepartmentID.Name"));
			Assert.Equal("UserAccount Nothing Name", ClientCustomisationCache.Instance.GetLabel("UserAccount.Nothing.Name"));
		}

		[Fact]
		public void ConditionOnAFieldOfARevision_IsTranslatedWithTheDataTypeTheProviderGives()
		{
			var condition = new SimpleCondition("ChangeRequest.RaisedAgainstRevisionID.ReviewDate", Operator.EqualTo, new DateTime(2024, 5, 6));
			condition.LookupValues = mProvider;

			Assert.Equal("(([RaisedAgainstRevision.ReviewDateTime] >= #2024-05-06 00:00:00.0000000#) And ([RaisedAgainstRevision.ReviewDateTime] < #2024-05-07 00:00:00.0000000#))",
				condition.ToCriteria("ChangeRequest").ToString());
			Assert.Equal("Document", mProvider.GetReferenceTypeName("ChangeRequest.RaisedAgainstRevisionID.DocumentID"));
			FieldMetadata metadata = mProvider.GetFieldMetadata("Revision.ReviewDate");
			Assert.Equal(new object[] { DataType.DateTime, FieldDataType.DateTime, FieldDataSubType.None },
				new object[] { metadata.DataType, metadata.FieldDataType, metadata.FieldDataSubType });
		}

		[Fact]
		public void FieldCaption_OfAnAssetsAssociatedDocument_FollowsTheReferenceToItsRevision()
		{
			Assert.Equal("Associated Document Next Review", mProvider.GetFieldCaption("EquipmentItem.AssociatedDocumentID.ReviewDate"));
		}

		[Fact]
		public void UnknownField_HasNoDataType_AndNoMetadata()
		{
			Assert.Equal(DataType.Unknown, mProvider.GetDataType("Revision.Nothing"));
			Assert.Equal(DataType.Unknown, mProvider.GetDataType("ReviewDate"));
			Assert.Equal(DataType.Unknown, mProvider.GetFieldMetadata("Revision.Nothing").DataType);
		}

		[Fact]
		public void ValueCaption_OfAnEnumField_ComesFromItsNameTable()
		{
			Assert.Equal("Days", mProvider.GetValueCaption("ActivityDefinition.FixedMeasure", 2));
			Assert.Equal("<Value(ActivityDefinition.Owner)>", mProvider.GetValueCaption("ActivityDefinition.Owner", 2));
			Assert.Throws<IndexOutOfRangeException>(() => mProvider.GetValueCaption("ActivityDefinition.RenewMeasure", 5));
		}

		[Fact]
		public void LookupHelpers_AreOnePerField_TheFirstRegisteredKept()
		{
			ILookupValues lookup = mProvider;
			var first = new Helper("Revision");
			lookup.RegisterHelper(first);
			lookup.RegisterHelper(new Helper("Revision"));

			ILookupValues other = new BusinessObjectDataProvider();
			Assert.Same(first, Assert.Single(other.LookupHelpers, h => h.FieldName == "Revision"));
		}

		[Fact]
		public void PeriodValues_ReadTheCalendar_EndingAtTheDatabaseConnection()
		{
			ServerLog.Published.Clear();
			Assert.Throws<CSLA.DataPortalException>(() => mProvider.GetPeriodValues());
			Assert.Contains(ServerLog.Published, e => e.GetBaseException() is SqlException);
		}

		private class Helper : ILookupValueHelper
		{
			public Helper(string fieldName) { FieldName = fieldName; }
			public string FieldName { get; }
			public string GetCalculatedFieldName() => "Title";
			public string GetCalculatedPath(SimpleCondition condition) => "";
			public string GetReferenceListFieldName() => "ID";
		}
	}
}
