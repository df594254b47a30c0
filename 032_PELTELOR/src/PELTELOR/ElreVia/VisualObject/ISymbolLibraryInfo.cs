using PELTELOR.ElreVia.LibManObject;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A visualisation symbol library offered to a project, and whether the project uses it.
    /// </summary>
    public interface ISymbolLibraryInfo
    {
        IManagedLibrary SymbolLibrary { get; }

        bool Selected { get; set; }
    }
}
