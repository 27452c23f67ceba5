using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Equipment.Tests
{
	/// <summary>
	/// The jobs of the equipment business objects, run on the server side against the application
	/// server stand-in; whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		private static ActivityDefinition NewDefinition(EquipmentItem item, int activityTypeID)
		{
			ActivityDefinition definition = item.ActivityDefinitions.AddNewActivityDefinition();
			definition.ActivityTypeID = activityTypeID;
			return definition;
		}

		private static void Perform(ActivityItem activity, DateTime performed)
		{
			activity.BeginUpdate();
			activity.PerformedDate = performed.ToString();
			activity.EndUpdate();
		}

		[Fact]
		public void EquipmentItem_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			var item = EquipmentItem.NewEquipmentItem();

			Assert.False(item.CheckAllRules());
			Assert.Contains("Number", item.BrokenRulesString);
			Assert.Contains("EquipmentItemTypeID", item.BrokenRulesString);
			Assert.Same(item, item.Save());
			item.Number = "EQ-0001";
			item.EquipmentItemTypeID = 2;
			item.IsAvailable = false;
			Assert.False(item.CheckAllRules());
			Assert.Equal("You must specify a reason why the item is unavailable", item.BrokenRulesString.Trim());
			item.IsAvailable = true;
			Assert.True(item.CheckAllRules());
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => item.Save());

			Assert.IsType<ServerOperationException>(e.InnerException);
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("EquipmentItem.GetServerObject", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void UnavailableReasonLookup_EditedReason_ShowsWhetherItArchivesTheAsset()
		{
			var lookup = UnavailableReasonLookupList.NewUnavailableReasonLookupList();
			var reason = UnavailableReason.NewUnavailableReason();
			reason.Name = "Sent for repair";
			lookup.ChannelNotification(new global::Observer.ChannelEvent(null, "UnavailableReason", "Added", reason));
			Assert.False(lookup[0].ArchiveAsset);

			reason.ArchiveAsset = true;
			lookup.ChannelNotification(new global::Observer.ChannelEvent(null, "UnavailableReason", "Updated", reason));

			Assert.True(lookup[0].ArchiveAsset);
		}

		[Fact]
		public void PerformingTheScheduledActivity_SchedulesTheNextOneIntervalAfterIt()
		{
			var item = EquipmentItem.NewEquipmentItem();
			var definition = NewDefinition(item, 3);
			definition.OwnerPersonID = 12;
			definition.PeriodType = ActivityPeriodType.Fixed;
			definition.FixedMeasure = FixedDurationMeasure.Months;
			definition.FixedValue = 1;
			var activities = definition.AllCurrentlyLoadedActivityItems;

			var first = activities.AddNewActivityItem();
			Assert.Equal(DateTime.Today.AddMonths(1), first.DueDateTime.Date);
			Assert.Equal(12, first.OwnerPersonID);
			Assert.Equal("1 month(s)", definition.DurationText);

			Perform(first, new DateTime(2024, 1, 31));
			Assert.Equal(2, activities.Count);
			Assert.Same(first, definition.LastPerformedActivityItem);
			Assert.Equal(new DateTime(2024, 2, 29), definition.NextDueDateTime);
			Assert.Equal(12, definition.NextScheduledActivityItem.OwnerPersonID);

			Perform(first, new DateTime(2024, 2, 5));
			Assert.Equal(2, activities.Count);

			item.IsArchived = true;
			Perform(activities[1], new DateTime(2024, 3, 1));
			Assert.Equal(2, activities.Count);
			Assert.Null(definition.NextScheduledActivityItem);
		}

		[Fact]
		public void UsageInterval_IsTheUtilisationOverTheRateOfUse()
		{
			var item = EquipmentItem.NewEquipmentItem();
			var definition = NewDefinition(item, 3);
			definition.PeriodType = ActivityPeriodType.Usage;
			definition.Utilisation = 30;
			definition.FrequencyOfUsageMeasure = FrequencyOfUseMeasure.PerHour;
			definition.FrequencyOfUsage = 4;
			var first = definition.AllCurrentlyLoadedActivityItems.AddNewActivityItem();

			Perform(first, new DateTime(2024, 1, 10, 8, 0, 0));
			Assert.Equal(new DateTime(2024, 1, 10, 15, 30, 0), definition.NextDueDateTime);

			definition.UtilisationMeasure = UtilisationMeasure.Hours;
			Assert.Equal(FrequencyOfUseMeasure.PerDay, definition.FrequencyOfUsageMeasure);
			Assert.Equal(new DateTime(2024, 1, 17, 20, 0, 0), definition.CalculateNewDueDate());
			var refused = Assert.Throws<ArgumentException>(() => definition.FrequencyOfUsageMeasure = FrequencyOfUseMeasure.PerHour);
			Assert.Equal("A frequency per hour cannot be chosen while utilisation is measured in hours.", refused.Message);
		}

		[Fact]
		public void ScheduleRules_OneScheduledActivityAndOneDefinitionPerActivityType()
		{
			var item = EquipmentItem.NewEquipmentItem();
			var definition = NewDefinition(item, 3);
			var activities = definition.AllCurrentlyLoadedActivityItems;
			var first = activities.AddNewActivityItem();
			var second = activities.AddNewActivityItem();

			Assert.False(second.CheckAllRules());
			Assert.Contains("Only one activity may be scheduled at a time", second.BrokenRulesString);
			Perform(first, new DateTime(2024, 1, 10));
			Assert.True(second.CheckAllRules());
			var e = Assert.Throws<ArgumentException>(() => activities.IsOnlyScheduled(first));
			Assert.StartsWith("The activity item has already been performed.", e.Message);

			var twin = NewDefinition(item, 3);
			Assert.False(twin.CheckAllRules());
			Assert.Contains("already has an activity definition of this activity type", twin.BrokenRulesString);
			twin.ActivityTypeID = 4;
			Assert.True(twin.CheckAllRules());
		}
	}
}
