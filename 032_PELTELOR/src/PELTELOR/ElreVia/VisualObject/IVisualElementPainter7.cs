// Stand-in for the host platform: the element painter the host hands the visualisation object.
// It stands in this part, not in stubs/Platform, as its members take the visualisation's own
// element and static buffer types.
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementPainter7 : IVisualElementPainter3
    {
        /// <summary>Prepares painting the elements of the object in the project, with the namespace of its application.</summary>
        void Initialize(int nProjectHandle, System.Guid objectGuid, string stNamespace);

        /// <summary>As above; for code generation with the project handle and guid of the application the code is generated for.</summary>
        void Initialize(int nProjectHandle, System.Guid objectGuid, string stNamespace, bool bForCodeGeneration, int nProjectHandleMatchingApplGuid, System.Guid applicationGuid);

        /// <summary>Paints the element into the static element buffer, in the target's byte order.</summary>
        void DrawElement(IVisualElem elem, bool bStatic, IStaticElementBuffer buffer, PELTELOR.ElreVia.Core.LanguageModel.ByteOrder byteOrder, ref bool bRefreshTagsForNonBinds);
    }
}
