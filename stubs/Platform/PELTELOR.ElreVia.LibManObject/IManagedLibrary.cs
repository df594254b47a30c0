// Stand-in for the host platform: a library installed in the library repository.
using System;
using System.Collections;

namespace PELTELOR.ElreVia.LibManObject
{
    public interface IManagedLibrary
    {
        string Title { get; }
        string Company { get; }
        Version Version { get; }
        string DisplayName { get; }

        /// <summary>The library's project information (its properties by name).</summary>
        Hashtable ProjectInfo { get; }
    }
}
