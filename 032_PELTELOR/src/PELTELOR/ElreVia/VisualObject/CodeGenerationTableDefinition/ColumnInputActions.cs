using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// The input code of a table's column elements, collected while the inputs generator runs over
    /// them: written from its caller, the inputs generator, which adds one entry per generated
    /// action when it is given such a collection.
    /// </summary>
    internal class ColumnInputActions
    {
        private readonly List<ColumnInputAction> _actions = new List<ColumnInputAction>();

        internal void AddColumnInputAction(ColumnInputAction action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _actions.Add(action);
        }
    }
}
