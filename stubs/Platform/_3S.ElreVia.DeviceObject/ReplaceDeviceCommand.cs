// Stand-in for the host platform: the command that replaces a device of a project by another
// installed description (the device tree's "replace device"); the object keeps its place and guid.
// Batch arguments: project handle, device type, id, version, device object guid.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}")]
    public class ReplaceDeviceCommand : UpdateDeviceCommand
    {
        public ReplaceDeviceCommand()
            : base(new[] { "device", "replace" }, "Replace Device", "Replaces a device of the project by another installed description.", 1, 4)
        {
        }
    }
}
