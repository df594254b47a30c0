using System;

using PELTELOR.ElreVia.VisualElem;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// Provides the pragma for position.
    /// </summary>
    internal class PositionProvider
    {
        #region + + + FIELDS + + +

        private VisualSourcePosition _position;

        #endregion // + + + FIELDS + + +

        #region + + + METHODS + + +

        internal void SetSourcePosition(VisualSourcePosition position)
        {
            _position = position;
        }

        /// <summary>
        /// Returns an empty string when no position is set. Otherwise it writes the node id into
        /// the shared position object and wraps its value as "{p ...}".
        /// </summary>
        internal string GetPositionPragma(ITypeNode node)
        {
            if (_position == null)
            {
                return String.Empty;
            }

            // This changes the shared position object, so the node id set by the last call stays
            // in it.
            _position.SetTypeNodeId(node.IdNumber);
            return String.Format("{{p {0}}}", _position.Position);
        }
        #endregion // + + + METHODS + + +
    }
}
