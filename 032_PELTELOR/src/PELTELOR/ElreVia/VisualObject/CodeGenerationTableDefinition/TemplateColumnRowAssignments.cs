using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>The statements of one table row's template column dynamics, in the order they were added.</summary>
    internal sealed class TemplateColumnRowAssignments : List<string>
    {
    }
}
