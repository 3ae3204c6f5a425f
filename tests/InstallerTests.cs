/*
 * Runs CustomInstaller's after-install and after-uninstall steps directly, with setup parameters
 * set by hand, and checks the shortcuts, registry keys, download page and data folder they create
 * and remove. Both tests touch the real user profile and registry and clean up by uninstalling.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Microsoft.Win32;
using WAP;
using Xunit;

// Drives CustomInstaller as the setup's installer host does: Context.Parameters hold the setup's values.
public class InstallerTests
{
    const String RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
    const String MenuKey = @"Software\Microsoft\Internet Explorer\MenuExt\Download with WAP";
    const String ToolBarKey = @"Software\Microsoft\Internet Explorer\Extensions\{6A3E1F52-8C4B-4D2E-9F71-2B5D0C8A4E13}";

    static readonly String Exe = typeof(CustomInstaller).Assembly.Location;
    static readonly String Page = Path.Combine(Path.GetDirectoryName(Exe), "download.htm");
    /// <summary>
    /// The links are read back as text lines of the form Name=value.
    /// </summary>
    static readonly String DesktopLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "WAP.lnk");
    static readonly String QuickLaunchLink = Path.Combine(String.Format("{0}\\Microsoft\\Internet Explorer\\Quick Launch",
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)), "WAP.lnk");
    static readonly String DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WAP", "WAP");

    /// <summary>
    /// Subclassing reaches the protected install hooks and sets Context, which holds the
    /// DESKTOP_SHORTCUT and QUICKLAUNCH_SHORTCUT values the tests vary.
    /// </summary>
    class SetupHost : CustomInstaller
    {
        public SetupHost(String desktopShortcut, String quickLaunchShortcut)
        {
            Context = new InstallContext();
            Context.Parameters["DESKTOP_SHORTCUT"] = desktopShortcut;
            Context.Parameters["QUICKLAUNCH_SHORTCUT"] = quickLaunchShortcut;
        }

        /// <summary>
        /// A fresh empty state dictionary is passed each time; these tests check only files and
        /// registry, not saved state.
        /// </summary>
        public void RunInstall() { OnAfterInstall(new Hashtable()); }
        public void RunUninstall() { OnAfterUninstall(new Hashtable()); }
    }

    [Fact]
    public void InstallRegistersEverythingAndUninstallRemovesIt()
    {
        SetupHost host = new SetupHost("1", "1");
        host.RunInstall();

        Assert.Contains("TargetPath=" + Exe, File.ReadAllLines(DesktopLink));
        Assert.Contains("TargetPath=" + Exe, File.ReadAllLines(QuickLaunchLink));
        // The Run value is quoted, matching StartUp.Register.
        Assert.Equal("\"" + Exe + "\"", Registry.CurrentUser.OpenSubKey(RunKey).GetValue("WAP"));
        using (RegistryKey menu = Registry.CurrentUser.OpenSubKey(MenuKey))
        {
            Assert.Equal(Page, menu.GetValue(""));
            // 0x20 is the link-menu context written by MenuDownloadItemManager.
            Assert.Equal(0x20, menu.GetValue("Contexts"));
        }
        Assert.Contains(Exe, File.ReadAllText(Page));
        Assert.Equal(Exe, Registry.CurrentUser.OpenSubKey(ToolBarKey).GetValue("Exec"));

        // Created here so the test can confirm uninstall deletes the data folder.
        Directory.CreateDirectory(DataFolder);
        host.RunUninstall();

        Assert.False(File.Exists(DesktopLink));
        Assert.False(File.Exists(QuickLaunchLink));
        Assert.Null(Registry.CurrentUser.OpenSubKey(RunKey).GetValue("WAP"));
        Assert.Null(Registry.CurrentUser.OpenSubKey(MenuKey));
        Assert.False(File.Exists(Page));
        Assert.Null(Registry.CurrentUser.OpenSubKey(ToolBarKey));
        Assert.False(Directory.Exists(DataFolder));
    }

    [Fact]
    public void InstallWithAnEmptyDesktopShortcutMakesNoDesktopShortcut()
    {
        // Removes any link left by an earlier run, so the assertion below reflects this install
        // only.
        File.Delete(DesktopLink);
        // An empty string, unlike "1", must turn off the desktop shortcut only.
        SetupHost host = new SetupHost("", "1");
        host.RunInstall();

        Assert.False(File.Exists(DesktopLink));
        Assert.True(File.Exists(QuickLaunchLink));
        host.RunUninstall();
    }
}
