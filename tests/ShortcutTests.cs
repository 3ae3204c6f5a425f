/*
 * Round-trips a shortcut through CreateShortcut and DeleteShortcut in a new temporary folder.
 */
using System;
using System.IO;
using WAP;
using Xunit;

public class ShortcutTests
{
    [Fact]
    public void CreateShortcutWritesTheLinkAndDeleteShortcutRemovesIt()
    {
        // A fresh GUID folder keeps runs apart; it does not exist yet, so creating the shortcut
        // must create it.
        String folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Desktop");
        String link = Path.Combine(folder, "WAP.lnk");

        CustomInstaller.CreateShortcut(folder, "WAP", "/opt/wap/WAP.exe", "Launch WAP", null);
        Assert.Contains("TargetPath=/opt/wap/WAP.exe", File.ReadAllLines(link));
        Assert.Contains("Description=Launch WAP", File.ReadAllLines(link));

        CustomInstaller.DeleteShortcut(folder, "WAP");
        Assert.False(File.Exists(link));
    }
}
