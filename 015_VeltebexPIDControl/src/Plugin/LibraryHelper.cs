using System.IO;

namespace Veltebex.PIDControl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Application;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Utilities;
    using _3S.ElreVia.Core.VisualObjects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.LanguageModelGUI;
    using _3S.ElreVia.LibManObject;
    using _3S.ElreVia.LibraryManager;
    using _3S.ElreVia.LibraryManager.LanguageModel;
    using _3S.ElreVia.LibraryManagerGUI;
    using _3S.ElreVia.ObjectLock;
    using Veltebex.PIDControl.Plugin.Properties;

    /// <summary>
    /// Summary description for LibraryHelper.
    /// </summary>
    public static class LibraryHelper
    {

        static IManagedLibraryManager _libMan;
        public static readonly Guid ManagedLibraryManagerGuid = new Guid("{2846AD45-4AB1-4511-8FB7-FA0376C588D6}");

        /// <summary>
        /// Created lazily once and reused; AddLibraryToProject and RemoveLibraryToProject create
        /// their own instances instead.
        /// </summary>
        static IManagedLibraryManager LibManInstance
        {
            get
            {
                if (_libMan == null)
                {
                    _libMan = ComponentManager.Singleton.CreateInstance<IManagedLibraryManager>(ManagedLibraryManagerGuid);
                }

                return _libMan;
            }
        }

        /// <summary>
        /// Loads the lib file <paramref name="pathToLibFile"/> and installs it into the CoDeSys
        /// global library data base.
        /// </summary>
        /// <param name="pathToLibFile">Path to the library file.</param>
        public static void InstallLibrary(string pathToLibFile)
        {
            InternalInstallLibrary(pathToLibFile);
        }

        /// <summary>
        /// Loads the library from lib file <paramref name="pathToLibFile"/> and installs it into the CoDeSys
        /// global library data base and adds a reference to the project's library management.
        /// </summary>
        /// <param name="pathToLibFile">Path to the library file.</param>
        public static void InstallLibrary(string pathToLibFile, int projectHandle)
        {
            ILibManObject libMan = null;
            Guid libManGuid = Guid.Empty;

            foreach (Guid objectGuid in SystemInstances.ObjectMgr.GetAllObjects(projectHandle))
            {
                IMetaObjectStub objectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

                // Only the first library manager object found is used.
                if (typeof(ILibManObject).IsAssignableFrom(objectStub.ObjectType))
                {
                    libMan = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object
                        as ILibManObject;
                    libManGuid = objectGuid;
                    break;
                }
            }

            if (libMan != null)
            {
                // Returns null when the file does not exist, and then no reference is added.
                IManagedLibrary lib = InternalInstallLibrary(pathToLibFile);
                if (lib != null)
                {
                    ILibManItem item = libMan.CreateManagedLibManItem(lib);
                    IMetaObject obj = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, libManGuid);
                    ((ILibManObject)obj.Object).Add(item);
                    SystemInstances.ObjectMgr.SetObject(obj, true, null);
                }
            }
        }

        private static IManagedLibrary InternalInstallLibrary(string pathToLibFile)
        {
            if (File.Exists(pathToLibFile))
            {
                // Repository 0 is used for both installing and looking up libraries.
                IManagedLibraryRepository repository = LibManInstance.GetRepository(0);
                return LibManInstance.InstallLibrary(repository, pathToLibFile, true);
            }

            return null;
        }

        /// <summary>
        /// Adds the library to project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="companyName">Name of the company.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when it was not possible to find the requested library, because one or both arguments might be wrong!
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown when it was not possible to get library managers ILManObject.
        /// </exception>
        public static void AddLibraryToProject(int projectHandle, string libraryName, string companyName)
        {
            IMetaObjectStub objStub = ObjectMgrHelper.GetSingleObject<ILibManObject>(projectHandle);
            if (objStub == null)
            {
                throw new InvalidOperationException(Resources.LibNotFoundError_Text);
            }

            ILibManObject libMan = (ILibManObject)SystemInstances.ObjectMgr.GetObjectToRead(objStub.ProjectHandle, objStub.ObjectGuid).Object;

            // get available library
            IManagedLibraryManager libMgr = ComponentManager.Singleton.CreateInstance<IManagedLibraryManager>(ManagedLibraryManagerGuid);
            IManagedLibrary lib = null;
            Version version = new Version();
            // Picks the highest version with an exact title and company match.
            foreach (IManagedLibrary ml in libMgr.GetAllLibraries(libMgr.GetRepository(0)))
            {
                // we always want to use the latest library version available.
                if (ml.Title == libraryName && ml.Company == companyName && ml.Version > version)
                {
                    lib = ml;
                    version = ml.Version;
                }
            }

            if (lib == null)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, Resources.ALibNotFoundError_Text, libraryName), "libraryName");
            }

            // The item is built from the display name, which includes the chosen version.
            ILibManItem newItem = ((ILibManObject2)libMan).CreateManagedLibManItem(lib.DisplayName, -1);

            // Skipped if any version of the library is already referenced, checked by title
            // against the namespace, so an older reference is not upgraded.
            if (!HasLibrary(objStub.ProjectHandle, lib.Title)
                && libMan.IndexOf(newItem) == -1)
            {
                // Modify IMetaObject, because simple get would return ILibManObject
                // if we would change it, no save would occur!!!! So never do this!
                IMetaObject obj = SystemInstances.ObjectMgr.GetObjectToModify(objStub.ProjectHandle, objStub.ObjectGuid);
                ((ILibManObject)obj.Object).Add(newItem);
                // Writing the object back through SetObject is what saves the change to the
                // project.
                SystemInstances.ObjectMgr.SetObject(obj, true, null);
            }
        }

        /// <summary>
        /// Removes the library from project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="companyName">Name of the company.</param>
        /// <returns>
        /// 	<c>True</c> if library was found and removed.
        /// </returns>
        public static bool RemoveLibraryToProject(int projectHandle, string libraryName, string companyName)
        {
            ILibManObject2 libMan = GetLibraryManager(projectHandle);

            // Returns true once the namespace is present, even if no item also matches the company
            // and so nothing is removed.
            if (HasLibrary(libMan, libraryName))
            {
                IManagedLibraryManager libMgr = ComponentManager.Singleton.CreateInstance<IManagedLibraryManager>(ManagedLibraryManagerGuid);

                // Calls Remove while enumerating GetAllLibraries; this depends on that call
                // returning a separate collection.
                foreach (ILibManItem item in ((ILibManObject)libMan).GetAllLibraries(true))
                {
                    string company = string.Empty;
                    if (item is IManagedLibManItem)
                    {
                        company = ((IManagedLibManItem)item).ManagedLibrary.Company;
                    }
                    else if (item is IPlaceholderLibManItem)
                    {
                        company = ((IPlaceholderLibManItem)item).EffectiveResolution.Company;
                    }

                    if (item.Namespace == libraryName && company == companyName)
                    {
                        ((ILibManObject)libMan).Remove(item);
                    }
                }
                return true;
            }
            return false;
        }

        private static ILibManObject2 GetLibraryManager(int projectHandle)
        {
            ILibManObject2 libMan = ObjectMgrHelper.FindObject<ILibManObject2>(projectHandle, null);
            if (libMan == null)
            {
                throw new InvalidOperationException("Library Manager not found.");
            }
            return libMan;
        }

        /// <summary>
        /// Determines whether the specified library is used in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="libraryName">Name of the library.</param>
        /// <returns>
        /// 	<c>true</c> if the project has a reference to the speified library; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasLibrary(int projectHandle, string libraryName)
        {
            return HasLibrary(GetLibraryManager(projectHandle), libraryName);
        }

        public static bool HasLibrary(ILibManObject2 libMan, string libraryName)
        {
            // Matches the namespace only, not the company or the version.
            foreach (ILibManItem libItem in ((ILibManObject)libMan).GetAllLibraries(false))
            {
                if (libItem.Namespace == libraryName)
                {
                    return true;
                }
            }
            return false;
        }
    }

}
