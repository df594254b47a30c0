// Stand-in for the host platform: the monitoring of a watch. No device answers watches here, so a
// resumed watch stays reading and has no value.
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef
    {
        public VarRefState State { get; private set; } = VarRefState.PreparingInitialValue;

        public object Value => null;

        public IExpression Expression => null;

        public void ResumeMonitoring()
        {
            State = VarRefState.ReadingValue;
        }

        public void SuspendMonitoring()
        {
        }
    }
}
