using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.LibManObject;
using CodeBase;
using CodeBase.Extensions;
using CodeObject;
using System;
using System.Linq;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Provides helper methods that handle with library operation
    /// </summary>
    [Obsolete("MULTI-TARGET. Use CodeBase.Helepr.LibraryHelper class.")]
    public static class LibraryHelper
    {
        public static bool HasLibrary(ILibManObject2 libMan, string libraryName)
        {
            if (libMan == null)
                return false;

            // The comparison is exact and case-sensitive against each library's namespace, not its
            // title. A null manager counts as "not present".
            foreach (var libmanItem in libMan.GetAllLibraries(false))
            {
                if (libmanItem.Namespace == libraryName)
                    return true;
            }

            return false;
        }

        public static bool HasLibrary(ILibManObject libMan, string libraryName)
        {
            if (libMan == null)
                return false;

            // This overload matches the ILibManObject2 one but for the older interface type.
            foreach (var libmanItem in libMan.GetAllLibraries(false))
            {
                if (libmanItem.Namespace == libraryName)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the library to active project from companyname.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="companyName">Name of the company.</param>
        /// <returns></returns>
        [Obsolete("MULTI-TARGET. Use AddLibraryFrom().")]
        public static bool AddLibraryToProject(int projectHandle, string libraryName, string companyName)
        {
            var libraryMgr = GetLibraryManager(projectHandle);

            if (libraryMgr == null)
                return false;

            // Presence is checked by namespace, while the repository search below matches on title
            // and company.
            if (HasLibrary(libraryMgr, libraryName))
                return true;

            // if device component isn't activated, then ComponentManager can't create the ManagedLibraryManager object
            var libManager = ComponentManager.Singleton.CreateInstance<IManagedLibraryManager>(ManagedLibraryManagerGuid);

            // get the latest version
            IManagedLibrary libToAdd = null;
            // Only repository 0 is searched. Among matches with the same title and company, the
            // highest version wins; with two libraries at 1.0 and 2.1, the 2.1 one is chosen.
            foreach (IManagedLibrary lib in libManager.GetAllLibraries(libManager.GetRepository(0)))
            {
                if (lib.Title == libraryName && lib.Company == companyName)
                {
                    if (libToAdd == null || libToAdd.Version < lib.Version)
                        libToAdd = lib;
                }
            }

            if (libToAdd == null)
                return false;

            // create the lib man item and add it to the list
            var item = libraryMgr.CreateManagedLibManItem(libToAdd.DisplayName);
            // The item is added only if an equal item is not already in the list, so a repeated
            // call does not add it twice.
            if (libraryMgr.IndexOf(item) == -1)
            {
                var libManToModify = ObjectMgrHelper.GetObjectToModify(libraryMgr.MetaObject) as ILibManObject;
                libManToModify.Add(item);
                // Passing true commits the change immediately.
                AP.Deps.ObjectMgr.SetObject(libManToModify.MetaObject, true, null);
            }

            return true;
        }

        /// <summary>
        /// Adds the library from the target library manager which supplied by reference object name.
        /// </summary>
        /// <param name="referenceStub">Reference object name.</param>
        /// <param name="libraryName">Name of the library.</param>
        /// <returns></returns>
        public static bool AddLibraryFrom(this IMetaObjectStub referenceStub, string libraryName)
        {
            // A null result, either when no manager is found or when it is not ILibManObject3,
            // makes this method return false.
            ILibManObject3 libraryMgr = CodeObject.Finder.GetLibManFrom(referenceStub).To<ILibManObject3>();

            if (libraryMgr == null)
                return false;

            // A library whose namespace matches is treated as already present, and nothing is
            // added.
            if (HasLibrary(libraryMgr, libraryName))
                return true;

            var managedMgr = AP.Deps.CreateManagedLibraryMgr();

            // get the specific library from the name

            var availableLibraries = managedMgr.GetAllLibraries(managedMgr.GetRepository(0));
            // The first match by title is taken, with no version ordering, unlike in
            // AddLibraryToProject.
            var query = from item in availableLibraries where item.Title == libraryName select item;

            // check whether the library is a placeholder and process it accordingly
            var isPlaceholder = libraryName.StartsWith("#", StringComparison.Ordinal);
            // A name starting with "#" becomes a placeholder and skips the repository search. For
            // example "#Foo#" becomes the placeholder "Foo", because Trim removes "#" from both
            // ends.
            var managedLibrary = isPlaceholder ? null : query.FirstOrDefault();
            if (!isPlaceholder && managedLibrary == null)
                return false;

            // The placeholder is created with an empty second argument.
            ILibManItem libManItem = isPlaceholder
                ? libraryMgr.CreatePlaceholderLibManItem(libraryName.Trim('#'), string.Empty)
                : libraryMgr.CreateManagedLibManItem(managedLibrary.DisplayName);

            // apply the change
            new Editor(libraryMgr.MetaObject).TryModifyAndSaveObject(editor =>
            {
                var library = editor.GetObject<ILibManObject>();
                library.Add(libManItem);
            });

            return true;
        }

        /// <summary>
        /// This method finds the library manager by project handle only and returns null if none is
        /// found.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use CodeObject.Finder.GetLibraryMgrFrom().")]
        private static ILibManObject2 GetLibraryManager(int projectHandle)
        {
            return ObjectMgrHelper
                .FindObject<ILibManObject2>(projectHandle, null);
        }

        #region Private Variables

        /// <summary>
        /// Guid of the managed library manager wich contains all installed libraries
        /// </summary>
        private static readonly Guid ManagedLibraryManagerGuid = new Guid("{2846AD45-4AB1-4511-8FB7-FA0376C588D6}");

        #endregion
    }
}
