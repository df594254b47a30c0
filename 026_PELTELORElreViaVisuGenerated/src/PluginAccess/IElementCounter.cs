using System;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>Counts the elements a visual element stands for at most, with the screens of its frames and its nested elements.</summary>
    public interface IElementCounter
    {
        void Initialize(IVisualObjectSearchAlgorithms2 visualObjectSearchAlgorithms2);

        int CalculateMaximalElementCountInElement(IVisualElem elem, int nSearchingProjectHandle, Guid gdVisuSearchApplication);
    }
}
