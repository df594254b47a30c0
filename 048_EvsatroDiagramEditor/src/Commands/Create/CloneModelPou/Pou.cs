using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Commands.Create.CloneModelPou
{
    /// <summary>
    /// A POU made from a template: its name (folders before it, separated by '/'), the texts it
    /// replaces, its code lines, its declarations and the values that replace the found texts everywhere.
    /// </summary>
    public class Pou
    {
        public string Name { get; set; }

        public List<string> Find { get; set; }

        public List<Code> Code { get; set; }

        public List<Declaration> Declarations { get; set; }

        public List<string> ReplaceAll { get; set; }
    }
}
