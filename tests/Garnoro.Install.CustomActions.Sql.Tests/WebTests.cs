using System.IO;
using System.Linq;
using Garnoro.Install.CustomActions;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Xunit;

public class WebTests
{
    static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void BackUpWebConfigs_CopiesTheInstalledWebConfigToTemp()
    {
        string site = NewDir(), backup = Path.Combine(Path.GetTempPath(), "Web.config");
        File.WriteAllText(Path.Combine(site, "Web.config"), "<configuration><!-- installed --></configuration>");
        File.Delete(backup);
        Session session = new Session();
        session["ARPINSTALLLOCATION"] = site + Path.DirectorySeparatorChar;

        Assert.Equal(ActionResult.Success, Web.BackUpWebConfigs(session));
        Assert.Equal("<configuration><!-- installed --></configuration>", File.ReadAllText(backup));
        File.Delete(backup);
    }

    [Fact]
    public void BackUpWebConfigs_ReplacesTheBackupOfAnEarlierRun()
    {
        string site = NewDir(), backup = Path.Combine(Path.GetTempPath(), "Web.config");
        File.WriteAllText(Path.Combine(site, "Web.config"), "<configuration><!-- new --></configuration>");
        File.WriteAllText(backup, "<configuration><!-- old --></configuration>");
        Session session = new Session();
        session["ARPINSTALLLOCATION"] = site + Path.DirectorySeparatorChar;

        Assert.Equal(ActionResult.Success, Web.BackUpWebConfigs(session));
        Assert.Equal("<configuration><!-- new --></configuration>", File.ReadAllText(backup));
        File.Delete(backup);
    }

    [Fact]
    public void RemoveFiles_DeletesMatchingFilesOfTheTopFolder()
    {
        string dir = NewDir();
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        foreach (string f in new[] { "a.tmp", "b.log", "sub/c.tmp" })
            File.WriteAllText(Path.Combine(dir, f), "x");
        Session session = new Session();
        session["GQ_REMOVEFILESPATH"] = dir;
        session["GQ_REMOVEFILESPATTERN"] = "*.tmp";
        session["GQ_REMOVEFILESSEARCHSUBDIR"] = "No";

        Assert.Equal(ActionResult.Success, Common.RemoveFiles(session));
        Assert.Equal(new[] { Path.Combine(dir, "b.log"), Path.Combine(dir, "sub/c.tmp") }, Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f));
    }

    [Fact]
    public void LoadStoredWebServerSettings_SetsTheStoredServerAndPort()
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Velnozo Ltd\Q-Pulse 5 Web\5"))
        {
            key.SetValue("GQ_APPSERVER", "localhost");
            key.SetValue("GQ_SERVERPORT", "8080");
        }
        Session session = new Session();
        try
        {
            Assert.Equal(ActionResult.Success, Web.LoadStoredWebServerSettings(session));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Velnozo Ltd");
        }
        Assert.Equal("localhost", session["GQ_APPSERVER"]);
        Assert.Equal("8080", session["GQ_SERVERPORT"]);
    }

    [Fact]
    public void GrantAspEventLog_AddsEachAccessEntryOnce()
    {
        const string log = @"SYSTEM\CurrentControlSet\Services\Eventlog\Application";
        object before = Registry.LocalMachine.CreateSubKey(log).GetValue("CustomSD");
        Registry.LocalMachine.CreateSubKey(log).SetValue("CustomSD", "O:BA");
        try
        {
            Web.GrantAspEventLog(new Session());
            Assert.Equal(ActionResult.Success, Web.GrantAspEventLog(new Session()));
            Assert.Equal("O:BA(A;;0x3;;;NS)(A;;0x3;;;AU)", Registry.LocalMachine.OpenSubKey(log).GetValue("CustomSD"));
        }
        finally
        {
            if (before == null) Registry.LocalMachine.CreateSubKey(log).DeleteValue("CustomSD");
            else Registry.LocalMachine.CreateSubKey(log).SetValue("CustomSD", before);
        }
    }

    [Fact]
    public void ValidateServer_AcceptsAGivenServer()
    {
        Session session = new Session();
        session["GQ_APPSERVER"] = "localhost";
        Assert.Equal(ActionResult.Success, Web.ValidateServer(session));
        Assert.Equal("Yes", session["GQ_SERVEROK"]);
    }
}
