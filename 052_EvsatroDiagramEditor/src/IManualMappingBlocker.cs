/*
 * Decides from device identification whether manual mapping is blocked.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor
{
    public interface IManualMappingBlocker
    {
        bool ShouldBlockManualMapping(IDeviceIdentification deviceIdentification);
    }
}
