namespace Evsatro.Utilities
{
    using System.Diagnostics.CodeAnalysis;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Options;
    using _3S.ElreVia.LibManObject;

    /// <summary>
    /// Represents a component providing all necessary dependencies.
    /// </summary>
    internal interface IDependencies
    {
        /// <summary> Gets the engine. </summary>
        IEngine3 Engine { get; }

        /// <summary> Gets the object manager. </summary>
        IObjectManager5 ObjectMgr { get; }

        /// <summary> Gets the option storage. </summary>
        IOptionStorage OptionStorage { get; }

        /// <summary>
        /// Creates a new manager on each call instead of exposing a shared property.
        /// </summary>
        IManagedLibraryManager CreateManagedLibraryMgr();
    }
}
