namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its caller (the editor narrows the categories of the elements' property nodes
    /// and opens the property view at the default category): the property categories the editor
    /// treats specially.
    /// </summary>
    internal static class SpecialVisuElemCategories
    {
        /// <summary>The standard category of the elements' properties (as the elements' descriptions name it).</summary>
        internal static string DefaultCategory
        {
            get { return LocalizedStandardCategory.GetStandardCategory(null); }
        }

        /// <summary>The category of a table's columns, which a column's properties always keep.</summary>
        internal const string ColumnsCategory = "Columns";
    }
}
