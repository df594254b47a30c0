// Stand-in for the host platform: the request to set the operating state of a slave.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public class ETCopModeCommand
    {
    }
}
