/*
 * Builds a flat list of the visual elements of a VisualObject, chosen by the EVisualElemType flags
 * passed in. Top-level elements are added only when SearchableTopLevel is set. Fill then recurses
 * depth-first into nested elements (Searchable flag) and sub-elements (InUse flag), adding each
 * child before that child's own children.
 */
using System.Collections.Generic;

using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// This class provides an enumeration of <see cref="IVisualElem"/> of a given <see cref="VisualObject"/>
    /// </summary>
    internal sealed class VisualElemEnumerable : List<IVisualElem>
    {
        internal VisualElemEnumerable(VisualObject vo, EVisualElemType whichElems)
        {
            foreach (IVisualElem element in vo.VisualElemList)
            {
                if ((EVisualElemType.SearchableTopLevel & whichElems) != 0)
                    Add(element);
                // Fill runs for every top-level element, even one that was not added, so its
                // descendants can appear without it.
                Fill(element, whichElems);
            }
        }
        private void Fill(IVisualElem elem, EVisualElemType whichElems)
        {
            if ((EVisualElemType.Searchable & whichElems) != 0)
            {
                if (elem is IVisualElem5 ve5)
                {
                    IVisualElem[] flatSubs = ve5.NestedElements;
                    if (flatSubs != null)
                    {
                        foreach (IVisualElem sub in flatSubs)
                        {
                            Add(sub);
                            Fill(sub, whichElems);
                        }
                    }
                }
            }
            // The two checks are independent, so with both flags set an element that implements
            // both interfaces contributes from both sources, and nothing removes duplicates.
            if ((EVisualElemType.InUse & whichElems) != 0)
            {
                if (elem is IVisualElem8  veFlatSub)
                {
                    IVisualElemList flatSubs = veFlatSub.GetSubElements();
                    if (flatSubs != null)
                    {
                        foreach (IVisualElem sub in flatSubs)
                        {
                            Add(sub);
                            Fill(sub, whichElems);
                        }
                    }
                }
            }
        }
    }
}
