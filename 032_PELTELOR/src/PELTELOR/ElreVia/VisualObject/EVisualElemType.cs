using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Which elements of a visualization an enumeration yields: the top-level elements, the nested elements
    /// the search reaches, the sub-elements in use (e.g. of referenced frames), or a combination.
    /// notFern leaves out the sub-elements in use, which stand in other objects.
    /// </summary>
    [Flags]
    public enum EVisualElemType
    {
        SearchableTopLevel = 1,
        Searchable = 2,
        InUse = 4,
        notFern = SearchableTopLevel | Searchable,
        All = SearchableTopLevel | Searchable | InUse
    }
}
