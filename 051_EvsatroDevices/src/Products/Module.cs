/*
 * Describes a hardware module as a product with rack, slot, slot size and current consumption,
 * given directly or read from a device object in the project. The device constructor first looks
 * for configuration data stored for the object. Failing that, it reads Profibus slave parameters
 * from the device's own connectors, or Profibus module parameters from its parent's module
 * configuration array. The stored project handle and GUID let MetaObject reload the object later,
 * and modules sort by rack, then slot, then name.
 */
namespace Evsatro.Devices.Products
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CdsObjectsHelper.Devices;
    using CodeBase;
    using CodeBase.Extensions;
    using Devices.Configurations.Helpers;

    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "TODO: Fix and remove this when possible.")]
    public class Module : Product
    {
        /// <summary>
        /// Connector parameter IDs read by the device constructor: the first two on a Profibus
        /// slave's own connectors, the third on the parent of a Profibus module.
        /// </summary>
        private const long SlaveConsumptionParameterId = 2231369728L;
        private const long SlaveSlotSizeParameterId = 2231369729L;
        private const long ModuleConfigParameterId = 2147487760L;

        /// <summary>
        /// Project handle and GUID stay 0 and Guid.Empty for every name-based constructor except
        /// the eight-argument one, and MetaObject then returns null.
        /// </summary>
        private readonly int _projectHandle;
        private readonly Guid _objectGuid;
        private int _rackNumber;
        private int _consumption;
        private int _slotNumber;
        private int _slotSize;
        private string _slotText;

        /// <summary>
        /// Name and description come from the order number and description, then location and
        /// consumption are filled from the first source that applies; anything no branch sets stays
        /// 0.
        /// </summary>
        public Module(IDeviceObject device)
            : this(device.DeviceInfo.OrderNumber, device.DeviceInfo.Description)
        {
            this._projectHandle = device.MetaObject.ProjectHandle;
            this._objectGuid = device.MetaObject.ObjectGuid;

            // Stored configuration data wins: consumption from the data, slot size from the
            // matching shape controller's Slots, and rack and slot only when the module sits in a
            // rack.
            if (DeviceData.Configuration.FindDevice(this._objectGuid, this._projectHandle) is DeviceData.DevicesBase.ModuleDataBase moduleData)
            {
                var shapeController = DeviceBuilder.FindDevice(moduleData) as ShapeControllers.DevicesBase.ModuleBase;

                this._consumption = moduleData.CurrentConsumption;
                this._slotSize = (int)shapeController.Slots;

                if (moduleData.Rack != null)
                {
                    this._rackNumber = moduleData.Rack.Number;
                    this._slotNumber = moduleData.RackSlot;
                }
            }
            else
            {
                // Slave: scan the device's connectors. An unparsable value falls back to 0
                // consumption or 2 slots, while a missing parameter leaves the field as is, so a
                // later connector can still fill it.
                if (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories))
                {
                    foreach (IConnector connector in device.Connectors)
                    {
                        var consumptionParam = ParameterHelper.GetConnectorParameter(SlaveConsumptionParameterId, connector) as IParameter15;
                        var slotSizeParam = ParameterHelper.GetConnectorParameter(SlaveSlotSizeParameterId, connector) as IParameter15;

                        if (consumptionParam != null && !int.TryParse(consumptionParam.Value, out this._consumption))
                        {
                            this._consumption = 0;
                        }

                        if (slotSizeParam != null && !int.TryParse(slotSizeParam.Value, out this._slotSize))
                        {
                            this._slotSize = 2;
                        }

                        // Stop only when one connector carried both parameters; otherwise keep
                        // scanning, and later connectors may overwrite earlier values.
                        if (consumptionParam != null && slotSizeParam != null)
                        {
                            break;
                        }
                    }
                }
                else if (ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories))
                {
                    IDeviceObject moduleParentObject = CoDeSysDeviceHelper.GetDevice(this._projectHandle, device.MetaObject.ParentObjectGuid);
                    if (moduleParentObject != null)
                    {
                        foreach (IConnector connector in moduleParentObject.Connectors)
                        {
                            // Only the first connector holding the configuration parameter is
                            // used; without an entry with sub-elements for this order number, both
                            // fields stay 0.
                            if (ParameterHelper.GetConnectorParameter(ModuleConfigParameterId, connector) is IParameter15 modConfigArrayParam)
                            {
                                if (!modConfigArrayParam.HasSubElements
                                    || !modConfigArrayParam.SubElements[device.DeviceInfo.OrderNumber].HasSubElements)
                                {
                                    break;
                                }

                                if (!int.TryParse(modConfigArrayParam.SubElements[device.DeviceInfo.OrderNumber].SubElements["CurrentConsumption"].Value, out this._consumption))
                                {
                                    this._consumption = 0;
                                }

                                // The parsed consumption is stored negated, e.g. "150" becomes
                                // -150; an unparsable value stays 0.
                                this._consumption = -this._consumption;

                                // An unparsable slot size falls back to 1 slot here, not 2 as for
                                // a slave.
                                if (!int.TryParse(modConfigArrayParam.SubElements[device.DeviceInfo.OrderNumber].SubElements["SlotSize"].Value, out this._slotSize))
                                {
                                    this._slotSize = 1;
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Slot number stays 0 with this constructor, so SlotText comes from the given slot text
        /// unless it is blank.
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

        public int ProjectHandle
        {
            get { return this._projectHandle; }
        }

        public Guid ObjectGuid
        {
            get { return this._objectGuid; }
        }

        public IMetaObject MetaObject
        {
            get
            {
                // Fetches the object afresh on each call.
                return this._objectGuid == Guid.Empty ? null : AP.Deps.ObjectMgr.GetObjectToRead(this._projectHandle, this._objectGuid);
            }
        }

        public int RackNumber
        {
            get
            {
                return this._rackNumber;
            }
        }

        public int Consumption
        {
            get
            {
                return this._consumption;
            }
        }

        public int SlotNumber
        {
            get
            {
                return this._slotNumber;
            }
        }

        /// <summary>
        /// Two-character label padded with '0' on the left: non-blank slot text wins, e.g. "A"
        /// gives "0A"; otherwise slot 3 gives "03" and 12 stays "12". Longer values are not cut.
        /// </summary>
        public string SlotText
        {
            get
            {
                return string.IsNullOrWhiteSpace(this._slotText)
                    ? this._slotNumber.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                    : this._slotText.PadLeft(2, '0');
            }
        }

        public int SlotSize
        {
            get
            {
                return this._slotSize;
            }
        }

        /// <summary>
        /// Rack decides first, slot number only on equal racks, then ordinal name; e.g. rack 1 slot
        /// 5 sorts before rack 2 slot 1.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public static int CompareByRackSlotAndName(Module moduleA, Module moduleB)
        {
            int rackResult = moduleA.RackNumber.CompareTo(moduleB.RackNumber);
            int slotResult = moduleA.SlotNumber.CompareTo(moduleB.SlotNumber);

            if (rackResult != 0)
            {
                return rackResult;
            }

            if (slotResult != 0)
            {
                return slotResult;
            }

            return CompareByName(moduleA, moduleB);
        }

        /// <summary>
        /// Slot size and slot text are not part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            Module module = obj as Module;

            return module != null
                && base.Equals(module)
                && this._projectHandle == module._projectHandle
                && this._objectGuid == module._objectGuid
                && this._consumption == module._consumption
                && this._rackNumber == module._rackNumber
                && this._slotNumber == module._slotNumber;
        }

        /// <summary>
        /// Combines exactly the fields Equals compares, so equal modules hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            return (((((unchecked(17 * 23) + base.GetHashCode()) * 23 + this._projectHandle.GetHashCode()) * 23 + this._objectGuid.GetHashCode()) * 23 + this._consumption.GetHashCode()) * 23 + this._rackNumber.GetHashCode()) * 23 + this._slotNumber.GetHashCode();
        }
    }
}
