// Stand-in for the Windows installer host (InstallUtil, as the setup runs it for its custom actions), which Mono lacks:
// Mono's installutil never sets Installer.Context and refuses /KEY=VALUE, and Mono's Installer raises no events.
// Usage: InstallUtil.exe [/u] [/KEY=VALUE ...] <assembly>
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

static class InstallUtil
{
    static void Main(String[] args)
    {
        bool uninstall = false;
        InstallContext context = new InstallContext();
        for (int i = 0; i < args.Length - 1; i++)
        {
            String option = args[i].Substring(1);
            int equals = option.IndexOf('=');
            if (option.Equals("u", StringComparison.OrdinalIgnoreCase))
                uninstall = true;
            else if (equals < 0)
                context.Parameters[option] = "true";
            else
                context.Parameters[option.Substring(0, equals)] = option.Substring(equals + 1);
        }

        foreach (Type type in Assembly.LoadFrom(Path.GetFullPath(args[args.Length - 1])).GetExportedTypes())
        {
            RunInstallerAttribute runInstaller = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
            if (runInstaller == null || !runInstaller.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                continue;
            Installer installer = (Installer)Activator.CreateInstance(type);
            installer.Context = context;
            IDictionary savedState = new Hashtable();
            // Only the Before and After hooks run. InstallUtil instead calls Install and Commit,
            // which also run child installers.
            Raise(installer, uninstall ? "OnBeforeUninstall" : "OnBeforeInstall", savedState);
            Raise(installer, uninstall ? "OnAfterUninstall" : "OnAfterInstall", savedState);
        }
    }

    static void Raise(Installer installer, String method, IDictionary savedState)
    {
        typeof(Installer).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { savedState });
    }
}
