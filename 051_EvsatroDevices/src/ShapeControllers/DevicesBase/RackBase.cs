using System;
using System.Drawing;
using System.Globalization;
using DevicesShapeControllers.DevicesBase;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base class for all Nexto Racks.
    /// </summary>
    public abstract class RackBase : DeviceBase, IRackBase, IHasFamily
    {
        /// <summary>
        /// The number of slots this module occupies.
        /// </summary>
        private uint _slots;

        /// <summary>
        /// Nexto or Jet family.
        /// </summary>
        private Guid _family;

        /// <summary>
        /// Initializes a new instance of the <see cref="RackBase"/> class.
        /// For device that has the hard-code size.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        /// <param name="slots">The number of slots this module occupies.</param>
        /// <param name="currentConsumption">The Current Consumption of the rack in mA.</param>
        /// <param name="family">The rack family.</param>
        protected RackBase(string name, string description, uint slots, int currentConsumption, Guid family)
            : this(new[] { 49000 }, name, description, slots, currentConsumption, family)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RackBase"/> class.
        /// This is for racks that has the same size regardless.
        /// </summary>
        /// <param name="deviceCategories">Device categories.</param>
        /// <param name="name">Module name.</param>
        /// <param name="description">Module description.</param>
        /// <param name="slots">Number of slots.</param>
        /// <param name="currentConsumption">The Current Consumption of the rack in mA.</param>
        /// <param name="family">The rack family.</param>
        protected RackBase(int[] deviceCategories, string name, string description, uint slots, int currentConsumption, Guid family)
            : base(deviceCategories, name, description)
        {
            // slots is unsigned, so zero is the only value this rejects.
            if (slots < 1)
            {
                throw new ArgumentOutOfRangeException("slots", "The Rack should have at least one slot");
            }

            _slots = slots;
            _family = family;

            // This replaces the base bitmap. The slot count and family must be assigned before
            // this line because ToBitmap reads them.
            DeviceBitmap = DeviceCategories.ToBitmap(Categories, (int)Slots, _family);

            // The consumption is in mA and has no setter, so it is fixed at construction.
            CurrentConsumption = currentConsumption;
        }

        /// <summary>
        /// Gets the number of slots this module occupies.
        /// </summary>
        public uint Slots
        {
            get
            {
                return _slots;
            }
        }

        /// <summary>
        /// Gets the family this module belongs to.
        /// </summary>
        public Guid Family
        {
            get
            {
                return _family;
            }
        }

        /// <summary>
        /// Gets information about the module.
        /// </summary>
        public new RackDataBase Data
        {
            get
            {
                // This hides DeviceBase.Data. It returns null when no data is set or the data is
                // not a RackDataBase. Code that holds a DeviceBase reference sees the unconverted
                // value.
                return base.Data as RackDataBase;
            }
        }

        /// <summary>
        /// Gets a value indicating whether gets a value indicating whether the rack has Bus Expansion Support.
        /// </summary>
        public virtual bool HasBusExpansionSupport
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether gets a value indicating whether the rack has Hot-Swap Support.
        /// </summary>
        public virtual bool HasHotSwapSupport
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the rack has Bus Connectors.
        /// </summary>
        public virtual bool HasBusConnectors
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the Current consumption of the Rack.
        /// </summary>
        public int CurrentConsumption
        {
            get;
        }

        /// <summary>
        /// Gets the image to be displayed when the Device is selected from the Library.
        /// </summary>
        /// <returns>The Bitmap to be diplayed when selected.</returns>
        public sealed override Bitmap GetBackgroundImage()
        {
            return DeviceCategories.ToBitmap(Categories, (int)Slots, Family);
        }

        /// <summary>
        /// Connects the device to the rack on a certain Slot.
        /// </summary>
        /// <param name="device">The Device to be connected.</param>
        /// <param name="slot">The Slot where the device will be connected.</param>
        /// <param name="forceConnection">A flag that indicates if the connection should be forced.</param>
        /// <returns>True or false if the connection was made.</returns>
        public bool ConnectToSlot(DeviceBase device, int slot, bool forceConnection)
        {
            // Both the rack and the device must have data; if either is missing this throws
            // instead of returning false.
            if (Data == null)
            {
                throw new InvalidOperationException("The Rack does not have an associated DeviceData object.");
            }

            if (device.Data == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The Device {0} does not have an associated DeviceData object.", device.Name));
            }

            // Devices that are not modules take a single slot.
            int deviceSlotSize = 1;
            if (device is ModuleBase configurator)
            {
                deviceSlotSize = (int)configurator.Slots;
            }

            // The slot is one-based here and zero-based for the data, so slot 1 becomes index 0.
            // The checked subtraction throws OverflowException for int.MinValue.
            return Data.AddDevice(device.Data, checked(slot - 1), deviceSlotSize, forceConnection);
        }

        /// <summary>
        /// Disconnects a device from the rack.
        /// </summary>
        /// <param name="device">The device to be disconnected.</param>
        /// <returns>True if it was disconnected. False otherwise.</returns>
        public bool DisconnectDevice(DeviceBase device)
        {
            if (Data == null)
            {
                throw new InvalidOperationException("The Rack does not have an associated DeviceData object.");
            }

            if (device.Data == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The Device {0} does not have an associated DeviceData object.", device.Name));
            }

            return Data.RemoveDevice(device.Data);
        }

        /// <summary>
        /// Gets the image to be displayed when the Device is selected from the Library.
        /// </summary>
        /// <returns>The Bitmap to be diplayed when selected.</returns>
        public override Bitmap GetDeviceIconForLibrary()
        {
            Bitmap deviceIcon;
            Graphics gfx;
            Point delta, thumbSize;
            // The icon is always drawn as a 12-slot rack whatever Slots is, so all rack icons
            // share one layout.
            var deviceImage = DeviceCategories.ToBitmap(Categories, 12, _family);
            InternalGetDeviceIconForLibrary(deviceImage, out deviceIcon, out gfx, out delta, out thumbSize);

            return deviceIcon;
        }

        /// <summary>
        /// Updates the name of the modules.
        /// </summary>
        public void UpdateModuleNames()
        {
            // This requires Data and throws without it. Each module gets a new device object,
            // built from its data, only to refresh its name.
            foreach (var moduleData in Data.GetModules())
            {
                var module = DeviceBuilder.CreateDeviceFromData(moduleData);
                module.UpdateName();
            }
        }

        /// <summary>
        /// Check if the rack can be connected to a given module on a given slot.
        /// </summary>
        /// <param name="moduleBase">The Module to connect.</param>
        /// <param name="rackSlot">The rack Slot for connecting the module.</param>
        /// <returns>True if the connection is possible; False otherwise.</returns>
        public bool CanConnectTo(ModuleBase moduleBase, int rackSlot)
        {
            // The general compatibility check runs first, and the slot checks run only if it
            // passes.
            if (!CanConnectTo(moduleBase))
            {
                return false;
            }

            if (Data == null)
            {
                return false;
            }

            var numSlots = (int)moduleBase.Slots;

            var data = Data;
            // rackSlot is passed unchanged here, while ConnectToSlot subtracts one first. Both the
            // range check and the emptiness check must hold for every slot the module occupies.
            return data.AreSlotsContained(rackSlot, numSlots) && data.AreSlotsEmpty(rackSlot, numSlots);
        }
    }
}
