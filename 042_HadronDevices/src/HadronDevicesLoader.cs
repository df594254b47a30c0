using _3S.ElreVia.Core.Components;

using Evsatro.Devices;

namespace Hadron.Devices
{
    /// <summary>
    /// Adds the Hadron devices of this assembly to the device registry when the platform creates its
    /// system instances, so the diagram editor finds them with the others.
    /// </summary>
    [TypeGuid("{30464384-33c3-4a56-b44a-9f74b2221b28}")]
    [SystemInterface("Hadron.Devices.HadronDevicesLoader")]
    public class HadronDevicesLoader
    {
        public HadronDevicesLoader()
        {
            // Added on creation, before the loaders that fill in the installed descriptions are told
            // that all system instances exist, so they find the Hadron devices too.
            DeviceBuilder.AddExternalAssembly(typeof(HadronDevicesLoader).Assembly);
        }
    }
}
