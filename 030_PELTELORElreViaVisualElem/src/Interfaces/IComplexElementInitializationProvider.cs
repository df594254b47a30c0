using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Writes the function block that initializes one complex element (table, trace, trend, alarm
    /// table, XY chart) of a visualisation; the code generation finds it by the element's GUID.
    /// </summary>
    public interface IComplexElementInitializationProvider
    {
        /// <summary>
        /// Hands over the visualisation, the element, the data the element's code generation gives
        /// for it, the name of the function block and whether it is the implicit one.
        /// </summary>
        void Initialize(IMetaObject moVisu, IVisualElem elem, object initData, string stFbName, bool bImplicit);

        string GenerateInitFbDeclaration();

        string GenerateInitFbInitializeDeclaration(string stMethodName, bool bImplicit);

        string GenerateInitFbInitializeImplementation(string stMethodName, bool bImplicit);
    }
}
