// Stand-in for the host platform: which part of a tree-table cell a bounds rectangle covers.
namespace _3S.ElreVia.Controls.Controls
{
    public enum CellBoundsPortion
    {
        All,
        Content,
        EditorBounds,

        /// <summary>The value part of the cell (053's GeneralParameters editors place their control on it).</summary>
        Value = Content
    }
}
