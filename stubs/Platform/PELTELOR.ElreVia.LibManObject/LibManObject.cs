// Stand-in for the host platform: the library manager of an application (or of the project's pool): the library
// references it holds, found by id, and the hierarchy of the libraries they resolve to (one node for each
// reference that resolves to a library; a library's own references are not followed).
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.LibManObject
{
    public class LibManObject : ILibManObject6
    {
        private readonly List<ILibManItem> _items = new List<ILibManItem>();

        public IMetaObject MetaObject { get; set; }

        public void Add(ILibManItem item)
        {
            _items.Add(item);
        }

        public ILibManItem[] GetAllLibraries(bool bRecursive)
        {
            return _items.ToArray();
        }

        public ILibManItem Find(long id)
        {
            return _items.FirstOrDefault(item => item.Id == id);
        }

        public ILibManNode[] GetLibraryHierarchy()
        {
            return _items.OfType<IManagedLibManItem>().Where(item => item.ManagedLibrary != null)
                .Select(item => (ILibManNode)new LibManNode(item.Id, item.ManagedLibrary)).ToArray();
        }

        private sealed class LibManNode : ILibManNode
        {
            internal LibManNode(long id, IManagedLibrary library)
            {
                Id = id;
                ManagedLibrary = library;
            }

            public long Id { get; }

            public IManagedLibrary ManagedLibrary { get; }

            public ILibManNode ParentNode => null;

            public IEnumerable<ILibManNode> ChildNodes => new ILibManNode[0];

            public ILibManNode RecursionNode => null;
        }
    }

    /// <summary>A reference to a library of the repository, under the namespace its symbols are reached by.</summary>
    public class ManagedLibManItem : IManagedLibManItem
    {
        public ManagedLibManItem(long id, string stNamespace, IManagedLibrary library)
        {
            Id = id;
            Namespace = stNamespace;
            ManagedLibrary = library;
        }

        public long Id { get; }

        public string Namespace { get; }

        public IManagedLibrary ManagedLibrary { get; }

        public string Name => ManagedLibrary.DisplayName;
    }

    /// <summary>A library of the repository; its display name is "Title, version (Company)".</summary>
    public class ManagedLibrary : IManagedLibrary
    {
        public ManagedLibrary(string stTitle, Version version, string stCompany)
        {
            Title = stTitle;
            Version = version;
            Company = stCompany;
        }

        public string Title { get; }

        public string Company { get; }

        public Version Version { get; }

        public string DisplayName => string.Format("{0}, {1} ({2})", Title, Version, Company);

        public System.Collections.Hashtable ProjectInfo { get; } = new System.Collections.Hashtable();
    }
}
