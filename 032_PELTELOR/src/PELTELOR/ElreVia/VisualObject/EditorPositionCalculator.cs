using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The editor position calculator the visualization's dependency bag is handed: a list's position keeps its
    /// kind in the high 4 bits and the entry's index in the low 12.
    /// </summary>
    [TypeGuid("{DF6123DF-B1B6-4A36-A150-C6E6EFF886A8}")]
    public class EditorPositionCalculator : IEditorPositionCalculator
    {
        private const ushort INDEX_MASK = 0x0FFF;

        public EEditorPosition CalculateEditorPosition(EEditorPosition position, int iIndex)
        {
            return (EEditorPosition)(((ushort)position & ~INDEX_MASK) | (iIndex & INDEX_MASK));
        }

        public EEditorPosition DetermineEditorPosition(EEditorPosition position, ref int iIndex)
        {
            EEditorPosition kind = (EEditorPosition)((ushort)position & ~INDEX_MASK);
            iIndex = kind == EEditorPosition.None ? -1 : (ushort)position & INDEX_MASK;
            return kind;
        }
    }
}
