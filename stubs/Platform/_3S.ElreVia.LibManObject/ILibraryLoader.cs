// Stand-in for the host platform: the library loader: the libraries an application references, and the parts
// of a library's display name ("Title, Version (Vendor)").
using System;

namespace _3S.ElreVia.LibManObject
{
    public interface ILibraryLoader
    {
        string[] GetReferencedLibraries(int nProjectHandle, Guid applicationGuid, object filter, object context);
    }

    public interface ILibraryLoader3 : ILibraryLoader
    {
        void ParseDisplayName(string stDisplayName, ref string stVendor, ref string stVersion, ref string stLanguage);
    }

    public interface ILibraryLoader8 : ILibraryLoader3
    {
        string[] GetReferencedLibraries(int nProjectHandle, Guid applicationGuid, object filter, object context, bool bWithPlaceholders, bool bRecursive);
    }
}
