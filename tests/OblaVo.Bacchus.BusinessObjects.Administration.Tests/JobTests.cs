using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Administration.Calendar;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Administration.Tests
{
	/// <summary>
	/// The jobs of the administration objects, run on the server side against the application
	/// server stand-in; whatever reaches the database ends at the connection to SQL Server on localhost.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			StandIn.Start();
			// The server-side objects read Thread.CurrentPrincipal. Here it is the application
			// server's user name with no roles.
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		[Fact]
		public void UserAccount_EditedValidatedAndSaved_EndsAtTheDatabaseConnection()
		{
			var account = UserAccount.NewUserAccount();
			account.IsUser = true;
			// "joe@" and "joe@example" both break rules until they become full addresses.
			account.Email1 = "joe@";
			account.UserPrincipleName = "joe@example";

			Assert.False(account.CheckAllRules());
			foreach (string rule in new[] { "You must enter a User Name", "First Name", "Last Name", "Email1 is invalid", "User Principal Name requirements" })
				Assert.Contains(rule, account.BrokenRulesString);
			// An apostrophe in the user name is refused as an invalid character.
			account.UserName = "jo'e";
			Assert.False(account.CheckAllRules());
			Assert.Contains("invalid character", account.BrokenRulesString);
			account.UserName = "jbloggs";
			account.FirstName = "Joe";
			account.LastName = "Bloggs";
			account.Email1 = "joe@example.com";
			account.UserPrincipleName = "joe@example.com";
			account.Permissions.AddNewPermission(SecurableCommandID.AccessIncidentModule);
			Assert.True(account.CheckAllRules());
			// Cleared so that the log holds only what Save publishes.
			ServerLog.Published.Clear();

			var e = Assert.Throws<DataPortalException>(() => account.Save());

			// Exactly one DatabaseOperationException is published, raised while fetching the
			// account. The last entry comes from GetServerObject.
			var logged = ServerLog.Published.OfType<DatabaseOperationException>().Single();
			Assert.IsType<SqlException>(logged.InnerException);
			Assert.Contains("UserAccount.Fetch", logged.InnerException.StackTrace);
			Assert.Contains("GetServerObject", ServerLog.Published.Last().StackTrace);
		}

		[Fact]
		public void UserAccount_Password_IsKeptAsTheHashLoginChecks_AndItsHistoryRuleReadsTheAccountTemplate()
		{
			var account = UserAccount.NewUserAccount();
			string initialHash = account.PasswordHash;

			account.Password = "Secret1";

			// Base64 of SHA-512 over the UTF-8 bytes: 64 bytes of hash give 88 characters.
			// PasswordHashVersion 2 marks this form.
			string expected = Convert.ToBase64String(new SHA512Managed().ComputeHash(Encoding.UTF8.GetBytes("Secret1")));
			Assert.Equal(expected, account.PasswordHash);
			// A new account already has a hash, and it differs from this one.
			Assert.NotEqual(initialHash, account.PasswordHash);
			Assert.Equal(2, account.PasswordHashVersion);
			Assert.True(account.IsDirty);

			// With ServerValidatePassword set, the delayed rules load the account template for the
			// history rule.
			account.ServerValidatePassword = true;
			var e = Assert.Throws<DataPortalException>(() => account.DataPortalCheckDelayedRules());
			Assert.Contains("AccountTemplate.GetAccountTemplate", e.StackTrace);
		}

		[Fact]
		public void Groups_ImportPermissionsOnce_AndAGroupHoldingPermissionsIsNotSafeToDelete()
		{
			var source = StaticRole.NewStaticRole();
			source.Permissions.AddNewPermission(SecurableCommandID.AccessIncidentModule).StateDef = "Owner";
			source.Permissions.AddNewPermission(SecurableCommandID.CreateIncidentViaNew);
			var group = StaticRole.NewStaticRole();
			// A new group with no permissions can be deleted.
			Assert.True(group.IsSafeToDelete);
			Assert.False(group.CheckAllRules());
			Assert.Contains("You must enter a Name for the Group", group.BrokenRulesString);

			group.ImportPropertiesFrom(source);
			// A second import adds nothing, so the count stays at 2, not 4.
			group.ImportPropertiesFrom(source);

			Assert.Equal(2, group.Permissions.Count);
			Assert.True(group.Permissions.Contains(SecurableCommandID.CreateIncidentViaNew));
			Assert.False(group.IsSafeToDelete);

			var user = UserAccount.NewUserAccount();
			var template = UserAccount.NewUserAccount();
			template.Permissions.AddNewPermission(SecurableCommandID.AccessIncidentModule).StateDef = "Owner";
			// The import copies StateDef along with the permission.
			user.ImportPropertiesFrom(template);
			Assert.Equal("Owner", user.Permissions[0].StateDef);
		}

		[Fact]
		public void PeriodYear_SplitsTheYearIntoTwelveFourWeekPeriodsAndARemainder()
		{
			// Twelve periods of 28 days make 336 days. Period 13 takes the other 30 of a 366-day
			// year.
			var year = PeriodYear.NewPeriodYear(new DateTime(2024, 1, 1));

			var periods = Enumerable.Range(1, 13).Select(i => year.Periods.GetPeriod(i)).ToList();
			Assert.All(periods.Take(12), p => Assert.Equal(28, p.Length));
			Assert.Equal(new DateTime(2024, 12, 2), periods[12].StartDateTime.Date);
			Assert.Equal(new DateTime(2024, 12, 31), periods[12].EndDateTime.Date);
			Assert.Equal(30, year.Period13Duration);
			year.Title = "2024";
			Assert.True(year.CheckAllRules());

			// A first period this long pushes the twelve periods past the year end, leaving period
			// 13 no days.
			year.Period1EndDate = new DateTime(2024, 4, 1).ToShortDateString();

			Assert.False(year.CheckAllRules());
			Assert.Contains("at least 1 day remaining for period 13", year.BrokenRulesString);
		}
	}
}
