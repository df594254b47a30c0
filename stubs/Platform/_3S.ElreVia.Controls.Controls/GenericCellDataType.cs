// Stand-in for the host platform: the kinds of values a generic tree-table cell holds.
namespace _3S.ElreVia.Controls.Controls
{
    public enum GenericCellDataType
    {
        FixedChoice,
        Range32,
        Real,
        /// <summary>The name some callers give the whole-number cell.</summary>
        Numeric32 = Range32
    }
}
