// Stand-in for the host platform: the library loader over the library manager objects of the object manager.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.LibManObject
{
    [TypeGuid("{8c1f2e57-4b6a-4d0e-9a3f-61b7d2c94e18}")]
    [SystemInterface("_3S.ElreVia.LibManObject.ILibraryLoader")]
    public class LibraryLoader : ILibraryLoader8
    {
        public string[] GetReferencedLibraries(int nProjectHandle, Guid applicationGuid, object filter, object context)
        {
            return GetReferencedLibraries(nProjectHandle, applicationGuid, filter, context, false, false);
        }

        /// <summary>The display names of the libraries of the library managers directly below the application.</summary>
        public string[] GetReferencedLibraries(int nProjectHandle, Guid applicationGuid, object filter, object context, bool bWithPlaceholders, bool bRecursive)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            IMetaObjectStub application = objects.GetMetaObjectStub(nProjectHandle, applicationGuid);
            var names = new List<string>();
            if (application == null)
                return names.ToArray();
            foreach (Guid guid in application.SubObjectGuids)
            {
                if (objects.GetObjectToRead(nProjectHandle, guid).Object is ILibManObject libMan)
                    names.AddRange(libMan.GetAllLibraries(bRecursive).Select(l => l.DisplayName));
            }
            return names.ToArray();
        }

        public void ParseDisplayName(string stDisplayName, ref string stVendor, ref string stVersion, ref string stLanguage)
        {
            int comma = stDisplayName.IndexOf(',');
            int open = stDisplayName.LastIndexOf('(');
            int close = stDisplayName.LastIndexOf(')');
            if (comma < 0)
                return;
            stVersion = (open > comma ? stDisplayName.Substring(comma + 1, open - comma - 1) : stDisplayName.Substring(comma + 1)).Trim();
            if (open > comma && close > open)
                stVendor = stDisplayName.Substring(open + 1, close - open - 1).Trim();
        }
    }
}
