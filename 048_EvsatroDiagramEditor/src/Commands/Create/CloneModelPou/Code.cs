using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Commands.Create.CloneModelPou
{
    /// <summary>
    /// A line of the template's implementation, appended once for each set of replacement values.
    /// </summary>
    public class Code
    {
        public List<string> Find { get; set; }

        public int Line { get; set; }

        public List<List<string>> Replace { get; set; }
    }
}
