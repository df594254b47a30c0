using System;
using System.Xml.Serialization;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Configurations.Helpers;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Evsatro.Devices.Products
{
    /// <summary>
    /// Describe a product.
    /// </summary>
    public class Module : Product
    {
        /// <summary>
        /// The handle of the project which this modul belongs to.
        /// </summary>
        private readonly int _projectHandle;

        /// <summary>
        /// The GUID of the connected device.
        /// </summary>
        private readonly Guid _objectGuid;

        /// <summary>
        /// Rack number where this module is contain into.
        /// </summary>
        private int _rackNumber;

        /// <summary>
        /// Current power consumption of this module.
        /// </summary>
        private int _consumption;

        /// <summary>
        /// Slot number in which rack where this module is connected into.
        /// </summary>
        private int _slotNumber;

        /// <summary>
        /// The number of slots used by this module.
        /// </summary>
        private int _slotSize;

        /// <summary>
        /// The custom slot text if any.
        /// </summary>
        private string _slotText;

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class, using the given <see cref="IDeviceObject"/>.
        /// </summary>
        /// <param name="device">The device which contains information about the module.</param>
        public Module(IDeviceObject device)
            : this(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description)
        {
            this._projectHandle = device.MetaObject.ProjectHandle;
            this._objectGuid = device.MetaObject.ObjectGuid;

            // There are three sources of data: the module's configuration data, Profibus slave
            // connector parameters, or the parent's parameter for a Profibus module. A device that
            // matches none keeps consumption and slot size at 0.
            ModuleDataBase data = Configuration.FindDevice(this._objectGuid, this._projectHandle) as ModuleDataBase;

            if (data != null)
            {
                var shapeController = DeviceBuilder.FindDevice(data) as ModuleBase;
                
                this._consumption = data.CurrentConsumption;
                this._slotSize = (int)shapeController.Slots;

                // Without a rack, the rack and slot numbers stay 0.
                if (data.Rack != null)
                {
                    this._rackNumber = data.Rack.Number;
                    this._slotNumber = data.RackSlot;
                }
            }
            else if (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories))
            {
                foreach (IConnector cn in device.Connectors)
                {
                    IParameter15 p = ParameterHelper.GetConnectorParameter(2231369728L, cn) as IParameter15;
                    IParameter15 b = ParameterHelper.GetConnectorParameter(2231369729L, cn) as IParameter15;

                    // An unparsable value falls back to 0 consumption or 2 slots. A missing
                    // parameter leaves the field unchanged, and the loop stops at the first
                    // connector that has both.
                    if (p != null && !int.TryParse(p.Value, out this._consumption))
                    {
                        this._consumption = 0;
                    }

                    if (b != null && !int.TryParse(b.Value, out this._slotSize))
                    {
                        this._slotSize = 2;
                    }

                    if (p != null && b != null)
                    {
                        break;
                    }
                }
            }
            else if (ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories))
            {
                IDeviceObject parentDevice = CoDeSysDeviceHelper.GetDevice(this._projectHandle, device.MetaObject.ParentObjectGuid);
                if (parentDevice != null)
                {
                    foreach (IConnector cnt2 in parentDevice.Connectors)
                    {
                        IParameter15 p = ParameterHelper.GetConnectorParameter(2147487760L, cnt2) as IParameter15;
                        if (p != null)
                        {
                            // Only the first connector that has the parameter is read, whether or
                            // not it has an entry for this order number.
                            if (!p.HasSubElements || !p.SubElements[device.DeviceInfo.OrderNumber].HasSubElements)
                            {
                                break;
                            }

                            if (!int.TryParse(p.SubElements[device.DeviceInfo.OrderNumber].SubElements["CurrentConsumption"].Value, out this._consumption))
                            {
                                this._consumption = 0;
                            }

                            // The parsed value is stored with its sign reversed, so "120" becomes
                            // -120.
                            this._consumption = -this._consumption;
                            if (!int.TryParse(p.SubElements[device.DeviceInfo.OrderNumber].SubElements["SlotSize"].Value, out this._slotSize))
                            {
                                this._slotSize = 1;
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Slot text is set but the slot number stays 0, so sorting by slot treats all modules
        /// built this way as slot 0.
        /// </summary>
        public Module(string name, string description, int rackNumber, string slotText, int slotSize, int consumption, Guid identifier, int projectHandle)
            : this(name, description, rackNumber, consumption)
        {
            this._projectHandle = projectHandle;
            this._objectGuid = identifier;
            this._slotText = slotText;
            this._slotSize = slotSize;
        }

        public Module(string name, string description, int rackNumber, int slotNumber, int consumption)
            : this(name, description, rackNumber, consumption)
        {
            this._slotNumber = slotNumber;
        }

        public Module(string name, string description, int rackNumber, int consumption) 
            : this(name, description)
        {
            this._rackNumber = rackNumber;
            this._consumption = consumption;
        }

        public Module(string name, string description) 
            : base(name, description)
        {
        }

        /// <summary>
        /// Gets the project's handle number.
        /// </summary>
        public int ProjectHandle
        {
            get { return this._projectHandle; }
        }

        /// <summary>
        /// Gets the Module's GUID.
        /// </summary>
        public Guid ObjectGuid
        {
            get { return this._objectGuid; }
        }

        /// <summary>
        /// Gets the MetaObject of the current module.
        /// </summary>
        public IMetaObject MetaObject
        {
            get
            {
                // Modules built only from name and values have an empty Guid and therefore no meta
                // object.
                if (this._objectGuid == Guid.Empty)
                {
                    return null;
                }

                return SystemInstances.ObjectMgr.GetObjectToRead(this._projectHandle, this._objectGuid);
            }
        }

        /// <summary>
        /// Gets the rack number.
        /// </summary>
        public int RackNumber
        {
            get { return this._rackNumber; }
        }

        /// <summary>
        /// Gets the consumption of the module.
        /// </summary>
        public int Consumption
        {
            get { return this._consumption; }
        }

        /// <summary>
        /// Gets the slot number.
        /// </summary>
        public int SlotNumber
        {
            get { return this._slotNumber; }
        }

        /// <summary>
        /// Gets the slot text if any, overiding <see cref="SlotNumber"/> and padding the output.
        /// </summary>
        public string SlotText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this._slotText))
                {
                    // Pads to at least two characters: slot 5 gives "05", text "A" gives "0A", and
                    // "123" is kept as it is.
                    return this._slotText.PadLeft(2, '0');
                }

                return this._slotNumber.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            }
        }

        /// <summary>
        /// Gets the number of slots used.
        /// </summary>
        public int SlotSize
        {
            get { return this._slotSize; }
        }

        /// <summary>
        /// Compare by Rack, Slot and Name.
        /// </summary>
        /// <param name="moduleA">First module to compare.</param>
        /// <param name="moduleB">Second module to compare.</param>
        /// <returns>-1, 0 or 1 indicating the result.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public static int CompareByRackSlotAndName(Module moduleA, Module moduleB)
        {
            // Orders by rack, then slot number, then the ordinal order number. Slot text is not
            // considered.
            int rackComparer = moduleA.RackNumber.CompareTo(moduleB.RackNumber);
            int slotComparer = moduleA.SlotNumber.CompareTo(moduleB.SlotNumber);

            if (rackComparer != 0)
            {
                return rackComparer;
            }
            else if (slotComparer != 0)
            {
                return slotComparer;
            }
            else
            {
                return Product.CompareByName(moduleA, moduleB);
            }
        }

        /// <summary>
        /// Check if two <see cref="Module"/> have the same properties values.
        /// </summary>
        /// <param name="obj">Product to compare with.</param>
        /// <returns><c>True</c> if sumbody has the same properties values.</returns>
        public override bool Equals(object obj)
        {
            Module other = obj as Module;

            if (other == null)
            {
                return false;
            }

            if (!base.Equals(other))
            {
                return false;
            }

            // Slot size and slot text are not part of equality.
            return this._projectHandle == other._projectHandle &&
                this._objectGuid == other._objectGuid &&
                this._consumption == other._consumption &&
                this._rackNumber == other._rackNumber &&
                this._slotNumber == other._slotNumber;
        }

        /// <summary>
        /// Get a hash code to identify the object.
        /// </summary>
        /// <returns>An identifier for the current item.</returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals, so equal modules hash alike. The arithmetic wraps
            // silently in the default unchecked context.
            int code = 17;
            code = (code * 23) + base.GetHashCode();
            code = (code * 23) + this._projectHandle.GetHashCode();
            code = (code * 23) + this._objectGuid.GetHashCode();
            code = (code * 23) + this._consumption.GetHashCode();

            code = (code * 23) + this._rackNumber.GetHashCode();
            code = (code * 23) + this._slotNumber.GetHashCode();
            return code;
        }
    }
}
