using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Commands.Create.CloneModelPou
{
    /// <summary>
    /// Variable declarations of a new POU, each declared once for each set of replacement values.
    /// </summary>
    public class Declaration
    {
        public List<string> Find { get; set; }

        public List<string> Variable { get; set; }

        public List<List<string>> Replace { get; set; }
    }
}
