/*
 * Applies visual styles and a skin, then builds the main form and its services and hands them to
 * MainFormController. Application.Run blocks until the form closes, and the Closing handler calls
 * Stop to detach the controller's handlers.
 */
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using Velnozo.DatabaseMigrator.Core;

namespace Velnozo.DatabaseMigrator.WinForms
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			OfficeSkins.Register();
			var skinStyle = new DevExpress.LookAndFeel.DefaultLookAndFeel();
			skinStyle.LookAndFeel.SetStyle(LookAndFeelStyle.Skin, false, true, "Office 2007 Blue");

			var api = new MigrationApplication();
			api.Run();
		}
	}

	public class MigrationApplication
	{
		private const string MigrationScriptsAssemblyName = "Velnozo.LorbeLia.DBMigrations";
		private const string MigrationScriptsProvider = "SqlServer2005";

		private MainFormController mMainController;

		public void Run()
		{
			var mainForm = new SelectDatabaseForm();
			// Subscribed before Start so that closing the form always reaches Stop.
			mainForm.Closing += MainFormClosing;

			var sqlServerFinder = new SqlServerDatabaseFinder();
			var migrationLogger = new MigrationLogger();
			// The same logger instance goes to both the migration controller and
			// MainFormController; that shared instance is what carries migration messages into the
			// saved log.
			var migrationController = new MigrationController(MigrationScriptsAssemblyName, MigrationScriptsProvider, migrationLogger);

			mMainController = new MainFormController(mainForm, sqlServerFinder, migrationController, migrationLogger);
			mMainController.Start();

			Application.Run(mainForm);
		}

		private void MainFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			mMainController.Stop();
		}
	}
}
