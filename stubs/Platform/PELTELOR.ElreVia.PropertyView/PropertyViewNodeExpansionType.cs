// Stand-in for the host platform: how the property view keeps which nodes of a provider are expanded.
namespace PELTELOR.ElreVia.PropertyView
{
    public enum PropertyViewNodeExpansionType
    {
        /// <summary>Kept for all objects of the provider alike, without an explicit save.</summary>
        eGlobalNoExplicitSave
    }
}
