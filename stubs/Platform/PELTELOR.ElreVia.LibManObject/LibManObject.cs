// Stand-in for the host platform: the library manager of an application (or of the project's pool): the library
// references it holds and the hierarchy of the libraries they resolve to: a reference's node holds, as child nodes,
// the references of the library manager at the top of the open library project it resolves to (the project whose
// id is the library's display name); a library that already stands above a node is its recursion node and is not
// followed again. An item is found by id anywhere in that hierarchy.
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

        /// <summary>Takes the reference out; nothing happens where it is not held.</summary>
        public void Remove(ILibManItem item)
        {
            _items.Remove(item);
        }

        public ILibManItem[] GetAllLibraries(bool bRecursive)
        {
            if (!bRecursive)
                return _items.ToArray();
            // With the references of the libraries below, each once, through the hierarchy (recursion nodes end it).
            var all = new List<ILibManItem>(_items);
            var queue = new Queue<LibManNode>(NodesOf(_items, null));
            while (queue.Count > 0)
                foreach (LibManNode child in queue.Dequeue().ChildNodes)
                {
                    if (!all.Contains(child.Item))
                        all.Add(child.Item);
                    queue.Enqueue(child);
                }
            return all.ToArray();
        }

        public ILibManItem Find(long id)
        {
            var queue = new Queue<LibManNode>(NodesOf(_items, null));
            foreach (ILibManItem item in _items)
                if (item.Id == id)
                    return item;
            while (queue.Count > 0)
            {
                LibManNode node = queue.Dequeue();
                if (node.Id == id)
                    return node.Item;
                foreach (LibManNode child in node.ChildNodes)
                    queue.Enqueue(child);
            }
            return null;
        }

        public ILibManNode[] GetLibraryHierarchy()
        {
            return NodesOf(_items, null).ToArray<ILibManNode>();
        }

        private static IEnumerable<LibManNode> NodesOf(IEnumerable<ILibManItem> items, LibManNode parent)
        {
            return items.OfType<IManagedLibManItem>().Where(item => item.ManagedLibrary != null).Select(item => new LibManNode(item, parent));
        }

        /// <summary>The library manager at the top of the open project whose id is the library's display name, or null.</summary>
        private static LibManObject LibraryManagerOf(IManagedLibrary library)
        {
            ObjectManager om = new ObjectManager();
            foreach (Core.IProject project in Core.SystemInstances.Engine.Projects.Projects)
                if (string.Equals(project.Id, library.DisplayName, StringComparison.OrdinalIgnoreCase))
                    return om.GetAllObjects(project.Handle).Where(mo => mo.ParentObjectGuid == Guid.Empty).Select(mo => mo.Object).OfType<LibManObject>().FirstOrDefault();
            return null;
        }

        private sealed class LibManNode : ILibManNode
        {
            internal LibManNode(IManagedLibManItem item, LibManNode parent)
            {
                Item = item;
                ParentNode = parent;
                for (LibManNode above = parent; above != null && RecursionNode == null; above = (LibManNode)above.ParentNode)
                    if (string.Equals(above.ManagedLibrary.DisplayName, item.ManagedLibrary.DisplayName, StringComparison.OrdinalIgnoreCase))
                        RecursionNode = above;
            }

            internal IManagedLibManItem Item { get; }

            public long Id => Item.Id;

            public IManagedLibrary ManagedLibrary => Item.ManagedLibrary;

            public ILibManNode ParentNode { get; }

            public IEnumerable<ILibManNode> ChildNodes
            {
                get
                {
                    LibManObject libraryManager = RecursionNode == null ? LibraryManagerOf(ManagedLibrary) : null;
                    return libraryManager == null ? new ILibManNode[0] : NodesOf(libraryManager._items, this).ToArray<ILibManNode>();
                }
            }

            public ILibManNode RecursionNode { get; }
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

        /// <summary>The file of the open library project whose id is the library's display name, or null.</summary>
        public Core.External.IFileReference FileReference
        {
            get
            {
                foreach (Core.IProject project in Core.SystemInstances.Engine.Projects.Projects)
                    if (string.Equals(project.Id, ManagedLibrary.DisplayName, StringComparison.OrdinalIgnoreCase))
                        return new Core.External.FileReference(project.Path, null, false);
                return null;
            }
        }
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
