// Stand-in for the host platform: the library manager object of an application and its entries.
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.LibManObject
{
    public interface ILibManItem
    {
        /// <summary>The library's display name ("Title, version (Company)").</summary>
        string Name { get; }

        /// <summary>The item's id, which the library hierarchy's nodes carry.</summary>
        long Id { get; }

        /// <summary>The namespace the library's symbols are reached under.</summary>
        string Namespace { get; }

        /// <summary>The file of the library (its project), or null where it is not there.</summary>
        PELTELOR.ElreVia.Core.External.IFileReference FileReference { get; }
    }

    /// <summary>A reference to a library of the repository.</summary>
    public interface IManagedLibManItem : ILibManItem
    {
        IManagedLibrary ManagedLibrary { get; }
    }

    /// <summary>A placeholder, with the library it resolves to (null while unresolved).</summary>
    public interface IPlaceholderLibManItem : ILibManItem
    {
        IManagedLibrary EffectiveResolution { get; }
    }

    public interface IExtendedLibManItemAttributes
    {
        /// <summary>Whether the library's symbols are also published in the container referencing it.</summary>
        bool PublishSymbolsInContainer { get; }
    }

    /// <summary>
    /// A node of the resolved library hierarchy: the libraries a library references are its child nodes; a node
    /// whose library already stands above it points at that node as its recursion node.
    /// </summary>
    public interface ILibManNode
    {
        long Id { get; }

        IManagedLibrary ManagedLibrary { get; }

        ILibManNode ParentNode { get; }

        IEnumerable<ILibManNode> ChildNodes { get; }

        ILibManNode RecursionNode { get; }
    }

    public interface ILibManObject : IObject
    {
        ILibManItem[] GetAllLibraries(bool bRecursive);

        /// <summary>The item of that id anywhere in the hierarchy, or null.</summary>
        ILibManItem Find(long id);
    }

    public interface ILibManObject6 : ILibManObject
    {
        /// <summary>The top-level nodes of the resolved library hierarchy.</summary>
        ILibManNode[] GetLibraryHierarchy();
    }
}
