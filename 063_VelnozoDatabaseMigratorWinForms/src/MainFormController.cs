/*
 * Connects a database-selection view to server and database lookup and to the migration runner.
 * Start fills in default connection settings, subscribes to view and logger events and shows the
 * view, and Stop removes the same handlers. Each view action builds a SQL Server connection string
 * from the view's current fields. A migration runs only after a version check. Logger messages and
 * the outcome text collect in one shared StringBuilder, which the results dialog can save to a
 * file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Velnozo.DatabaseMigrator.Core;
using Velnozo.DatabaseMigrator.WinForms.Properties;

namespace Velnozo.DatabaseMigrator.WinForms
{
	public class MainFormController : IAppController
	{
		/// <summary>
		/// Log bytes are written in chunks of at most this size, so 150000 bytes go out as 65536,
		/// 65536 and then 18928.
		/// </summary>
		private const int LogFilePortionSize = 65536;
		private const string DefaultServerName = "(local)";
		private const string DefaultDatabaseName = "LorbeLia5";

		private readonly IDatabaseFormView mDatabaseFormView;
		private readonly IServerDatabaseFinder mServerDatabaseFinder;
		private readonly IMigrationController mMigrationController;
		private readonly IMigrationLogger mMigrationLogger;

		/// <summary>
		/// Created in Start, so the handlers that use it must not run before Start; it is cleared
		/// at the start of each migration.
		/// </summary>
		private StringBuilder mMigrationLogBuilder;
		/// <summary>
		/// Stays null until the first server lookup, then is reused.
		/// </summary>
		private List<string> mAvailableServers;

		public MainFormController(IDatabaseFormView databaseFormView, IServerDatabaseFinder finder, IMigrationController migrationController, IMigrationLogger logger)
		{
			mDatabaseFormView = databaseFormView;
			mServerDatabaseFinder = finder;
			mMigrationController = migrationController;
			mMigrationLogger = logger;
		}

		public void Start()
		{
			mDatabaseFormView.DatabaseServer = DefaultServerName;
			mDatabaseFormView.DatabaseName = DefaultDatabaseName;
			mDatabaseFormView.UseWindowsAuthentication = true;
			mDatabaseFormView.ConnectionStringUpdate += DoValidateConnectionSettings;
			mDatabaseFormView.PerformUpgrade += DoPerformMigration;
			mDatabaseFormView.FindServers += DoFindServers;
			mDatabaseFormView.FindDatabases += DoFindDatabases;
			// This subscription is how messages raised during PerformMigration reach the log
			// builder.
			mMigrationLogger.MigrationMessageLogged += MigrationMessageLogged;

			mMigrationLogBuilder = new StringBuilder();

			mDatabaseFormView.DatabaseServer = DefaultServerName;
			mDatabaseFormView.DatabaseName = DefaultDatabaseName;
			mDatabaseFormView.Show();
		}

		public void Stop()
		{
			mDatabaseFormView.ConnectionStringUpdate -= DoValidateConnectionSettings;
			mDatabaseFormView.PerformUpgrade -= DoPerformMigration;
			mDatabaseFormView.FindServers -= DoFindServers;
			mDatabaseFormView.FindDatabases -= DoFindDatabases;
			mMigrationLogger.MigrationMessageLogged -= MigrationMessageLogged;
		}

		private void DoValidateConnectionSettings(object sender, EventArgs e)
		{
			// Run is enabled only when server and database are non-empty and either Windows
			// authentication is on or both user and password are non-empty; SQL login with a user
			// but an empty password leaves Run disabled.
			var connectionReady = !string.IsNullOrEmpty(mDatabaseFormView.DatabaseServer);
			connectionReady = connectionReady && !string.IsNullOrEmpty(mDatabaseFormView.DatabaseName);
			connectionReady = connectionReady && (mDatabaseFormView.UseWindowsAuthentication || (!string.IsNullOrEmpty(mDatabaseFormView.LoginUser) && !string.IsNullOrEmpty(mDatabaseFormView.LoginPassword)));

			mDatabaseFormView.SetRunEnabledState(connectionReady);
		}

		private void DoFindServers(object sender, EventArgs e)
		{
			mDatabaseFormView.SetDatabaseServers(AvailableServers);
		}

		private void DoFindDatabases(object sender, EventArgs e)
		{
			try
			{
				// The initial catalog is left out because the database is what the user is
				// choosing here.
				var databaseList = mServerDatabaseFinder.GetDatabases(BuildConnectionString(false));
				mDatabaseFormView.SetDatabases(databaseList);
			}
			catch (DatabaseException ex)
			{
				ShowErrorMessage(ex.Message);
			}
		}

		private void DoPerformMigration(object sender, EventArgs e)
		{
			// Clears the previous attempt's text so a saved log covers only this run.
			mMigrationLogBuilder.Length = 0;
			var connectionString = BuildConnectionString();
			try
			{
				mServerDatabaseFinder.ValidateDatabaseVersion(connectionString);
				mMigrationController.PerformMigration(connectionString);
				MigrationSuccess();
			}
			catch (DatabaseException ex)
			{
				// Database errors from the version check or the migration show only a message box;
				// no results dialog appears and nothing is added to the log.
				ShowErrorMessage(ex.Message);
			}
			catch (Exception ex)
			{
				// Any other exception's message follows whatever the logger already recorded, then
				// the failure dialog is shown.
				AppendLogMessage(ex.Message);
				MigrationFailed();
			}
		}

		private void MigrationSuccess()
		{
			AppendLogMessage(Resources.SMigrationSuccess);
			ShowResultsDialog(false);
		}

		private void MigrationFailed()
		{
			AppendLogMessage(Resources.SMigrationFailure);
			ShowResultsDialog(true);
		}

		private void MigrationMessageLogged(object sender, LogMessageEventArgs e)
		{
			AppendLogMessage(e.LogMessage);
		}

		private void AppendLogMessage(string message)
		{
			// The line break goes only between messages, so the log never starts with a blank
			// line.
			if (mMigrationLogBuilder.Length > 0)
				mMigrationLogBuilder.AppendLine();
			mMigrationLogBuilder.Append(message);
		}

		private void ShowResultsDialog(bool migrationFailed)
		{
			using (var resultsDialog = new MigrationResultDialog())
			{
				// The handler is attached just for the modal session and detached before the
				// dialog is disposed.
				resultsDialog.SaveLogFile += SaveLogFile;

				resultsDialog.ShowDialog(null, migrationFailed);

				resultsDialog.SaveLogFile -= SaveLogFile;
			}
		}

		private void SaveLogFile(object sender, SaveLogEventArgs e)
		{
			try
			{
				// FileMode.Create overwrites an existing file at the chosen path.
				using (var logFileStream = new FileStream(e.SaveLocation, FileMode.Create))
				{
					var logFileText = mMigrationLogBuilder.ToString();
					var logFileEncoding = UTF8Encoding.UTF8.GetBytes(logFileText);

					var remainingBytes = logFileEncoding.Length;
					var currentOffset = 0;
					while (currentOffset < remainingBytes)
					{
						var bytesToWrite = Math.Min(remainingBytes - currentOffset, LogFilePortionSize);

						logFileStream.Write(logFileEncoding, currentOffset, bytesToWrite);

						currentOffset += bytesToWrite;
					}
				}
			}
			catch (Exception ex)
			{
				// The full exception text, including its stack trace, is passed back, and a
				// non-empty SaveError makes the dialog report failure.
				e.SaveError = ex.ToString();
			}
		}

		private static void ShowErrorMessage(string message)
		{
			MessageBox.Show(message, Resources.SDatabaseErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private string BuildConnectionString()
		{
			return BuildConnectionString(true);
		}

		private string BuildConnectionString(bool includeInitialCatalog)
		{
			var connectionStringBuilder = new SqlConnectionStringBuilder();

			connectionStringBuilder.DataSource = mDatabaseFormView.DatabaseServer;

			if (includeInitialCatalog)
			{
				connectionStringBuilder.InitialCatalog = mDatabaseFormView.DatabaseName;
			}

			connectionStringBuilder.IntegratedSecurity = mDatabaseFormView.UseWindowsAuthentication;
			// User ID and password are set only for SQL authentication.
			if (!connectionStringBuilder.IntegratedSecurity)
			{
				connectionStringBuilder.UserID = mDatabaseFormView.LoginUser;
				connectionStringBuilder.Password = mDatabaseFormView.LoginPassword;
			}

			return connectionStringBuilder.ConnectionString;
		}

		private List<string> AvailableServers
		{
			get
			{
				// The finder is called once per controller; later FindServers requests return the
				// cached list unless the finder returned null.
				if (mAvailableServers == null)
				{
					mAvailableServers = mServerDatabaseFinder.GetAvailableServers();
				}
				return mAvailableServers;
			}
		}
	}
}
