// Stand-in for the host platform: what the property view lets the user do with an item's value.
namespace PELTELOR.ElreVia.PropertyView
{
    public enum PropertyViewAccess
    {
        Readonly,

        Edit,

        EditAndDelete
    }
}
