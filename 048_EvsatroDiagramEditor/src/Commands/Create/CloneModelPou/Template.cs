using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Commands.Create.CloneModelPou
{
    /// <summary>
    /// A template POU (by name; none means the selected POU), the texts its copies replace and the
    /// POUs made from it.
    /// </summary>
    public class Template
    {
        public string TemplatePou { get; set; }

        public List<string> Find { get; set; }

        public List<Pou> Pous { get; set; }
    }
}
