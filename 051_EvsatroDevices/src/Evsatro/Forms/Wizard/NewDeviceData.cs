/*
 * Carries a chosen device identification and a name together as one pair; the constructor sets
 * both, and neither can change afterwards.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.Forms.Wizard
{
    public class NewDeviceData
    {
        public NewDeviceData(IDeviceIdentification deviceIdentification, string name)
        {
            DeviceIdentification = deviceIdentification;
            Name = name;
        }

        public IDeviceIdentification DeviceIdentification { get; private set; }
        public string Name { get; private set; }
    }
}
