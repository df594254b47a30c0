// Stand-in for the host platform: the library manager of an application, holding library
// references and placeholders with their attributes and parameter values, and its factory. GetAllLibraries gives the
// held references whether recursive or not: this stand-in resolves no reference to the library's own references.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.LibManObject
{
    [TypeGuid("{adb5cb65-8e1d-4a00-b70a-375ea27582f3}")]
    public class LibManObject : ILibManObject3
    {
        private readonly List<ILibManItem> _items = new List<ILibManItem>();

        public IMetaObject MetaObject { get; set; }

        public ILibManItem[] GetAllLibraries(bool bRecursive) => _items.ToArray();

        public ILibManItem CreateManagedLibManItem(string stDisplayName) => new LibManItem(stDisplayName);

        public ILibManItem CreateManagedLibManItem(string stDisplayName, long nSize) => new LibManItem(stDisplayName);

        public ILibManItem CreatePlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary) => new PlaceholderLibManItem(stPlaceholderName, stDefaultLibrary);

        public ILibManItem CreatePlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary, long nSize) => new PlaceholderLibManItem(stPlaceholderName, stDefaultLibrary);

        public int IndexOf(ILibManItem item) => _items.IndexOf(item);

        public void Add(ILibManItem item) => _items.Add(item);

        public void Remove(ILibManItem item) => _items.Remove(item);
    }

    /// <summary>A library reference; its namespace is its name until one is set.</summary>
    public class LibManItem : ILibManItem3, IExtendedLibManItemAttributes3
    {
        private readonly Dictionary<string, IExpression> _parameterValues = new Dictionary<string, IExpression>(StringComparer.OrdinalIgnoreCase);

        public LibManItem(string stName)
        {
            Name = stName;
            Namespace = stName;
        }

        public string Name { get; }

        public string Namespace { get; set; }

        public string DisplayName => Name;

        public bool HideWhenReferencedAsDependency { get; set; }

        public bool PublishSymbolsInContainer { get; set; }

        public bool SystemLibrary { get; set; }

        public bool LinkAllContent { get; set; }

        public IDictionary<string, IExpression> GetParameterValues() => _parameterValues;
    }

    /// <summary>A placeholder, resolved to its default library unless a resolver says otherwise.</summary>
    public class PlaceholderLibManItem : LibManItem, IPlaceholderLibManItem2
    {
        public PlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary)
            : base(stPlaceholderName)
        {
            DefaultLibrary = stDefaultLibrary;
        }

        public string PlaceholderName => Name;

        public string DefaultLibrary { get; }

        public Guid ResolverGuid { get; set; }
    }

    [TypeGuid("{0D8EDE18-D6B2-4ca1-B541-41D7623886A8}")]
    public class LibManObjectFactory : ObjectFactory
    {
        public LibManObjectFactory()
            : base("Library Manager", typeof(LibManObject), typeof(ApplicationObject.IApplicationObject))
        {
        }
    }
}
