// Stand-in for the host platform: the parameters a located address names. What the host answers for a found one (the
// parameter's module type, instance, offset and size in the device's I/O image) no stand-in device holds, and no file
// says how such an address names a parameter, so every located address reads as not found in the project.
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
