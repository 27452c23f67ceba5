using System;
using System.IO;
using System.Xml;
using Garnoro.Install.CustomActions.WebServices;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

public class WebServicesTests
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
    public void InstallThenMajorUpgrade_WritesWebConfig_ReadsItBack_AndRemovesOldFolder()
    {
        string oldDir = NewSite(), newDir = NewSite();
        Session install = new Session();
        install["INSTALLDIR"] = oldDir;
        install["GQ_APPSERVER"] = "localhost";
        install["GQ_SERVERPORT"] = "8080";
        install["GQ_QPULSEUSERNAME"] = "admin";
        install["GQ_QPULSEPASSWORD"] = "secret";
        // The immediate step packs the properties; the deferred step writes Web.config from
        // CustomActionData alone.
        WebServices.AfterInstallFilesOnInstall_ImmediateExecution(install);
        Assert.Equal(ActionResult.Success, WebServices.AfterInstallFilesOnInstall_DeferredExecution(Deferred(install, "AfterInstallFilesOnInstall_DeferredExecution")));
        // Install writes the joined endpoint under MessageServiceEndPoint, while the upgrade
        // writes ServiceEndpoint.
        Assert.Equal("localhost:8080", Setting(oldDir, "//add[@key='MessageServiceEndPoint']/@value"));
        Assert.Equal("admin", Setting(oldDir, "//add[@key='SystemUser']/@value"));
        // The XpoDataService address is built from the server name.
        Assert.Equal("http://localhost/LorbeLia/XpoDataService.svc", Setting(oldDir, "//client/endpoint[@name='XpoDataService']/@address"));

        Session upgrade = new Session();
        upgrade["PREVINSTALLDIR"] = oldDir;
        upgrade["INSTALLDIR"] = newDir;
        WebServices.BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(upgrade);
        // All four values are read back from the old Web.config, the password included, before the
        // old product goes.
        Assert.Equal(new[] { "localhost", "8080", "admin", "secret" }, new[] { upgrade["GQ_APPSERVER"], upgrade["GQ_SERVERPORT"], upgrade["GQ_QPULSEUSERNAME"], upgrade["GQ_QPULSEPASSWORD"] });
        WebServices.AfterInstallFilesOnMajorUpgrade_ImmediateExecution(upgrade);
        Assert.Equal(ActionResult.Success, WebServices.AfterInstallFilesOnMajorUpgrade_DeferredExecution(Deferred(upgrade, "AfterInstallFilesOnMajorUpgrade_DeferredExecution")));
        Assert.Equal("localhost:8080", Setting(newDir, "//add[@key='ServiceEndpoint']/@value"));
        Assert.Equal("http://localhost/LorbeLia/LorbeLiaOfficePluginService.svc", Setting(newDir, "//client/endpoint[@name='LorbeLiaOfficePluginService']/@address"));
        // The old folder differs from INSTALLDIR, so the upgrade deletes it.
        Assert.False(Directory.Exists(oldDir));
    }

    [Fact]
    public void PasswordWithSemicolon_ReachesWebConfig_OnInstallAndMajorUpgrade()
    {
        string oldDir = NewSite(), newDir = NewSite();
        Session install = new Session();
        install["INSTALLDIR"] = oldDir;
        install["GQ_APPSERVER"] = "localhost";
        install["GQ_SERVERPORT"] = "8080";
        install["GQ_QPULSEUSERNAME"] = "admin";
        // The semicolon must survive packing into CustomActionData on both paths.
        install["GQ_QPULSEPASSWORD"] = "se;cret";
        WebServices.AfterInstallFilesOnInstall_ImmediateExecution(install);
        // Result codes are not asserted here; only the stored password is checked.
        WebServices.AfterInstallFilesOnInstall_DeferredExecution(Deferred(install, "AfterInstallFilesOnInstall_DeferredExecution"));
        Assert.Equal("se;cret", Setting(oldDir, "//add[@key='SystemPW']/@value"));

        Session upgrade = new Session();
        upgrade["PREVINSTALLDIR"] = oldDir;
        upgrade["INSTALLDIR"] = newDir;
        WebServices.BeforeRemoveExistingProductsOnMajorUpgrade_ImmediateExecution(upgrade);
        WebServices.AfterInstallFilesOnMajorUpgrade_ImmediateExecution(upgrade);
        WebServices.AfterInstallFilesOnMajorUpgrade_DeferredExecution(Deferred(upgrade, "AfterInstallFilesOnMajorUpgrade_DeferredExecution"));
        // The password also survives the read-back from the old Web.config and the second packing.
        Assert.Equal("se;cret", Setting(newDir, "//add[@key='SystemPW']/@value"));
    }

    [Fact]
    public void MajorUpgradeIntoTheSameFolderWithATrailingSeparator_KeepsIt()
    {
        string dir = NewSite();
        Session upgrade = new Session();
        upgrade["PREVINSTALLDIR"] = dir;
        // The paths differ only by the trailing separator and must count as the same folder.
        // Otherwise it would be removed as the old one and the read below would fail.
        upgrade["INSTALLDIR"] = dir + Path.DirectorySeparatorChar;
        upgrade["GQ_APPSERVER"] = "localhost";
        upgrade["GQ_SERVERPORT"] = "8080";
        WebServices.AfterInstallFilesOnMajorUpgrade_ImmediateExecution(upgrade);
        Assert.Equal(ActionResult.Success, WebServices.AfterInstallFilesOnMajorUpgrade_DeferredExecution(Deferred(upgrade, "AfterInstallFilesOnMajorUpgrade_DeferredExecution")));
        Assert.Equal("localhost:8080", Setting(dir, "//add[@key='ServiceEndpoint']/@value"));
    }

    [Fact]
    public void ValidateServerAndUser_BlankFieldShowsABox_FilledFieldsShowNone()
    {
        Session session = new Session();
        session["GQ_QPULSEUSERNAME"] = "admin";
        // A blank server gives one Error box and leaves GQ_SERVEROK unset.
        Assert.Equal(new[] { "Error" }, MessageBoxes.Boxes(WebServices.ValidateServer, session));
        Assert.Equal("", session["GQ_SERVEROK"]);
        // A blank password with a user name given still shows one box.
        Assert.Single(MessageBoxes.Boxes(WebServices.ValidateLorbeLiaUser, session));

        session["GQ_APPSERVER"] = "localhost";
        session["GQ_QPULSEPASSWORD"] = "secret";
        // With both fields filled, neither action shows a box and the server is marked "Yes".
        Assert.Empty(MessageBoxes.Boxes(WebServices.ValidateServer, session));
        Assert.Equal("Yes", session["GQ_SERVEROK"]);
        Assert.Empty(MessageBoxes.Boxes(WebServices.ValidateLorbeLiaUser, session));
    }
}
