using System.Drawing;
using PELTELOR.ElreVia.ToolBox;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor's toolbox, drag and drop and drawing by mouse, the element creator of a
    /// toolbox item): the toolbox item of an installed element type, from which the editor makes an element.
    /// </summary>
    internal class VisualElemToolBoxItem : ITagToolBoxItem
    {
        private readonly IVisualElementIdentification _ident;

        internal VisualElemToolBoxItem(IVisualElementIdentification ident)
        {
            _ident = ident;
        }

        /// <summary>The element type's name as the toolbox shows it.</summary>
        public virtual string Name
        {
            get { return _ident.LocalizedName; }
        }

        public virtual Icon SmallIcon
        {
            get { return _ident.SmallIcon; }
        }

        /// <summary>The IEC type name an element of the item is made from.</summary>
        internal string TypeName
        {
            get { return _ident.TypeName; }
        }

        /// <summary>The name of the element's kind, by which the target says what is available.</summary>
        internal string ElementName
        {
            get { return _ident.ElementName; }
        }
    }
}
