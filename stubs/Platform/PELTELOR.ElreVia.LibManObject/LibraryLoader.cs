// Stand-in for the host platform: the library loader over the library manager objects of the object manager: it
// adds a library (by its display name "Title, version (Company)") to the library manager of an application (or,
// for no application, of the project's pool) and takes it out again, tells the display names of the libraries an
// application's library managers reference, and the open project a library file belongs to.
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.LibManObject
{
    [TypeGuid("{080e0772-fa4b-4e97-b30c-7c949dab41ae}")]
    public class LibraryLoader : ILibraryLoader8
    {
        public void LoadLibrary(string stDisplayName, int nProjectHandle, Guid applicationGuid, bool bSystemLibrary)
        {
            LibManObject libMan = LibraryManagerOf(nProjectHandle, applicationGuid);
            if (libMan == null)
                throw new InvalidOperationException("No library manager to load " + stDisplayName + " into");
            int iComma = stDisplayName.IndexOf(',');
            int iOpen = stDisplayName.LastIndexOf('(');
            int iClose = stDisplayName.LastIndexOf(')');
            if (iComma < 0 || iOpen < iComma || iClose < iOpen)
                throw new ArgumentException("Not a library's display name: " + stDisplayName, nameof(stDisplayName));
            string stTitle = stDisplayName.Substring(0, iComma).Trim();
            Version version = Version.Parse(stDisplayName.Substring(iComma + 1, iOpen - iComma - 1).Trim());
            string stCompany = stDisplayName.Substring(iOpen + 1, iClose - iOpen - 1).Trim();
            long lId = libMan.GetAllLibraries(false).Select(item => item.Id).DefaultIfEmpty(0).Max() + 1;
            libMan.Add(new ManagedLibManItem(lId, stTitle, new ManagedLibrary(stTitle, version, stCompany)));
        }

        public void UnloadSystemLibrary(string stDisplayName, int nProjectHandle, Guid applicationGuid)
        {
            LibManObject libMan = LibraryManagerOf(nProjectHandle, applicationGuid);
            if (libMan == null)
                return;
            foreach (ILibManItem item in libMan.GetAllLibraries(false).Where(item => string.Equals(item.Name, stDisplayName, StringComparison.OrdinalIgnoreCase)))
                libMan.Remove(item);
        }

        public int GetProjectHandle(string stLibraryPath)
        {
            foreach (Core.IProject project in Core.SystemInstances.Engine.Projects.Projects)
                if (string.Equals(project.Path, stLibraryPath, StringComparison.OrdinalIgnoreCase))
                    return project.Handle;
            return -1;
        }

        /// <summary>The display names of the libraries of the library managers directly below the application.</summary>
        public string[] GetReferencedLibraries(int nProjectHandle, Guid applicationGuid, object filter, object context, bool bWithPlaceholders, bool bRecursive)
        {
            List<string> names = new List<string>();
            ObjectManager om = new ObjectManager();
            foreach (IMetaObject mo in om.GetAllObjects(nProjectHandle).Where(mo => mo.ParentObjectGuid == applicationGuid))
            {
                ILibManObject libMan = mo.Object as ILibManObject;
                if (libMan != null)
                    names.AddRange(libMan.GetAllLibraries(bRecursive).Select(item => item.Name));
            }
            return names.ToArray();
        }

        /// <summary>
        /// Adds the placeholder, resolved to the library of its default display name ("*" for the version: any, kept
        /// as none), to the library manager given (else the application's); a placeholder it holds already stays.
        /// </summary>
        public void LoadPlaceholderLibrary(string stPlaceholderName, string stDefaultDisplayName, int nProjectHandle, Guid applicationGuid, Guid libManGuid, bool bSystemLibrary)
        {
            LibManObject libMan = libManGuid != Guid.Empty
                ? new ObjectManager().GetObjectToRead(nProjectHandle, libManGuid).Object as LibManObject
                : LibraryManagerOf(nProjectHandle, applicationGuid);
            if (libMan == null)
                throw new InvalidOperationException("No library manager to load the placeholder " + stPlaceholderName + " into");
            if (libMan.GetAllLibraries(false).Any(item => string.Equals(item.Name, stPlaceholderName, StringComparison.OrdinalIgnoreCase)))
                return;
            int iComma = stDefaultDisplayName.IndexOf(',');
            int iOpen = stDefaultDisplayName.LastIndexOf('(');
            int iClose = stDefaultDisplayName.LastIndexOf(')');
            if (iComma < 0 || iOpen < iComma || iClose < iOpen)
                throw new ArgumentException("Not a library's display name: " + stDefaultDisplayName, nameof(stDefaultDisplayName));
            string stVersion = stDefaultDisplayName.Substring(iComma + 1, iOpen - iComma - 1).Trim();
            Version version = stVersion == "*" ? null : Version.Parse(stVersion);
            long lId = libMan.GetAllLibraries(false).Select(item => item.Id).DefaultIfEmpty(0).Max() + 1;
            libMan.Add(new ManagedLibManItem(lId, stPlaceholderName, new ManagedLibrary(stDefaultDisplayName.Substring(0, iComma).Trim(), version,
                stDefaultDisplayName.Substring(iOpen + 1, iClose - iOpen - 1).Trim())));
        }

        private static LibManObject LibraryManagerOf(int nProjectHandle, Guid applicationGuid)
        {
            return new ObjectManager().GetAllObjects(nProjectHandle).Where(mo => mo.ParentObjectGuid == applicationGuid).Select(mo => mo.Object).OfType<LibManObject>().FirstOrDefault();
        }
    }
}
