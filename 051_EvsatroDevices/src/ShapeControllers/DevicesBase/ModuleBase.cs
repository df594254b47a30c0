using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CodeBase.Utils;
using DevicesShapeControllers.DevicesBase;
using ShapeMakerManager.Wrappers;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Utilities;
using IDeviceObject = _3S.ElreVia.DeviceObject.IDeviceObject;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base class for all Nexto Modules.
    /// </summary>
    public abstract class ModuleBase : DeviceBase, IModuleBase, IHasFamily
    {
        /// <summary>
        /// The Connectors section name.
        /// </summary>
        private const string ConnectorsSectionName = "Connectors";

        /// <summary>
        /// The number of slots this module occupies.
        /// </summary>
        private uint _slots;

        /// <summary>
        /// Nexto or Jet family.
        /// </summary>
        private Guid _family;

        /// <summary>
        /// Key is the asm reference to the device, Value is the device object itself.
        /// </summary>
        private static Dictionary<string, IDeviceObject> _deviceObjectSingletons = new Dictionary<string, IDeviceObject>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleBase"/> class.
        /// </summary>
        /// <param name="deviceCategories">Array of categories describing this device.</param>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        /// <param name="slots">The number of slots this module occupies.</param>
        /// <param name="family">The Module family.</param>
        protected ModuleBase(int[] deviceCategories, string name, string description, uint slots, Guid family)
            : base(deviceCategories, name, description)
        {
            // slots is unsigned, so zero is the only value this rejects.
            if (slots < 1)
            {
                throw new ArgumentOutOfRangeException("slots", "The Module should have at least one slot");
            }

            _slots = slots;
            _family = family;

            // This replaces the bitmap set by DeviceBase with one drawn for this slot count and
            // family.
            DeviceBitmap = DeviceCategories.ToBitmap(Categories, (int)Slots, _family);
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
        public ModuleDataBase ModuleData
        {
            get
            {
                return Data as ModuleDataBase;
            }
        }

        /// <summary>
        /// Gets information about the module.
        /// </summary>
        public override DeviceDataBase Data
        {
            get
            {
                return base.Data;
            }

            internal set
            {
                // The base value must be stored first, because ModuleData reads it back to decide
                // which signal to show.
                base.Data = value;

                // A module with no data or no rack shows the disconnected signal. Either branch
                // also creates the shape wrapper if none exists yet.
                if (ModuleData == null || ModuleData.Rack == null)
                {
                    DrawDisconnectedSignal();
                }
                else
                {
                    RemoveDisconnectedSignal();
                }
            }
        }

        /// <summary>
        /// Gets the Shape Wrapper.
        /// </summary>
        public new IModuleShapeWrapper ShapeWrapper
        {
            get
            {
                return (IModuleShapeWrapper)base.ShapeWrapper;
            }
        }

        /// <summary>
        /// Gets the Weldera Order Number.
        /// </summary>
        public string OrderNumber
        {
            get
            {
                // Null when no device object can be made, for example while DeviceVersion is still
                // empty.
                return SingletonDeviceObject?.DeviceInfo.OrderNumber;
            }
        }

        private IDeviceObject SingletonDeviceObject
        {
            get
            {
                // There is one device object per concrete type, shared by every instance of that
                // type. The first instance that has a version decides the type, ID and version
                // used to create it.
                var deviceName = GetType().FullName;
                if (!_deviceObjectSingletons.ContainsKey(deviceName))
                {
                    // Register a singleton instance of the given device type in order to retrieve the Order Number.
                    if (string.IsNullOrEmpty(DeviceVersion))
                    {
                        // Nothing is cached when there is no version, so a later call, made after
                        // DeviceVersion is set, can still create the object.
                        return null;
                    }

                    var dev = AP.Deps.DeviceHelper.CreateDevice(DeviceType, DeviceId, DeviceVersion);
                    _deviceObjectSingletons.Add(deviceName, dev);
                }

                return _deviceObjectSingletons[deviceName];
            }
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
        /// Gets the image to be displayed when the Device is selected from the Library.
        /// </summary>
        /// <returns>The Bitmap to be diplayed when selected.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This rule does not apply here.")]
        public override Bitmap GetDeviceIconForLibrary()
        {
            Bitmap deviceIcon;
            Graphics gfx;
            Point delta, thumbSize;
            // The dashed rectangle uses the category color and lies on the one-pixel edge left
            // around the thumbnail.
            InternalGetDeviceIconForLibrary(DeviceBitmap, out deviceIcon, out gfx, out delta, out thumbSize);
            var pen = new Pen(DeviceCategories.ToColor(Categories), 1);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            gfx.DrawRectangle(pen, delta.X, delta.Y, thumbSize.X - 1, thumbSize.Y - 1);

            return deviceIcon;
        }

        /// <summary>
        /// Draws the disconnected Signal (needed when the module isn't inside a rack).
        /// </summary>
        public void DrawDisconnectedSignal()
        {
            ShapeWrapper.DrawDisconnectedSignal();
        }

        /// <summary>
        /// Removes the disconnected Signal (needed when the module was inside a rack).
        /// </summary>
        public void RemoveDisconnectedSignal()
        {
            ShapeWrapper.RemoveDisconnectedSignal();
        }

        /// <summary>
        /// Gets all the Module Connectors.
        /// </summary>
        /// <returns>A collection of (name, order, type) elements.</returns>
        public IEnumerable<ValueTuple<string, byte, byte>> GetConnectors()
        {
            // This method is an iterator, so none of it runs until the result is enumerated.
            // Without a device object it yields nothing.
            if (SingletonDeviceObject != null)
            {
                var masterTool = ParameterHelper.GetMasterToolConnector(SingletonDeviceObject);

                var connectersSection = masterTool != null
                    ? (masterTool.HostParameterSet as IParameterSet2).GetTopLevelSections().FindSection(ConnectorsSectionName)
                    : null;

                // The result is also empty when no master tool connector exists.
                if (connectersSection == null)
                {
                    yield break;
                }

                // All host parameters are scanned, and only those whose section name matches
                // exactly, ordinal, are kept.
                foreach (IParameter item in masterTool.HostParameterSet)
                {
                    if (item.Section == null ||
                        !item.Section.Name.Equals(connectersSection.Name, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    var name = item.VisibleName;

                    // Order and Type must be plain integers from 0 to 255. Any other value throws
                    // during enumeration, after earlier connectors have already been yielded.
                    var order = byte.Parse(item["Order"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                    var type = byte.Parse(item["Type"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                    yield return (name, order, type);
                }
            }
        }

        /// <summary>
        /// Gets the border color.
        /// </summary>
        /// <returns>The color.</returns>
        public Color GetBorderColor()
        {
            return DeviceCategories.ToColor(Categories);
        }

        /// <summary>
        /// Check if this is a IO module.
        /// </summary>
        /// <returns>True if this is a digital module.</returns>
        public bool IsIoModule()
        {
            // This checks the expanded category list, so a device whose category has 41000 among
            // its ancestors also counts.
            return GetIsCategory(41000);
        }

        /// <summary>
        /// Check if the device can be connected to another device.
        /// </summary>
        /// <param name="deviceBase">Destination Device.</param>
        /// <returns>true if connection is possible.</returns>
        public override bool CanConnectTo(DeviceBase deviceBase)
        {
            if (!base.CanConnectTo(deviceBase))
            {
                return false;
            }

            // BusExpansionCableBase derives from CableBase, so its case must stay above the
            // CableBase case. Otherwise bus expansion cables would fall through to
            // CanConnectTo(CableBase).
            switch (deviceBase)
            {
                case RackBase rack:
                    // Module connecting to Rack.
                    return CanConnectTo(rack);
                // Only this module's own data must implement IBusExpansion; the cable's data is
                // not checked here.
                case var _ when deviceBase is BusExpansionCableBase:
                    // Module connecting to a Bus Expansion Cable.
                    return Data is IBusExpansion;
                case CableBase cable:
                    // Module connecting to another Cable.
                    return CanConnectTo(cable);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if the device can be connected to a given cable.
        /// </summary>
        /// <param name="cableBase">Destination Device.</param>
        /// <returns>true if connection is possible.</returns>
        public virtual bool CanConnectTo(CableBase cableBase)
        {
            // Modules reject plain cables unless a subclass overrides this.
            return false;
        }

        /// <summary>
        /// Check if the module can be connected to a given rack.
        /// </summary>
        /// <param name="rackBase">Destination Device.</param>
        /// <returns>true if connection is possible.</returns>
        public bool CanConnectTo(RackBase rackBase)
        {
            if (rackBase == null)
            {
                return false;
            }

            var family = rackBase.Family;

            // The same family always fits; otherwise only Nexto and Jet modules fit a Nexto-family
            // rack. For example, a Jet module on a Nexto rack is allowed, but a Nexto module on a
            // Jet rack is not.
            var sameFamily = family == Family;

            // Nexto and Jet modules can be connected to a Nexto Rack.
            var moduleFamily = family == DeviceCategories.NextoFamilyId;
            var nextoJet = Family == DeviceCategories.NextoFamilyId || Family == DeviceCategories.JetFamilyId;
            var connectedToNextoJetRack = moduleFamily && nextoJet;

            return sameFamily || connectedToNextoJetRack;
        }

        /// <summary>
        /// Connector type (the part of a port name before the first underscore, after the colon).
        /// </summary>
        protected internal enum ConnectorType : byte
        {
            In = 0,
            Out = 1,
            InOut = 2,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleBase"/> class in the modules category.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        /// <param name="slots">The number of slots this module occupies.</param>
        /// <param name="family">The Module family.</param>
        protected ModuleBase(string name, string description, uint slots, Guid family)
            : this(new int[] { DeviceCategories.ModulesCategory }, name, description, slots, family)
        {
        }
    }
}
