using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using OblaVo.ExceptionManagement;
using Xunit;

public class ExceptionDialogTests
{
    static Control Find(Form form, string name)
    {
        return form.Controls.Find(name, true)[0];
    }

    [Fact]
    public void UiThreadException_ShowsContinueDialogWithTheExceptionText_Once()
    {
        UnhandledExceptionManager.ApplicationName = "TestApp";
        // Added twice; the dialog appearing only once shows the second call does not double the
        // handlers.
        UnhandledExceptionManager.AddHandlers();
        UnhandledExceptionManager.AddHandlers();
        int shown = 0;
        string details = null, button = null;
        bool mustCloseVisible = true;
        // A Windows Forms timer ticks on this thread through the modal dialog's message loop, so
        // it can close the dialog that OnThreadException opens.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += delegate
        {
            // Copied first, because closing a form changes OpenForms.
            foreach (Form dialog in Application.OpenForms.OfType<ExceptionDialog>().ToArray())
            {
                shown++;
                details = Find(dialog, "mDetails").Text;
                button = Find(dialog, "buttonClose").Text;
                mustCloseVisible = Find(dialog, "labelMustClose").Visible;
                dialog.Close();
            }
        };
        timer.Start();
        try
        {
            Application.OnThreadException(new InvalidOperationException("disk full"));
        }
        finally
        {
            timer.Stop();
            // Removed in finally, so later tests never get the dialog.
            UnhandledExceptionManager.RemoveHandlers();
        }
        Assert.Equal(1, shown);
        Assert.Contains("Exception Type: System.InvalidOperationException", details);
        Assert.Contains("Message: disk full", details);
        // A UI-thread exception lets the program continue: the button reads Continue and the
        // must-close label is hidden.
        Assert.Equal("&Continue", button);
        Assert.False(mustCloseVisible);
    }

    [Fact]
    public void FormatException_ListsPublishedInfoAdditionalInformationAndInnerExceptions()
    {
        BaseApplicationException ex = new BaseApplicationException("outer", new ArgumentException("inner"));
        ex.AdditionalInformation.Add("Licence Summary", "5 users");
        NameValueCollection info = new NameValueCollection { { "ExceptionManager.MachineName", "host1" } };

        string text = ExceptionDialog.FormatException(ex, info, null);

        // Values passed in are listed under "Additional Info"; the exception's own
        // AdditionalInformation goes under "Additional Information".
        Assert.Contains("Additional Info:" + Environment.NewLine + "ExceptionManager.MachineName: host1", text);
        Assert.Contains("Additional Information:" + Environment.NewLine + "Licence Summary: 5 users", text);
        // The inner exception is numbered as the second entry.
        Assert.Contains("2) Exception Information", text);
        Assert.Contains("Message: inner", text);
        Assert.Contains("No Exception object has been provided.", ExceptionDialog.FormatException(null, null, null));
    }

    [Fact]
    public void DetailsButton_ShowsAndHidesTheDetailsPanel()
    {
        using (ExceptionDialog dialog = new ExceptionDialog())
        {
            // With the last argument true, the dialog offers Close and says the application must
            // close.
            dialog.Populate(new Exception("x"), "TestApp", "", "", "", "", true);
            dialog.Show();
            int collapsed = dialog.Height;
            Button details = (Button)Find(dialog, "buttonDetails");

            details.PerformClick();
            // Showing the details panel adds 200 pixels to the height.
            Assert.Equal(collapsed + 200, dialog.Height);
            Assert.Equal("<< &Details", details.Text);
            details.PerformClick();
            Assert.Equal(collapsed, dialog.Height);
            Assert.Equal("&Close", Find(dialog, "buttonClose").Text);
            Assert.Equal("TestApp must close.", Find(dialog, "labelMustClose").Text);
        }
    }

    class BrokenException : Exception
    {
        /// <summary>
        /// Reading this throws, so the report cannot be built. Populate then shows the failure's
        /// message instead.
        /// </summary>
        public string Broken { get { throw new NotSupportedException("broken getter"); } }
    }

    [Fact]
    public void Populate_ShowsTheFormattingFailureWhenTheReportCannotBeBuilt()
    {
        using (ExceptionDialog dialog = new ExceptionDialog())
        {
            dialog.Populate(new BrokenException(), "TestApp", "", "", "", "", false);
            Assert.Contains("broken getter", Find(dialog, "mDetails").Text);
        }
    }
}
