// Stand-in for the host platform: a data type as the builder parsed it from its IEC text; it
// writes itself as that text.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface ICompiledType : IType
    {
    }
}
