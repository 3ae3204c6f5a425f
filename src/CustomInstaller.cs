/*
 * Installer component, picked up by the installation framework through RunInstaller(true), that
 * sets up and later removes the application's integration with the system. After install it grants
 * read-and-execute on the folder holding the running assembly, creates optional desktop and Quick
 * Launch shortcuts to that assembly, and calls the Register methods of the menu, toolbar and
 * startup helpers. After uninstall it reverses the shortcuts and helper registrations, then
 * deletes the company and product folder under the common application data path. Shortcut name,
 * target and description come from lazily cached properties built from the executing assembly and
 * its attributes. Each step has its own try/catch, so one failure does not stop the steps after
 * it.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Collections;
using System.Collections.Generic;
using IWshRuntimeLibrary;
using WAP.BrowserPluginNameSpace.Browsers.InternetExplorer.Menu;
using WAP.BrowserPluginNameSpace.Browsers.InternetExplorer.ToolBar;
using WAP.BrowserPluginNameSpace.Browsers.OS;
using System.Security.Permissions;


namespace WAP
{
    [RunInstaller(true)]
    public class CustomInstaller : Installer
    {
        /// <summary>
        /// Created in InitializeComponent and disposed only when Dispose is called with disposing
        /// true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Caches for ShortcutTarget, ShortcutName and ShortcutDescription; each stays null until
        /// its property is first read.
        /// </summary>
        private string _location;
        private string _name;
        private string _description;

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion dispose

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion InitializeComponent

        #region properties

        private String QuickLaunchFolder
        {
            get
            {
                // Builds the Quick Launch path under the roaming application data folder of the
                // user running the installer.
                return String.Format("{0}\\Microsoft\\Internet Explorer\\Quick Launch", 
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) );
            }
        }


        /// <summary>
        /// Folder of ShortcutTarget, the folder whose access rules
        /// SetInstallationDirectoryPermission changes.
        /// </summary>
        private String InstallationDirectory
        {
            get
            {
                FileInfo appfileinfo = new FileInfo(ShortcutTarget);
                return appfileinfo.DirectoryName;
            }
        }

        private string ShortcutTarget
        {
            get
            {
                // The assembly location is read once; later calls return the cached string.
                if (_location == null)
                    _location = Assembly.GetExecutingAssembly().Location;
                return _location;
            }
        }

        /// <summary>
        /// Uses the assembly title when there is one; if the attribute is absent, indexing attrs[0]
        /// throws and is caught. A missing or whitespace-only title such as "  " trims to empty, so
        /// the assembly's simple name is used instead.
        /// </summary>
        private string ShortcutName
        {
            get
            {
                if (_name == null)
                {
                    Assembly currAssembly = Assembly.GetExecutingAssembly();
                    try
                    {
                        object[] attrs = currAssembly.GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                        AssemblyTitleAttribute titleAttr = (AssemblyTitleAttribute)attrs[0];
                        _name = titleAttr.Title;
                    }
                    catch
                    {
                    }
                    if (_name == null || _name.Trim() == String.Empty)
                        _name = currAssembly.GetName().Name;
                }
                return _name;
            }
        }

        /// <summary>
        /// Built the same way as ShortcutName, but from the description attribute; when that is
        /// blank it falls back to "Launch " plus the name, so a name "X" gives "Launch X".
        /// </summary>
        private string ShortcutDescription
        {
            get
            {
                if (_description == null)
                {
                    Assembly currAssembly = Assembly.GetExecutingAssembly();
                    try
                    {
                        object[] attrs = currAssembly.GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
                        AssemblyDescriptionAttribute descrAttr = (AssemblyDescriptionAttribute)attrs[0];
                        _description = descrAttr.Description;
                    }
                    catch
                    {
                    }
                    if (_description == null || _description.Trim() == String.Empty)
                        _description = "Launch " + ShortcutName;
                }
                return _description;
            }
        }

        #endregion properties

        #region ctor
        public CustomInstaller()
        {
            InitializeComponent();
        }
        #endregion ctor

        #region overridable methods

        protected override void OnAfterInstall(IDictionary savedState)
        {
            // The base handler runs first so registration happens only after the framework's own
            // after-install work.
            base.OnAfterInstall(savedState);
            Register();
        }

        /// <summary>
        /// Reverses Register, then removes CommonApplicationData\Company\Product with everything in
        /// it.
        /// </summary>
        protected override void OnAfterUninstall(IDictionary savedState)
        {
            base.OnAfterUninstall(savedState);
            UnRegister();

            try
            {
                Assembly exe = Assembly.GetExecutingAssembly();
                // If either attribute is missing, the [0] index throws and the catch skips the
                // deletion entirely.
                AssemblyCompanyAttribute companyAttrib = (AssemblyCompanyAttribute)exe.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0];
                AssemblyProductAttribute productAttrib = (AssemblyProductAttribute)exe.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0];
                // With Company "X" and Product "Y" the folder is the common application data path
                // followed by X\Y.
                DirectoryInfo di = new DirectoryInfo(System.IO.Path.Combine(
                                                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                    System.IO.Path.Combine(
                                                                        companyAttrib.Company, productAttrib.Product )
                                                                        ));
                di.Delete(true);
            }
            catch { } 
        }

        

        #endregion overridable methods

        #region Register

        /// <summary>
        /// Runs permissions, shortcuts, menu item, toolbar and startup in that order; each call is
        /// wrapped separately, so a failure in one still lets the rest run.
        /// </summary>
        internal void Register()
        {
            //Windows Vista and Windows 7 :: Change the security access of the installation directory so that its files can be read and run
            try { SetInstallationDirectoryPermission(); }
            catch { }
            

            //create shortcuts
            try { CreateShortcuts(); }
            catch { }

            try { MenuDownloadItemManager.Register(); }
            catch { }
            
            try { ApplicationToolBar.Register(); }
            catch { }
            

            try {StartUp.Register(); }
            catch { }
        }

        /// <summary>
        /// Undoes the shortcuts and the three helper registrations in the same order Register
        /// created them; the directory access rule is left as it is.
        /// </summary>
        internal void UnRegister()
        {
            try { DeleteShortcuts(); }
            catch { }
            
            try { MenuDownloadItemManager.UnRegister(); }
            catch { }
            
            try { ApplicationToolBar.UnRegister(); }
            catch { }
            
            try { StartUp.UnRegister(); }
            catch { }
            
        }

        #region permission

        private void SetInstallationDirectoryPermission()
        {
            DirectoryInfo appInfo = new DirectoryInfo(InstallationDirectory);
            // The ACL is read, changed and written back; the new rule takes effect only after
            // SetAccessControl.
            DirectorySecurity dSecurity = appInfo.GetAccessControl();
            // Adds an allow rule for the "Everyone" account with ReadAndExecute rights to the
            // installation directory.
            dSecurity.AddAccessRule(new FileSystemAccessRule("Everyone",
                                                        FileSystemRights.ReadAndExecute,
                                                        AccessControlType.Allow));
            appInfo.SetAccessControl(dSecurity);

        }
        #endregion permission

        #region shortcuts

        private void CreateShortcuts()
        {
            // Each shortcut is made only when its installer context parameter is present and
            // non-empty, for example DESKTOP_SHORTCUT=1.
            if( Context.Parameters.ContainsKey("DESKTOP_SHORTCUT") &&
                !String.IsNullOrEmpty(Context.Parameters["DESKTOP_SHORTCUT"]) )
            {
                String desktopPath = null;
                try
                {
                    // Asks Windows Script Host for the all-users desktop; if that throws or yields
                    // an empty path, the current user's desktop is used.
                    Object allUsersDesktopFolderName = "AllUsersDesktop";
                    WshShell wshShell = new WshShellClass();
                    desktopPath = wshShell.SpecialFolders.Item(ref allUsersDesktopFolderName).ToString();
                }
                catch { }
                if (String.IsNullOrEmpty(desktopPath))
                    desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);


                CreateShortcut(desktopPath, //shortcut created in desktop folder
                                ShortcutName,
                                ShortcutTarget,
                                ShortcutDescription,
                                null);
            }
            // Quick Launch shortcut, controlled by its own parameter and independent of the
            // desktop choice.
            if (Context.Parameters.ContainsKey("QUICKLAUNCH_SHORTCUT") &&
                !String.IsNullOrEmpty(Context.Parameters["QUICKLAUNCH_SHORTCUT"]))
            {
                CreateShortcut( QuickLaunchFolder, //shortcut created in quick folder
                                ShortcutName,
                                ShortcutTarget,
                                ShortcutDescription,
                                null);
            }
        }

        /// <summary>
        /// Removes the shortcut from the all-users desktop, the current user's desktop and Quick
        /// Launch, so it is found wherever CreateShortcuts put it.
        /// </summary>
        private void DeleteShortcuts()
        {
            try 
            {
                Object allUsersDesktopFolderName = "AllUsersDesktop";
                WshShell wshShell = new WshShellClass();
                String commonDesktopPath = wshShell.SpecialFolders.Item(ref allUsersDesktopFolderName).ToString();
                DeleteShortcut(commonDesktopPath, ShortcutName);
            }
            catch
            {
            }
            // Runs even when the all-users lookup fails, since that failure is caught above.
            DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), ShortcutName);
            DeleteShortcut(QuickLaunchFolder, ShortcutName);
        }

        public static void CreateShortcut(String folder, String name, String target, String description, String iconfilepath)
        {
            // For folder "C:\D" and name "App" the shortcut file is C:\D\App.lnk.
            String shortcutFPath = System.IO.Path.Combine(folder, name + ".lnk");
            try{
                WshShell wshShell = new WshShellClass();
                // CreateShortcut only returns a shortcut object; nothing is written to disk until
                // Save.
                IWshShortcut shortcut = (IWshShortcut)wshShell.CreateShortcut(shortcutFPath);

                shortcut.TargetPath = target;
                shortcut.Description = description;
                // The icon is set only when a path is given; the callers here pass null, so the
                // shortcut keeps the default icon.
                if (!String.IsNullOrEmpty(iconfilepath))
                    shortcut.IconLocation = iconfilepath;
                


                shortcut.Save();
            }
            catch {} 
        }

        /// <summary>
        /// Does nothing when the .lnk file is missing, and swallows errors from building the path
        /// or deleting the file.
        /// </summary>
        public static void DeleteShortcut(String folder, String name)
        {
            try{
                String shortcutFPath = System.IO.Path.Combine(folder, name + ".lnk");
                FileInfo shortcutFile = new FileInfo(shortcutFPath);
                if (shortcutFile.Exists)
                {
                    try{ shortcutFile.Delete(); }
                    catch{}
                }
            }
            catch {} 
        }

        #endregion shortcuts
        
        #endregion Register
    }
}
