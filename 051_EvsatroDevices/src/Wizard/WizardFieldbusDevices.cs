using System.Collections.Generic;
using Evsatro.Forms.Wizard;

namespace Evsatro.Devices.Wizard
{
    /// <summary>
    /// The fieldbus devices the wizard adds, one list per CPU interface.
    /// </summary>
    public class WizardFieldbusDevices
    {
        public List<NewDeviceData> COM2 { get; } = new List<NewDeviceData>();

        public List<NewDeviceData> COM3 { get; } = new List<NewDeviceData>();

        public List<NewDeviceData> LANA { get; } = new List<NewDeviceData>();

        public List<NewDeviceData> LANB { get; } = new List<NewDeviceData>();

        public List<NewDeviceData> CANBus { get; } = new List<NewDeviceData>();
    }
}
