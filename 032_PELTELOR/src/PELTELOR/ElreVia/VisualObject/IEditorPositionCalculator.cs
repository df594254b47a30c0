using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Packs the index of a list entry into an editor position of the list, and unpacks it.</summary>
    public interface IEditorPositionCalculator
    {
        /// <summary>The position of the entry of that index in the list the position names.</summary>
        EEditorPosition CalculateEditorPosition(EEditorPosition position, int iIndex);

        /// <summary>The list's position a calculated position names, with the entry's index (-1 for a position of no entry).</summary>
        EEditorPosition DetermineEditorPosition(EEditorPosition position, ref int iIndex);
    }
}
