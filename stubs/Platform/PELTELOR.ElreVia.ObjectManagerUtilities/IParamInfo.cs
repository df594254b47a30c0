// Stand-in for the host platform: what the I/O configuration tells of the parameter a located address names.
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    public interface IParamInfo
    {
        EParamState State { get; }

        uint ParameterId { get; }

        uint ModuleType { get; }

        uint Instance { get; }

        uint Offset { get; }

        byte Size { get; }

        TypeClass Clazz { get; }
    }
}
