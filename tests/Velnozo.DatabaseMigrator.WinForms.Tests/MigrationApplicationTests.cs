using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnozo.DatabaseMigrator.Core;
using Velnozo.DatabaseMigrator.WinForms.Properties;
using Xunit;

namespace Velnozo.DatabaseMigrator.WinForms.Tests
{
    /// <summary>
    /// Runs the migrator as its Main does (MigrationApplication.Run with its message loop) and acts
    /// on the main form as a user would. SQL Server does not run here, so connections fail.
    /// </summary>
    public class MigrationApplicationTests
    {
        // The friendly connection messages of 064, one of which is shown instead of the SqlException.
        private static readonly string[] FriendlyMessages = new ResourceManager("Velnozo.DatabaseMigrator.Core.ErrorStrings", typeof(SqlServerDatabaseFinder).Assembly)
            .GetResourceSet(CultureInfo.InvariantCulture, true, true).Cast<DictionaryEntry>().Select(entry => (string)entry.Value).ToArray();

        [Fact]
        public void MainWindowOpensWithDefaultServerDatabaseAndWindowsLogin()
        {
            string server = null, database = null;
            // Each starts at the opposite of its expected value, so the asserts fail if the steps
            // never run.
            bool credentialsEnabled = true, runEnabled = false;
            RunMigrator(form =>
            {
                server = Find<ComboBoxEdit>(form, "mServerEdit").Text;
                database = Find<ComboBoxEdit>(form, "mDatabaseEdit").Text;
                credentialsEnabled = Find<TextEdit>(form, "mUsernameEdit").Enabled || Find<TextEdit>(form, "mPasswordEdit").Enabled;
                runEnabled = Find<SimpleButton>(form, "mRunButton").Enabled;
            });

            Assert.Equal("(local)", server);
            Assert.Equal("LorbeLia5", database);
            Assert.False(credentialsEnabled);
            Assert.True(runEnabled);
        }

        [Fact]
        public void SqlLoginEnablesUserAndPasswordAndRunWaitsForBoth()
        {
            var states = new List<bool>();
            RunMigrator(form =>
            {
                // Index 1 is the SQL login choice.
                Find<RadioGroup>(form, "mAuthenticationRadioGroup").SelectedIndex = 1;
                states.Add(Find<TextEdit>(form, "mUsernameEdit").Enabled && Find<TextEdit>(form, "mPasswordEdit").Enabled);
                states.Add(Find<SimpleButton>(form, "mRunButton").Enabled);
                Find<TextEdit>(form, "mUsernameEdit").Text = "sa";
                states.Add(Find<SimpleButton>(form, "mRunButton").Enabled);
                Find<TextEdit>(form, "mPasswordEdit").Text = "secret";
                states.Add(Find<SimpleButton>(form, "mRunButton").Enabled);
            });

            // Run is disabled until both the user name and the password are filled in.
            Assert.Equal(new[] { true, false, false, true }, states);
        }

        [Fact]
        public void OpeningTheDatabaseListOfAnUnreachableServerShowsAFriendlyMessage()
        {
            var shown = new List<string>();
            RunMigrator(form =>
            {
                // Armed before the action, because the action opens a modal dialog and blocks
                // until that dialog closes.
                OnNextDialog(dialog => { shown.AddRange(DialogTexts(dialog)); dialog.Close(); });
                Find<ComboBoxEdit>(form, "mDatabaseEdit").DroppedDown = true;
            });

            Assert.Contains(Resources.SDatabaseErrorCaption, shown);
            // Passes if any text shown on the dialog is one of the friendly messages.
            Assert.Contains(shown, FriendlyMessages.Contains);
        }

        [Fact]
        public void RunAgainstAnUnreachableServerShowsAFriendlyMessageAndNoReport()
        {
            var shown = new List<string>();
            RunMigrator(form =>
            {
                OnNextDialog(dialog => { shown.AddRange(DialogTexts(dialog)); dialog.Close(); });
                Find<SimpleButton>(form, "mRunButton").PerformClick();
            });

            Assert.Contains(Resources.SDatabaseErrorCaption, shown);
            Assert.Contains(shown, FriendlyMessages.Contains);
            // A mapped connection error shows only the message box, never the failure report.
            Assert.DoesNotContain(Resources.SMigrationFailedLabel, shown);
        }

        [Fact]
        public void AFailedRunShowsTheFailureReportWhoseLogIsSavedAsText()
        {
            // Mono has no named pipes by this name: opening fails with no SqlException, so the run
            // fails past the connection messages and the report offers its log.
            var logFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            var shown = new List<string>();
            RunMigrator(form =>
            {
                // A named-pipe server name makes the run fail past the connection mapping.
                Find<ComboBoxEdit>(form, "mServerEdit").Text = @"np:\\.\pipe\sql\query";
                OnNextDialog(report =>
                {
                    shown.AddRange(DialogTexts(report));
                    // Armed before Save is clicked, since the save dialog is modal and blocks the
                    // click.
                    OnNextDialog(saveDialog =>
                    {
                        // The file-name box is found by its default name and pointed at the temp
                        // path.
                        FindAll<ComboBox>(saveDialog).First(box => box.Text == "LorbeLiaDBUpdateReport.txt").Text = logFile;
                        FindAll<Button>(saveDialog).First(button => button.Text == "Save").PerformClick();
                    });
                    Find<SimpleButton>(report, "mSaveLogButton").PerformClick();
                    report.Close();
                });
                Find<SimpleButton>(form, "mRunButton").PerformClick();
            });

            Assert.Contains(Resources.SMigrationFailedLabel, shown);
            var log = File.ReadAllLines(logFile);
            File.Delete(logFile);
            // The saved log holds two lines, the second being the failure text.
            Assert.Equal(2, log.Length);
            Assert.Equal(Resources.SMigrationFailure, log[1]);
        }

        /// <summary>
        /// Runs the application; steps act on its main form once it is up, then the form is closed,
        /// which ends the run.
        /// </summary>
        private static void RunMigrator(Action<SelectDatabaseForm> steps)
        {
            Exception failure = null;
            // A Windows Forms timer ticks on the UI thread inside the message loop that Run
            // starts, so steps touch the form from its own thread. It polls every 100 ms.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<SelectDatabaseForm>().FirstOrDefault();
                // The form must be shown, not merely created.
                if (form == null || !form.Visible)
                    return;
                // Stopped first: a modal dialog in steps runs a nested message loop, where this
                // timer would tick again and rerun steps.
                timer.Stop();
                try
                {
                    steps(form);
                }
                catch (Exception ex)
                {
                    // Caught so the form still closes and Run returns. It is rethrown once the
                    // loop has ended.
                    failure = ex;
                }
                // Closing the main form ends Run's message loop.
                form.Close();
            };
            timer.Start();
            new MigrationApplication().Run();
            timer.Dispose();
            if (failure != null)
                throw new InvalidOperationException("A step on the main form failed.", failure);
        }

        /// <summary>
        /// Hands the next form that opens (a modal dialog) to answer, which closes it.
        /// </summary>
        private static void OnNextDialog(Action<Form> answer)
        {
            // Snapshot, so the dialog is the first visible form that was not already open.
            var openBefore = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => !openBefore.Contains(form) && form.Visible);
                if (dialog == null)
                    return;
                // Disposed before answer, which may itself open another modal loop where this
                // timer would fire again.
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// The caption and texts a dialog shows; Mono's message box draws its text from a field.
        /// </summary>
        private static IEnumerable<string> DialogTexts(Form dialog)
        {
            // Private string fields are read because Mono's message box keeps its text there.
            var fieldTexts = dialog.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(dialog));
            // ToList evaluates now, while the dialog is still open.
            return new[] { dialog.Text }.Concat(FindAll<Control>(dialog).Select(control => control.Text)).Concat(fieldTexts).ToList();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. The name must match exactly one control.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            // Depth-first: each control comes before its children.
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (var grandChild in FindAll<T>(child))
                    yield return grandChild;
            }
        }
    }
}
