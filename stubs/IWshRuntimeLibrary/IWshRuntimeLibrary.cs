// Stand-in for the Windows Script Host's COM interop (IWshRuntimeLibrary, wshom.ocx), which Linux lacks.
// Only the members WAP's CustomInstaller calls. A shortcut is saved as a plain text file holding its
// target, description and icon location, one "Name=value" line each.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell3
    {
        IWshCollection SpecialFolders { get; }
        object CreateShortcut(String PathLink);
    }

    public interface WshShell : IWshShell3
    {
    }

    public interface IWshCollection
    {
        object Item(ref object Index);
    }

    public interface IWshShortcut
    {
        String TargetPath { get; set; }
        String Description { get; set; }
        String IconLocation { get; set; }
        void Save();
    }

    public class WshShellClass : WshShell, IWshCollection
    {
        public IWshCollection SpecialFolders
        {
            get { return this; }
        }

        // Of the shell's named special folders, CustomInstaller asks only for "AllUsersDesktop".
        public object Item(ref object Index)
        {
            if ("AllUsersDesktop".Equals(Index))
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            return String.Empty;
        }

        /// <summary>
        /// Any path is accepted here, whereas the Windows Script Host's CreateShortcut rejects a
        /// path not ending in .lnk or .url.
        /// </summary>
        public object CreateShortcut(String PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        private readonly String _path;

        public WshShortcut(String path)
        {
            _path = path;
        }

        public String TargetPath { get; set; }
        public String Description { get; set; }
        public String IconLocation { get; set; }

        // The Windows shell's folders always exist; these may not.
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllLines(_path, new String[] {
                "TargetPath=" + TargetPath, "Description=" + Description, "IconLocation=" + IconLocation });
        }
    }
}
