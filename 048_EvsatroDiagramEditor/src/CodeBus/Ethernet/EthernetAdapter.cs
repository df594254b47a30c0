using CodeObject;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace CodeBus.Ethernet
{
    /// <summary>
    /// A controller's Ethernet adapter, the parent of the Ethernet fieldbus masters: any device of the adapter type (DeviceParameterHelper.EthernetAdapterType; no file names its ids).
    /// </summary>
    public static class EthernetAdapter
    {
        public static DeviceLook DeviceLook { get; } = new DeviceLook(identification => Devicer.IsDevice(identification, DeviceParameterHelper.EthernetAdapterType));
    }
}
