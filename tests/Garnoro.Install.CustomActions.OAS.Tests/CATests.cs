using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Garnoro.Install.CustomActions.OAS;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

public class CATests
{
    static string NewSite()
    {
        // Each site gets a random temp folder, so tests never share a Web.config.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // This is the smallest Web.config with the three sections the actions fill.
        File.WriteAllText(Path.Combine(dir, "Web.config"), "<configuration><appSettings /><connectionStrings /><system.serviceModel><client /></system.serviceModel></configuration>");
        return dir;
    }

    // Windows Installer hands a deferred action only the property named after it, as CustomActionData.
    static Session Deferred(Session immediate, string action)
    {
        Session session = new Session();
        // The immediate action stores its data under the deferred action's name.
        session["CustomActionData"] = immediate[action];
        return session;
    }

    static string Setting(string dir, string xpath)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(dir, "Web.config"));
        return doc.SelectSingleNode(xpath).Value;
    }

    Session Install(string dir)
    {
        Session install = new Session();
        install["INSTALLDIR"] = dir;
        install["GQ_APPSERVER"] = "localhost";
        install["GQ_SERVERPORT"] = "8080";
        install["IS_SQLSERVER_SERVER"] = "localhost";
        install["IS_SQLSERVER_DATABASE"] = "Bacchus";
        install["IS_SQLSERVER_USERNAME"] = "sa";
        // The semicolon checks that the value is quoted in the connection string rather than split
        // there.
        install["IS_SQLSERVER_PASSWORD"] = "pa;ss";
        // The immediate step must run first; it packs the properties the deferred step reads.
        CA.AfterInstallFilesOnInstall_ImmediateExecution(install);
        Assert.Equal(ActionResult.Success, CA.AfterInstallFilesOnInstall_DeferredExecution(Deferred(install, "AfterInstallFilesOnInstall_DeferredExecution")));
        return install;
    }

    Session Upgrade(string oldDir, string newDir)
    {
        Session upgrade = new Session();
        upgrade["PREVINSTALLDIR"] = oldDir;
        upgrade["INSTALLDIR"] = newDir;
        // This reads the old Web.config from PREVINSTALLDIR and throws if that folder is gone, so
        // it has to run before the old product is removed.
        CA.BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(upgrade);
        CA.AfterInstallFilesOnMajorUpgrade_ImmediateExecution(upgrade);
        Assert.Equal(ActionResult.Success, CA.AfterInstallFilesOnMajorUpgrade_DeferredExecution(Deferred(upgrade, "AfterInstallFilesOnMajorUpgrade_DeferredExecution")));
        return upgrade;
    }

    [Fact]
    public void InstallThenMajorUpgrade_WritesWebConfig_ReadsItBack_AndRemovesOldFolder()
    {
        string oldDir = NewSite(), newDir = NewSite();
        Install(oldDir);
        // The value is server:port, so localhost and 8080 give localhost:8080.
        Assert.Equal("localhost:8080", Setting(oldDir, "//add[@key='ServiceEndpoint']/@value"));
        Assert.Equal("localhost:8080", Setting(oldDir, "//add[@key='MessageServiceEndPoint']/@value"));
        // This address uses the server name without the port.
        Assert.Equal("http://localhost/LorbeLiaDataPortal/LorbeLiaOfficePluginService.svc", Setting(oldDir, "//client/endpoint[@name='LorbeLiaOfficePluginService']/@address"));

        Session upgrade = Upgrade(oldDir, newDir);
        // All six values are recovered from the old Web.config, the semicolon included.
        Assert.Equal(new[] { "localhost", "8080", "localhost", "Bacchus", "sa", "pa;ss" }, new[] { upgrade["GQ_APPSERVER"], upgrade["GQ_SERVERPORT"], upgrade["IS_SQLSERVER_SERVER"], upgrade["IS_SQLSERVER_DATABASE"], upgrade["IS_SQLSERVER_USERNAME"], upgrade["IS_SQLSERVER_PASSWORD"] });
        Assert.Contains("Password=\"pa;ss\"", Setting(newDir, "//connectionStrings/add[@name='OfflineAuditTempDB']/@connectionString"));
        // The old folder is removed only when it differs from the new one.
        Assert.False(Directory.Exists(oldDir));
    }

    [Fact]
    public void MajorUpgradeIntoTheSameFolder_KeepsIt_AndMissingOldWebConfigFails()
    {
        string dir = NewSite();
        Install(dir);
        Upgrade(dir, dir);
        Assert.Equal("localhost:8080", Setting(dir, "//add[@key='ServiceEndpoint']/@value"));

        Session upgrade = new Session();
        upgrade["PREVINSTALLDIR"] = Path.Combine(dir, "gone");
        Assert.Throws<DirectoryNotFoundException>(() => CA.BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(upgrade));
    }

    [Fact]
    public void MajorUpgradeIntoTheSameFolderWithATrailingSeparator_KeepsIt()
    {
        string dir = NewSite();
        Install(dir);
        // A trailing separator still names the same folder, so the folder and its Web.config
        // survive.
        Upgrade(dir, dir + Path.DirectorySeparatorChar);
        Assert.Equal("localhost:8080", Setting(dir, "//add[@key='ServiceEndpoint']/@value"));
    }

    [Fact]
    public void SemicolonInAValueBeforeThePassword_ReachesWebConfig_OnInstallAndMajorUpgrade()
    {
        string oldDir = NewSite(), newDir = NewSite();
        Session install = Install(oldDir);
        // Change the user name and rerun both steps into the same folder.
        install["IS_SQLSERVER_USERNAME"] = "s;a";
        CA.AfterInstallFilesOnInstall_ImmediateExecution(install);
        CA.AfterInstallFilesOnInstall_DeferredExecution(Deferred(install, "AfterInstallFilesOnInstall_DeferredExecution"));
        // Both values are quoted, so neither semicolon breaks the string.
        Assert.Contains("User ID=\"s;a\";Password=\"pa;ss\"", Setting(oldDir, "//connectionStrings/add[@name='OfflineAuditTempDB']/@connectionString"));

        Session upgrade = Upgrade(oldDir, newDir);
        Assert.Equal(new[] { "s;a", "pa;ss" }, new[] { upgrade["IS_SQLSERVER_USERNAME"], upgrade["IS_SQLSERVER_PASSWORD"] });
        Assert.Contains("User ID=\"s;a\";Password=\"pa;ss\"", Setting(newDir, "//connectionStrings/add[@name='OfflineAuditTempDB']/@connectionString"));
    }

    [Fact]
    public void ValidateServer_BlankNameShowsAnError_NameSetsServerOk()
    {
        Session session = new Session();
        List<string> boxes = new List<string>();
        // The WinForms timer ticks on this thread while the modal box runs its message loop. Each
        // tick records and closes every open form, or ValidateServer would block.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().ToArray()) { boxes.Add(box.Text); box.Close(); }
        };
        timer.Start();
        CA.ValidateServer(session);
        timer.Stop();
        Assert.Equal(new[] { "Error" }, boxes);
        // A blank server name clears GQ_SERVEROK.
        Assert.Equal("", session["GQ_SERVEROK"]);

        session["GQ_APPSERVER"] = "localhost";
        // With a name set, no box is shown and the flag becomes "Yes".
        Assert.Equal(ActionResult.Success, CA.ValidateServer(session));
        Assert.Equal("Yes", session["GQ_SERVEROK"]);
    }
}
