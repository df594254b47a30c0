using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// The input code generated for one element of a table column, for one event: written from its
    /// caller, the inputs generator, which records it when it generates a table's column elements.
    /// </summary>
    internal class ColumnInputAction
    {
        private readonly string _stMethodName;
        private readonly string _stStatements;
        private readonly IVisualElem _elem;
        private readonly string[] _collectedExpressions;

        /// <param name="stMethodName">The inputs block's method (the event) the code belongs to.</param>
        /// <param name="stStatements">The generated ST code.</param>
        /// <param name="elem">The column's element.</param>
        /// <param name="collectedExpressions">The variables the code reads.</param>
        internal ColumnInputAction(string stMethodName, string stStatements, IVisualElem elem, string[] collectedExpressions)
        {
            _stMethodName = stMethodName;
            _stStatements = stStatements;
            _elem = elem;
            _collectedExpressions = collectedExpressions;
        }
    }
}
