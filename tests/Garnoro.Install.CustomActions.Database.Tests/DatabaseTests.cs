using Microsoft.Deployment.WindowsInstaller;
using Xunit;
using Actions = Garnoro.Install.CustomActions.Database.Database;

public class DatabaseTests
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
    public void IsSqlSmoInstalled_SaysYes()
    {
        Session session = new Session();
        Assert.Equal(ActionResult.Success, Actions.IsSqlSmoInstalled(session));
        Assert.Equal("Yes", session["GQ_SQLDMOINSTALLED"]);
    }

    [Fact]
    public void ServerListing_ReportsTheEnumerationError_AndAddsNoRows()
    {
        Session session = new Session();
        // Enumerating servers fails here, so both actions fail and no combo box rows are added.
        session["GQ_INSTANCENAME"] = "SQLEXPRESS";
        Assert.Equal(ActionResult.Failure, Actions.PopulateSqlServerComboBox(session));
        Assert.Equal(ActionResult.Failure, Actions.CheckForExistingSqlServerInstance(session));
        Assert.Empty(session.Database.TemporaryRows);
        // Only the prefix is checked; the rest of the message carries the enumeration error.
        Assert.Equal("Error: ", session.Messages[0].Substring(0, 7));
        Assert.StartsWith("Error: CheckForExistingSqlServerInstance: Exception occurred", session.Messages[1]);
        // The flag stays empty when the check fails.
        Assert.Equal("", session["GQ_MSDEINSTALLED"]);
    }

    [Fact]
    public void SqlServerChecks_EndAtTheConnectionError_AndSetNothing()
    {
        Session session = SqlSettings();
        Assert.Equal(ActionResult.Failure, Actions.ValidateSqlServer(session));
        Assert.Equal(ActionResult.Failure, Actions.ValidateSqlServerToUpgrade(session));
        Assert.Equal(ActionResult.Failure, Actions.GetIsSQLServer2000Selected(session));
        Assert.Equal(ActionResult.Failure, Actions.ValidateBacchusDatabaseForAuditLog(session));
        // Messages come in call order. Only ValidateSqlServer logs an Info line before connecting.
        Assert.Equal(new[]
        {
            "Info: The user has selected a server on localhost to install the Q-Pulse database.",
            "Error: ValidateSqlServer: Error - Failed to connect to server localhost.",
            "Error: ValidateSqlServerToUpgrade: Error - Failed to connect to server localhost.",
            "Error: GetIsSQLServer2000Selected: Error - Failed to connect to server localhost.",
            "Error: ValidateBacchusDatabaseForAuditLog: Exception occurred, message: Failed to connect to server localhost.",
        }, session.Messages);
        // These are the five properties SqlSettings set; none of the failing actions adds one.
        Assert.Equal(5, session.Properties.Count);
    }

    [Fact]
    public void ValidateSqlServer_WithoutServer_FailsBeforeConnecting()
    {
        Session session = new Session();
        // With no server name the action fails on the selection check, so no connection error is
        // logged.
        Assert.Equal(ActionResult.Failure, Actions.ValidateSqlServer(session));
        Assert.Equal(new[] { "Error: ValidateSqlServer: The user has failed to correctly select a SQL Server instance." }, session.Messages);
    }

    [Fact]
    public void ValidateAuditSqlServer_FlagsAnEmptyServer_ElseFallsBackToTheMainServer()
    {
        Session session = new Session();
        // No server name counts as success and only raises the empty flag.
        Assert.Equal(ActionResult.Success, Actions.ValidateAuditSqlServer(session));
        Assert.Equal("Yes", session["gq_servernameempty"]);

        // The connection error is reported and shown as a warning; the action does not crash.
        session = SqlSettings();
        Assert.Equal(new[] { "Warning" }, MessageBoxes.Boxes(Actions.ValidateAuditSqlServer, session));
        Assert.Equal(new[] { "Error: ValidateAuditSqlServer: Exception occurred, message: Failed to connect to server localhost." }, session.Messages);
        // With a server named the flag is "No", even though connecting failed.
        Assert.Equal("No", session["gq_servernameempty"]);
    }
}
