// Stand-in for the host platform: the kinds of EtherCAT online services a master runs for a slave.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public enum ETCOnlineServiceType
    {
        OnlServWriteAliasAddress,
        OnlServSetSlaveOpMode,
        OnlServFoEDownload,
        OnlServFoEUpload,
        OnlServEEpromWrite,
        OnlServEEpromRead
    }
}
