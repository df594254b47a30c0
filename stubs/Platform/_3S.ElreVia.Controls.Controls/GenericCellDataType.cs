// Stand-in for the host platform: the kinds of values a generic tree-table cell holds.
namespace _3S.ElreVia.Controls.Controls
{
    public enum GenericCellDataType
    {
        FixedChoice,
        Range32,
        Real
    }
}
