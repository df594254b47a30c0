/*
 * Base for UI Automation fragments whose children are a sequence of visual elements. It keeps the
 * sequence, wraps its first or last entry in a new VisualElemUIAProvider parented to this
 * provider, and maps an element back to its position, which subclasses use for sibling navigation
 * and ids.
 */
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.VisualElem;
using System.Collections.Generic;
using System.Windows.Automation.Provider;
using System.Linq;


namespace PELTELOR.ElreVia.VisualEditor
{
    [System.Runtime.InteropServices.ComVisible(true)]
    internal abstract class AbstractElemListFragmentProvider : AbstractFragmentProvider
    {
        internal readonly IEnumerable<IVisualElem> _elems;

        protected AbstractElemListFragmentProvider(IEnumerable<IVisualElem> elems, IRawElementProviderFragment fragment) :
            base(fragment, fragment.FragmentRoot)
        {
            _elems = elems;
        }

        /// <summary>
        /// Walks the sequence comparing references and returns the zero-based position of the first
        /// match; an element not in the sequence throws ArgumentException.
        /// </summary>
        internal int Index(IVisualElem elem)
        {
            int idx = 0;
            foreach (IVisualElem e in _elems)
            {
                if (e == elem)
                {
                    return idx;
                }
                idx++;
            }
            throw new System.ArgumentException("Unexpected element", "elem");
        }

        /// <summary>
        /// An empty sequence yields null, meaning this node has no children.
        /// </summary>
        protected override IRawElementProviderFragment GetFirstChild()
        {
            if (_elems.Any())
            {
                return new VisualElemUIAProvider(_elems.First(), this);
            }
            else
            {
                return null;
            }
        }

        protected override IRawElementProviderFragment GetLastChild()
        {
            if (_elems.Any())
            {
                return new VisualElemUIAProvider(_elems.Last(), this);
            }
            else
            {
                return null;
            }
        }

    }
}
