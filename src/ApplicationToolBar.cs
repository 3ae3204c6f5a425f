/*
 * Adds and removes a per-user toolbar button in Internet Explorer by writing or deleting one
 * extension key; running Register again overwrites the same values.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace WAP.BrowserPluginNameSpace.Browsers.InternetExplorer.ToolBar
{
    //The program's button on Internet Explorer's toolbar
    static class ApplicationToolBar
    {
        private const String ButtonKey = @"Software\Microsoft\Internet Explorer\Extensions\{6A3E1F52-8C4B-4D2E-9F71-2B5D0C8A4E13}";
        //Internet Explorer's handler for buttons that run the program named in Exec
        private const String ExecButtonClsid = "{1FBA04EE-3024-11D2-8F1F-0000F87ABD16}";

        public static void Register()
        {
            Assembly exe = Assembly.GetExecutingAssembly();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ButtonKey))
            {
                key.SetValue("CLSID", ExecButtonClsid);
                key.SetValue("ButtonText", exe.GetName().Name);
                // Exec, Icon and HotIcon all name the running executable, so the button launches
                // it and shows its icon.
                key.SetValue("Exec", exe.Location);
                key.SetValue("Icon", exe.Location);
                key.SetValue("HotIcon", exe.Location);
                key.SetValue("Default Visible", "Yes");
            }
        }

        public static void UnRegister()
        {
            // Passing false lets uninstall succeed even when the key was never created.
            Registry.CurrentUser.DeleteSubKeyTree(ButtonKey, false);
        }
    }
}
