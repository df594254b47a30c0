/*
 * Holds one module chosen in the wizard: its device description, an optional network type, a name
 * and a slot.
 */
using System;
using _3S.ElreVia.DeviceObject;
using NextoSet;

namespace Evsatro.DiagramEditor.Wizard
{
    public class WizardModule
    {
        public IDeviceDescription DeviceDescription { get; set; }
		public Nullable<NetworkType> NetworkType { get; set; }
		public string DeviceName { get; set; }
        public int Slot { get; set; }

        /// <summary>
        /// A slot of -1 is the default when none is given, and this constructor leaves the network
        /// type null.
        /// </summary>
        public WizardModule(IDeviceDescription deviceDescription, int slot = -1)
            : this(deviceDescription, null, slot)
        {
        }

		public WizardModule(IDeviceDescription deviceDescription, NetworkType? networkType, int slot = -1)
        {
            DeviceDescription = deviceDescription;
            NetworkType = networkType;
            Slot = slot;
        }

		public override string ToString()
		{
			// ToString reads the device info name, so DeviceDescription must be set.
			return DeviceDescription.DeviceInfo.Name;
		}
	}
}
