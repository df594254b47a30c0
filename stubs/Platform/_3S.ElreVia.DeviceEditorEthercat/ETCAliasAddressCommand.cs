// Stand-in for the host platform: the request to write the alias address of a slave.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public class ETCAliasAddressCommand
    {
        public ushort AliasAddress;

        public bool AutoIncrementAddress;
    }
}
