// Stand-in for the host platform: the parameters a located address names. The stand-in's devices map no parameter
// to an address, so a located address is found in no device of the project.
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    [TypeGuid("{352C5672-4B3F-4768-A3F9-C114027F5870}")]
    public class ParamHelper : IParamHelper
    {
        public bool IsParamLoc(string stVariable)
        {
            return stVariable != null && stVariable.TrimStart().StartsWith("%");
        }

        public IParamInfo GetParamInfo(string stVariable)
        {
            return new ParamInfo();
        }

        public string VisibleName(string stVariable, bool bWithDevice)
        {
            return stVariable;
        }

        private sealed class ParamInfo : IParamInfo
        {
            public EParamState State => EParamState.NotFoundInProject;
            public uint ParameterId => 0;
            public uint ModuleType => 0;
            public uint Instance => 0;
            public uint Offset => 0;
            public byte Size => 0;
            public TypeClass Clazz => TypeClass.Nothing;
        }
    }
}
