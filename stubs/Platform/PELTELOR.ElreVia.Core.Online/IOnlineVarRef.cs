// Stand-in for the host platform: an expression of an online application watched on the device, its state and value.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface IOnlineVarRef
    {
        VarRefState State { get; }

        object Value { get; }

        void ResumeMonitoring();

        void SuspendMonitoring();

        void Release();
    }
}
