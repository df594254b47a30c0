namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its caller (the editor applies an edit of the element list's table by the column
    /// that changed): the columns of the element list that the editor writes back to the elements,
    /// in the order of the list item's values (its name, then its position and size).
    /// </summary>
    internal static class SpecialVisuElemTableColumns
    {
        internal const int ElementId = 0;

        internal const int X = 1;

        internal const int Y = 2;

        internal const int Width = 3;

        internal const int Height = 4;
    }
}
