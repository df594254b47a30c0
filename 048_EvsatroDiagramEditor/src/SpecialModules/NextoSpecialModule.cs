/*
 * Recognizes the NX5001 Nexto module: a device identification counts as special only when
 * NextoModule.NX5001.IsDevice accepts it.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CodeObject;
using NextoVickie;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.SpecialModules
{
    [TypeGuid("{3789483D-B95C-4586-9E38-E592D4A8C666}")]
    public class NextoSpecialModule : INextoSpecialModule
    {
        public bool IsSpecialModule(IDeviceIdentification deviceIdentification)
            => NextoModule.NX5001.IsDevice(deviceIdentification);
    }
}
