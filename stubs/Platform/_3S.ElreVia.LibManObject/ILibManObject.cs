// Stand-in for the host platform: the library manager object of an application and its entries
// (versions 1 to 3 of the interface; the later versions add nothing the parts call).
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.LibManObject
{
    public interface ILibManItem
    {
        string Name { get; }

        string Namespace { get; set; }

        string DisplayName { get; }
    }

    public interface ILibManObject : IObject
    {
        ILibManItem[] GetAllLibraries(bool bRecursive);

        ILibManItem CreateManagedLibManItem(string stDisplayName);

        ILibManItem CreatePlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary);

        int IndexOf(ILibManItem item);

        void Add(ILibManItem item);

        void Remove(ILibManItem item);
    }

    public interface ILibManObject2 : ILibManObject
    {
        ILibManItem CreateManagedLibManItem(string stDisplayName, long nSize);
    }

    public interface ILibManObject3 : ILibManObject2
    {
        ILibManItem CreatePlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary, long nSize);
    }

    public interface ILibManItem3 : ILibManItem
    {
        /// <summary>The library parameters' values by name; changes go into the item.</summary>
        System.Collections.Generic.IDictionary<string, Core.LanguageModel.IExpression> GetParameterValues();
    }

    public interface IPlaceholderLibManItem : ILibManItem
    {
        string PlaceholderName { get; }
    }

    public interface IPlaceholderLibManItem2 : IPlaceholderLibManItem
    {
        System.Guid ResolverGuid { get; set; }
    }

    public interface IExtendedLibManItemAttributes
    {
        bool HideWhenReferencedAsDependency { get; set; }

        bool PublishSymbolsInContainer { get; set; }
    }

    public interface IExtendedLibManItemAttributes2 : IExtendedLibManItemAttributes
    {
        bool SystemLibrary { get; set; }
    }

    public interface IExtendedLibManItemAttributes3 : IExtendedLibManItemAttributes2
    {
        bool LinkAllContent { get; set; }
    }
}
