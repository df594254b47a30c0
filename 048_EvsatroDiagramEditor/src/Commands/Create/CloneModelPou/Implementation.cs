using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Commands.Create.CloneModelPou
{
    /// <summary>
    /// One entry of the JSON template that CreatePousFromTemplateCommand reads from a declaration:
    /// the templates whose POUs it creates.
    /// </summary>
    public class Implementation
    {
        public List<Template> Template { get; set; }
    }
}
