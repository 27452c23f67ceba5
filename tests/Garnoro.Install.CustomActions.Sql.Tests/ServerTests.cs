using System.Linq;
using Garnoro.Install.CustomActions;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Xunit;

public class ServerTests
{
    // SQL Server does not run here: settings point at localhost, and a job reaching it ends at the connection error.
    static Session SqlSettings()
    {
        Session session = new Session();
        session["IS_SQLSERVER_SERVER"] = "localhost";
        session["IS_SQLSERVER_USERNAME"] = "sa";
        session["IS_SQLSERVER_PASSWORD"] = "secret";
        session["IS_SQLSERVER_DATABASE"] = "Bacchus";
        session["IS_SQLSERVER_AUTHENTICATION"] = "1";
        return session;
    }

    [Fact]
    public void IsSqlSmoInstalled_FindsSmo_AndLeavesTheMissingMarkUnset()
    {
        Session session = new Session();
        Assert.Equal(ActionResult.Success, Server.IsSqlSmoInstalled(session));
        // Success with the missing mark left empty means SMO was found; an unset property reads as
        // "" in this Session.
        Assert.Equal("", session["GQ_SQLDMOINSTALLED"]);
    }

    [Fact]
    public void ServerListing_ReportsTheEnumerationError_AndAddsNoRows()
    {
        Session session = new Session();
        session["GQ_INSTANCENAME"] = "SQLEXPRESS";
        // Both actions fail when the enumeration throws, and the combo box gets no temporary rows.
        Assert.Equal(ActionResult.Failure, Server.PopulateSqlServerComboBox(session));
        Assert.Equal(ActionResult.Failure, Server.CheckForExistingSqlServerInstance(session));
        Assert.Empty(session.Database.TemporaryRows);
        // Only the "Error: " prefix of the first message is pinned; the rest of it is not
        // asserted.
        Assert.Equal("Error: ", session.Messages[0].Substring(0, 7));
        Assert.StartsWith("Error: CheckForExistingSqlServerInstance: Exception occurred", session.Messages[1]);
        Assert.Equal("", session["GQ_MSDEINSTALLED"]);
    }

    [Fact]
    public void SqlServerChecks_EndAtTheConnectionError_AndSetNothing()
    {
        Session session = SqlSettings();
        Assert.Equal(ActionResult.Failure, Server.ValidateSqlServer(session));
        Assert.Equal(ActionResult.Failure, Server.ValidateSqlServerToUpgrade(session));
        Assert.Equal(ActionResult.Failure, Server.GetIsSQLServer2000Selected(session));
        Assert.Equal(ActionResult.Failure, Traceability.ValidateBacchusDatabaseForAuditLog(session));
        Assert.Equal(new[]
        {
            "Info: The user has selected a server on localhost to install the Q-Pulse database.",
            "Error: ValidateSqlServer: Error - Failed to connect to server localhost.",
            "Error: ValidateSqlServerToUpgrade: Error - Failed to connect to server localhost.",
            "Error: GetIsSQLServer2000Selected: Error - Failed to connect to server localhost.",
            "Error: ValidateBacchusDatabaseForAuditLog: Exception occurred, message: Failed to connect to server localhost.",
        }, session.Messages);
        // Five properties are the five that SqlSettings sets, so none of the four checks added one
        // on failure.
        Assert.Equal(5, session.Properties.Count);
    }

    [Fact]
    public void ValidateSqlServer_WithoutServer_FailsBeforeConnecting()
    {
        Session session = new Session();
        Assert.Equal(ActionResult.Failure, Server.ValidateSqlServer(session));
        // The single message shows the missing server ends the action before any "Failed to
        // connect" attempt.
        Assert.Equal(new[] { "Error: ValidateSqlServer: The user has failed to correctly select a SQL Server instance." }, session.Messages);
    }

    [Fact]
    public void ValidateAuditSqlServer_FlagsAnEmptyServer_ElseFallsBackToTheMainServer()
    {
        Session session = new Session();
        Assert.Equal(ActionResult.Success, Traceability.ValidateAuditSqlServer(session));
        // An empty server still returns Success; it only sets the flag to "Yes".
        Assert.Equal("Yes", session["gq_servernameempty"]);

        // The connection error is reported and shown as a warning; the action does not crash.
        session = SqlSettings();
        // The connection error becomes one Warning box rather than a Failure result.
        Assert.Equal(new[] { "Warning" }, MessageBoxes.Boxes(Traceability.ValidateAuditSqlServer, session));
        Assert.Equal(new[] { "Error: ValidateAuditSqlServer: Exception occurred, message: Failed to connect to server localhost." }, session.Messages);
        // Once a server is given the flag reads "No", even though the connection then failed.
        Assert.Equal("No", session["gq_servernameempty"]);
    }

    [Fact]
    public void DetectIISVersion_ReadsTheInstalledMajorVersion()
    {
        // This writes a real HKLM key, which needs administrator rights. The finally block removes
        // it so a failed assert leaves no IIS version behind.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\InetStp"))
            key.SetValue("MajorVersion", 7);
        Session session = new Session();
        try
        {
            Assert.Equal(ActionResult.Success, Server.DetectIISVersion(session));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\InetStp");
        }
        // The DWORD 7 reads back into the property as the string "7".
        Assert.Equal("7", session["GQ_IISVersion"]);
    }

    [Fact]
    public void DetectIISVersion_SucceedsWhereIISIsNotInstalled()
    {
        // No InetStp registry key without IIS: the version stays unset.
        Session session = new Session();
        Assert.Equal(ActionResult.Success, Server.DetectIISVersion(session));
        Assert.Equal("", session["GQ_IISVersion"]);
    }
}
