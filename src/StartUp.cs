/*
 * Makes the program start at the user's logon through a value, named after the assembly, under the
 * current user's Run key, and removes that value again.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace WAP.BrowserPluginNameSpace.Browsers.OS
{
    //The program starts with Windows: a value under the user's Run key
    static class StartUp
    {
        private const String RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public static void Register()
        {
            Assembly exe = Assembly.GetExecutingAssembly();
            // The path is quoted so a location containing spaces is read as one command.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                key.SetValue(exe.GetName().Name, "\"" + exe.Location + "\"");
        }

        public static void UnRegister()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey, true))
            {
                if (key != null)
                    key.DeleteValue(Assembly.GetExecutingAssembly().GetName().Name, false);
            }
        }
    }
}
