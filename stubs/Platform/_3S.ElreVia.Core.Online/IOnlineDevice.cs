// Stand-in for the host platform: the online connection to a device.
namespace _3S.ElreVia.Core.Online
{

    public interface IOnlineDevice
    {
    }

    public interface IOnlineDevice3 : IOnlineDevice
    {
        void SharedConnect(object oKey);

        void SharedDisconnect(object oKey);

        void WriteVariables(IOnlineVarRef[] varRefs);
    }
}
