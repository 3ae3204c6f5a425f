/*
 * Adds a download entry to Internet Explorer's link menu: Register writes an HTML page beside the
 * executable and a per-user key pointing at it, and UnRegister deletes both. The page hands the
 * clicked link's address to the executable as its argument.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace WAP.BrowserPluginNameSpace.Browsers.InternetExplorer.Menu
{
    //The "download" item in Internet Explorer's link menu: IE runs the page named by the item's key
    static class MenuDownloadItemManager
    {
        private const String MenuExtKey = @"Software\Microsoft\Internet Explorer\MenuExt\Download with ";
        private const int LinkContext = 0x20;
        /// <summary>
        /// {0} becomes the executable path; the path and the link are each quoted so spaces
        /// survive.
        /// </summary>
        private const String DownloadPage =
            "<script language=\"JavaScript\">\r\n" +
            "var link = external.menuArguments.event.srcElement.href;\r\n" +
            "new ActiveXObject(\"WScript.Shell\").Run('\"{0}\" \"' + link + '\"');\r\n" +
            "</script>\r\n";

        private static String ItemKey
        {
            get { return MenuExtKey + Assembly.GetExecutingAssembly().GetName().Name; }
        }

        private static String PagePath
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "download.htm"); }
        }

        public static void Register()
        {
            // Backslashes are doubled because the path lands inside a JavaScript string literal,
            // e.g. C:\App becomes C:\\App.
            File.WriteAllText(PagePath, String.Format(DownloadPage, Assembly.GetExecutingAssembly().Location.Replace("\\", "\\\\")));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ItemKey))
            {
                key.SetValue("", PagePath);
                // 0x20 limits the item to menus opened on links.
                key.SetValue("Contexts", LinkContext, RegistryValueKind.DWord);
            }
        }

        public static void UnRegister()
        {
            Registry.CurrentUser.DeleteSubKeyTree(ItemKey, false);
            File.Delete(PagePath);
        }
    }
}
