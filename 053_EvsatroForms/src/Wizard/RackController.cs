using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// The slots of the racks as the wizard's pages fill them: setting the slot count starts an
    /// empty first rack; the new-project and network-expansion pages then place their modules in
    /// the next free slots, and the I/O page places its modules in the slots it computed. A module
    /// taking several slots stands in each of them; a free slot holds null.
    /// </summary>
    public static class RackController
    {
        private static uint _numberOfRackSlots;
        private static int _lastSpecificSlot = -1;

        /// <summary>
        /// Gets the racks, the first one first, each an array of its slots.
        /// </summary>
        public static List<IDeviceIdentification[]> Racks { get; } = new List<IDeviceIdentification[]> { new IDeviceIdentification[0] };

        /// <summary>
        /// Gets the first slot of the first rack after the modules placed one after the other.
        /// </summary>
        public static int CurrentSlot { get; private set; }

        /// <summary>
        /// Gets or sets the slot count of a rack; setting it empties the racks.
        /// </summary>
        public static uint NumberOfRackSlots
        {
            get => _numberOfRackSlots;
            set
            {
                _numberOfRackSlots = value;
                Racks.Clear();
                Racks.Add(new IDeviceIdentification[value]);
                CurrentSlot = 0;
                _lastSpecificSlot = -1;
            }
        }

        /// <summary>
        /// Places a module in the next free slots of the first rack.
        /// </summary>
        public static void SetUsedSlot(IDeviceIdentification deviceIdentification, int slotSize)
        {
            Place(Racks[0], deviceIdentification, CurrentSlot, slotSize);
            CurrentSlot += slotSize;
        }

        /// <summary>
        /// Places a module, with its slot count, in the next free slots of the first rack.
        /// </summary>
        public static void SetUsedSlot(ModuleInformations module)
        {
            SetUsedSlot(module.DeviceIdentification, module.NumberOfModuleSlots);
        }

        /// <summary>
        /// Places a module in the given slot; a slot lower than the one placed before starts the
        /// next rack.
        /// </summary>
        public static void SetUsedSpecificSlot(ModuleInformations module, int slot)
        {
            if (slot <= _lastSpecificSlot)
            {
                Racks.Add(new IDeviceIdentification[_numberOfRackSlots]);
            }

            _lastSpecificSlot = slot;
            Place(Racks[Racks.Count - 1], module.DeviceIdentification, slot, module.NumberOfModuleSlots);
        }

        private static void Place(IDeviceIdentification[] rack, IDeviceIdentification deviceIdentification, int slot, int slotSize)
        {
            for (int i = slot; i < slot + slotSize && i < rack.Length; i++)
            {
                if (i >= 0)
                {
                    rack[i] = deviceIdentification;
                }
            }
        }
    }
}
