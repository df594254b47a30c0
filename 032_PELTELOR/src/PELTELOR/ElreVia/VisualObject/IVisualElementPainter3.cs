// Stand-in for the host platform: the element painter the host hands the visualisation editor (which asks it whether
// an element is drawn the same at every cycle). It stands in this part, not in stubs/Platform, as its members take the
// visualisation's own element and static buffer types.
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementPainter3
    {
        /// <summary>Prepares painting the elements of the object in the project.</summary>
        void Initialize(int nProjectHandle, System.Guid objectGuid);

        /// <summary>Paints the element into the static element buffer (where one is given), in the target's byte order,
        /// and tells whether the drawing is static (depends on no variable).</summary>
        void DrawElement(IVisualElem elem, bool bStatic, IStaticElementBuffer buffer, PELTELOR.ElreVia.Core.LanguageModel.ByteOrder byteOrder, out bool bIsStaticElement);
    }
}
