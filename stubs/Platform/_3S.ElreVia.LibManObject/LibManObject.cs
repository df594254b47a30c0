// Stand-in for the host platform: the library manager of an application: the libraries and placeholders it lists.
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.LibManObject
{
    public class LibManObject : ILibManObject3
    {
        private readonly List<ILibManItem> _items = new List<ILibManItem>();

        public IMetaObject MetaObject { get; set; }

        public ILibManItem[] GetAllLibraries(bool bRecursive) => _items.ToArray();

        /// <summary>A managed library: its namespace is its display name up to the first comma.</summary>
        public ILibManItem CreateManagedLibManItem(string stDisplayName) => new LibManItem(stDisplayName, null);

        /// <summary>A placeholder: it names a library only through its default library, which may be null (then it shows as "#name").</summary>
        public ILibManItem CreatePlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary) =>
            new LibManItem(stDefaultLibrary, stPlaceholderName);

        public int IndexOf(ILibManItem item) => _items.IndexOf(item);

        public void Add(ILibManItem item) => _items.Add(item);

        public class LibManItem : ILibManItem
        {
            internal LibManItem(string displayName, string placeholderName)
            {
                DisplayName = displayName ?? "#" + placeholderName;
                Namespace = displayName?.Split(',')[0].Trim();
                PlaceholderName = placeholderName;
            }

            public string Namespace { get; }

            public string PlaceholderName { get; }

            public string DisplayName { get; }
        }
    }
}
