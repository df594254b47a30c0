// Stand-in for the host platform: a watched variable of an online device.
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public enum VarRefState
    {
        PreparingInitialValue,
        ReadingValue,
        Good,
        Error
    }

    public interface IOnlineVarRef
    {
        VarRefState State { get; }

        object Value { get; }

        object PreparedValue { get; set; }

        IExpression Expression { get; }

        void ResumeMonitoring();

        void SuspendMonitoring();

        void Release();
    }
}
