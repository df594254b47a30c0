/*
 * Holds the name, type name and initialization text of one variable declaration, as built by
 * RectangleShape.Variable; the fields are set only in the constructor and exposed through
 * read-only properties.
 */
namespace PELTELOR.ElreVia.VisualPaintCommands.Shapes
{
    internal sealed class VariableToDeclare : IShapeVariableToDeclare
    {
        private string _stVariableName;
        private string _stType;
        private string _stInitialization;

        /// <summary>
        /// Stores the arguments as given, with no checks for null or empty text.
        /// </summary>
        internal VariableToDeclare(string stVariableName, string stType, string stInitialization) 
        {
            _stVariableName = stVariableName;
            _stType = stType;
            _stInitialization = stInitialization;
        }

        public string VariableName
        {
            get { return _stVariableName; }
        }

        public string Type
        {
            get { return _stType; }
        }

        public string Initialization
        {
            get { return _stInitialization; }
        }
    }
}
