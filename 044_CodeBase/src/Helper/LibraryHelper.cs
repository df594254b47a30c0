using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.LibManObject;

namespace CodeBase.Helper
{
    /// <summary>
    /// Reads and adds the libraries of a library manager through an editor of it.
    /// </summary>
    public static class LibraryHelper
    {
        /// <summary>True when a library of the manager has the namespace (exact, case-sensitive).</summary>
        public static bool HasLibrary(IEditor editor, string libraryName)
        {
            var libMan = editor.GetObjectToRead()?.Object as ILibManObject;
            if (libMan == null)
                return false;
            foreach (var item in libMan.GetAllLibraries(false))
            {
                if (item.Namespace == libraryName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a placeholder library to the manager the editor holds for modification; a name starting with "#"
        /// marks a placeholder, whose placeholder name is the name without its "#".
        /// </summary>
        public static void AddLibrary(IEditor editor, string placeholderName)
        {
            var libMan = (ILibManObject)editor.GetObjectToModify().Object;
            libMan.Add(libMan.CreatePlaceholderLibManItem(placeholderName.Trim('#'), null));
        }

        /// <summary>
        /// Removes from the manager the editor holds for modification the libraries of the namespace
        /// (matched as <see cref="HasLibrary"/> does; the items carry no company to compare).
        /// </summary>
        public static void RemoveLibrary(IEditor editor, string libraryName, string companyName = null)
        {
            var libMan = (ILibManObject)editor.GetObjectToModify().Object;
            foreach (var item in libMan.GetAllLibraries(false))
            {
                if (item.Namespace == libraryName)
                    libMan.Remove(item);
            }
        }
    }
}
