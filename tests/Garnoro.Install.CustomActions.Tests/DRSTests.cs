using System.IO;
using System.Linq;
using System.Xml;
using Garnoro.Install.CustomActions;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

public class DRSTests
{
    static string NewSite()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // Minimal Web.config with the appSettings and client sections the actions write into.
        File.WriteAllText(Path.Combine(dir, "Web.config"), "<configuration><appSettings /><system.serviceModel><client /></system.serviceModel></configuration>");
        return dir;
    }

    // Windows Installer hands a deferred action only the property named after it, as CustomActionData.
    static Session Deferred(Session immediate, string action)
    {
        Session session = new Session();
        // The immediate action stores the packed data in a property named after the deferred
        // action.
        session["CustomActionData"] = immediate[action];
        return session;
    }

    static string Setting(string dir, string xpath)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(dir, "Web.config"));
        return doc.SelectSingleNode(xpath).Value;
    }

    [Fact]
    public void RemoveFiles_DeletesMatchingFiles_InSubfoldersOnlyWithYes()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        foreach (string f in new[] { "a.tmp", "b.log", "sub/c.tmp" })
            File.WriteAllText(Path.Combine(dir, f), "x");
        Session session = new Session();
        session["GQ_REMOVEFILESPATH"] = dir;
        // With GQ_REMOVEFILESSEARCHSUBDIR unset only the top folder is searched, as the next
        // assert shows.
        session["GQ_REMOVEFILESPATTERN"] = "*.tmp";

        Assert.Equal(ActionResult.Success, DRS.RemoveFiles(session));
        Assert.Equal(new[] { Path.Combine(dir, "b.log"), Path.Combine(dir, "sub/c.tmp") }, Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f));

        // "Yes" extends the search into subfolders, so sub/c.tmp goes too.
        session["GQ_REMOVEFILESSEARCHSUBDIR"] = "Yes";
        Assert.Equal(ActionResult.Success, DRS.RemoveFiles(session));
        Assert.Equal(new[] { Path.Combine(dir, "b.log") }, Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public void InstallThenMajorUpgrade_WritesWebConfig_ReadsItBack_AndRemovesOldFolder()
    {
        string oldDir = NewSite(), newDir = NewSite();
        Session install = new Session();
        install["INSTALLDIR"] = oldDir;
        install["GQ_APPSERVER"] = "localhost";
        install["GQ_SERVERPORT"] = "8080";
        install["GQ_ANONYMOUSUSER"] = "guest";
        install["GQ_ANONYMOUSPASSWORD"] = "pw";
        install["GQ_DATABASEDISPLAYNAME"] = "Bacchus";
        // The immediate step packs the properties; the deferred step writes Web.config from
        // CustomActionData alone.
        DRS.AfterInstallFilesOnInstall_ImmediateExecution(install);
        Assert.Equal(ActionResult.Success, DRS.AfterInstallFilesOnInstall_DeferredExecution(Deferred(install, "AfterInstallFilesOnInstall_DeferredExecution")));
        // Server and port are joined with a colon: "localhost" and "8080" give "localhost:8080".
        Assert.Equal("localhost:8080", Setting(oldDir, "//add[@key='ServiceEndpoint']/@value"));
        Assert.Equal("guest", Setting(oldDir, "//add[@key='AnonymousUser']/@value"));
        Assert.Equal("Bacchus", Setting(oldDir, "//add[@key='Database']/@value"));
        // The client endpoint address is built from the server name as well.
        Assert.Equal("http://localhost/LorbeLia/LorbeLiaOfficePluginService.svc", Setting(oldDir, "//client/endpoint[@name='LorbeLiaOfficePluginService']/@address"));

        Session upgrade = new Session();
        upgrade["PREVINSTALLDIR"] = oldDir;
        upgrade["INSTALLDIR"] = newDir;
        // Before the old product is removed, its Web.config is read back into all five properties.
        DRS.BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(upgrade);
        Assert.Equal(new[] { "localhost", "8080", "guest", "pw", "Bacchus" }, new[] { upgrade["GQ_APPSERVER"], upgrade["GQ_SERVERPORT"], upgrade["GQ_ANONYMOUSUSER"], upgrade["GQ_ANONYMOUSPASSWORD"], upgrade["GQ_DATABASEDISPLAYNAME"] });
        DRS.AfterInstallFilesOnMajorUpgrade_ImmediateExecution(upgrade);
        Assert.Equal(ActionResult.Success, DRS.AfterInstallFilesOnMajorUpgrade_DeferredExecution(Deferred(upgrade, "AfterInstallFilesOnMajorUpgrade_DeferredExecution")));
        Assert.Equal("localhost:8080", Setting(newDir, "//add[@key='ServiceEndpoint']/@value"));
        Assert.Equal("pw", Setting(newDir, "//add[@key='AnonymousPassword']/@value"));
        // The old folder differs from INSTALLDIR, so the upgrade deletes it.
        Assert.False(Directory.Exists(oldDir));
    }

    [Fact]
    public void Install_PasswordWithSemicolon_KeepsEveryField()
    {
        string dir = NewSite();
        Session install = new Session();
        install["INSTALLDIR"] = dir;
        install["GQ_APPSERVER"] = "localhost";
        install["GQ_SERVERPORT"] = "8080";
        install["GQ_ANONYMOUSUSER"] = "guest";
        // The semicolon must not split the packed data. Both the password and the Database field
        // after it must come through unchanged.
        install["GQ_ANONYMOUSPASSWORD"] = "p;w";
        install["GQ_DATABASEDISPLAYNAME"] = "Bacchus";
        DRS.AfterInstallFilesOnInstall_ImmediateExecution(install);
        Assert.Equal(ActionResult.Success, DRS.AfterInstallFilesOnInstall_DeferredExecution(Deferred(install, "AfterInstallFilesOnInstall_DeferredExecution")));
        Assert.Equal("p;w", Setting(dir, "//add[@key='AnonymousPassword']/@value"));
        Assert.Equal("Bacchus", Setting(dir, "//add[@key='Database']/@value"));
    }

    [Fact]
    public void MajorUpgrade_IntoTheSameFolderWithTrailingSeparator_KeepsIt()
    {
        string dir = NewSite();
        Session upgrade = new Session();
        // The paths differ only by the trailing separator and must count as the same folder.
        // Otherwise it would be removed as the old one and the read below would fail.
        upgrade["INSTALLDIR"] = dir + Path.DirectorySeparatorChar;
        upgrade["PREVINSTALLDIR"] = dir;
        upgrade["GQ_APPSERVER"] = "localhost";
        upgrade["GQ_SERVERPORT"] = "8080";
        DRS.AfterInstallFilesOnMajorUpgrade_ImmediateExecution(upgrade);
        Assert.Equal(ActionResult.Success, DRS.AfterInstallFilesOnMajorUpgrade_DeferredExecution(Deferred(upgrade, "AfterInstallFilesOnMajorUpgrade_DeferredExecution")));
        Assert.Equal("localhost:8080", Setting(dir, "//add[@key='ServiceEndpoint']/@value"));
    }
}
