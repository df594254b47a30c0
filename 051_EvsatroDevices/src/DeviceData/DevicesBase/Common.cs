namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeBase.Helper;
    using Configurations.Helpers;
    using Utilities;
    using Utilities.IecVar;
    using Utilities.Verification;
    using Verification;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Resources;
    using static _3S.ElreVia.Core.SystemInstances;

    /// <summary>
    /// Class of Module Mapping Channels
    /// </summary>
    public class ModuleMappingChannels
    {
        private const long NameAndCommentParameterId = 2231369732L;
        private const string TagsModuleNodeName = "module";
        private const string TagsInstanceAttName = "instance";
        private const string TagsProducerAttName = "producer";
        private const string TagsChannelNodeName = "channel";
        private const string TagsChannelNumberAttName = "number";
        private const string TagsChannelTagNodeName = "tag";
        private const string TagsChannelDescriptionNodeName = "description";

        /// <summary>
        /// XML document built once in the constructor: a "module" root with producer and instance
        /// attributes, then one "channel" element per exported entry in the order appended.
        /// </summary>
        private System.Xml.XmlDocument moduleChannels;

        /// <summary>
        /// Initializes a new instance of the ModuleMappingChannels class.
        /// </summary>
        /// <param name="device">device type IDeviceObject</param>
        public ModuleMappingChannels(IDeviceObject device)
        {
            this.moduleChannels = new System.Xml.XmlDocument();
            this.moduleChannels.AppendChild(this.moduleChannels.CreateElement(TagsModuleNodeName));
            XmlElement moduleNode = this.moduleChannels.DocumentElement;
            // Assumes the device is registered in the configuration; a null result throws on the
            // next line when ProducerID is read.
            DeviceDataBase deviceData = Configuration.FindDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle);
            moduleNode.Attributes.Append(this.moduleChannels.CreateAttribute(TagsProducerAttName));
            moduleNode.Attributes[TagsProducerAttName].Value = deviceData.ProducerID.ToString(CultureInfo.InvariantCulture);
            moduleNode.Attributes.Append(this.moduleChannels.CreateAttribute(TagsInstanceAttName));
            moduleNode.Attributes[TagsInstanceAttName].Value = deviceData.InstanceId.ToString(CultureInfo.InvariantCulture);

            // Add module name and comment.
            IConnector toolConnector = device.Connectors.Count > 0 ? device.Connectors[0] : null;
            // The name/comment parameter is read from the master tool connector, which may differ
            // from the first connector used below for I/O mapping.
            IParameter nameAndCommentParam = ParameterHelper.GetConnectorParameter(NameAndCommentParameterId, ParameterHelper.GetMasterToolConnector(device));
            // Module tag is cut to 24 characters, matching TagMaxLength used for channel tags;
            // e.g. a 30-character name keeps its first 24.
            string tagValue = device.MetaObject.Name.Length > 24 ? device.MetaObject.Name.Substring(0, 24) : device.MetaObject.Name;
            string descValue = string.Empty;
            if (nameAndCommentParam != null)
            {
                // Description is cut to 48 characters, matching DescMaxLength for channel
                // descriptions. When the parameter is missing the description stays empty.
                descValue = nameAndCommentParam.Value.Length > 48 ? nameAndCommentParam.Value.Substring(0, 48) : nameAndCommentParam.Value;
            }

            // The module's own name and comment occupy channel number 192, kept apart from the I/O
            // channels, which count up from zero.
            const int ModuleTagDescIndex = 192;
            this.AppendModuleChannel(tagValue, descValue, ModuleTagDescIndex);

            // Inputs and outputs are gathered into separate lists so every input is numbered
            // before any output, whatever their order in HostParameterSet.
            List<IParameter> generalParameters = new List<IParameter>();
            List<IParameter> fastParameters = new List<IParameter>();
            // Running channel number shared by both lists and passed by ref so each appended
            // channel takes the next value.
            int number = 0;

            // Add module I/O mapping
            if (toolConnector != null)
            {
                foreach (IParameter parameter in toolConnector.HostParameterSet)
                {
                    if (parameter.ChannelType == ChannelType.Input)
                    {
                        generalParameters.Add(parameter);
                    }
                    else if (parameter.ChannelType == ChannelType.Output)
                    {
                        fastParameters.Add(parameter);
                    }
                }

                foreach (IParameter parameter in generalParameters)
                {
                    this.VerifyCustomItemsAndAppendModuleChannel(parameter, ref number);
                }

                foreach (IParameter parameter in fastParameters)
                {
                    this.VerifyCustomItemsAndAppendModuleChannel(parameter, ref number);
                }
            }
        }

        /// <summary>
        /// Gets the channels node in the CoDeSys mapping converted to xml file.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:Microsoft.Design", Justification = "Its a module channel parser class to xml document.")]
        public XmlNode GetModuleChannels
        {
            get { return this.moduleChannels.DocumentElement; }
        }

        /// <summary>
        /// Verifies the customized items and append module channel.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="number">The channel number.</param>
        private void VerifyCustomItemsAndAppendModuleChannel(IParameter parameter, ref int number)
        {
            // Only tag parameters with at least one custom item are exported; all others are
            // skipped without consuming a channel number.
            if (parameter.CustomItems.Count > 0 && ParameterHelper.IsTag(parameter))
            {
                if (ParameterHelper.IsComposite(parameter))
                {
                    int projectHandle = Engine.Projects.PrimaryProject.Handle;
                    // A composite with no sub-elements yields one channel from its own mapping;
                    // otherwise each sub-element yields its own channel and number.
                    if (parameter.SubElements.Count <= 0)
                    {
                        this.BuildTagAndDescriptionValue(projectHandle, parameter.IoMapping.VariableMappings, parameter.Description, ref number);
                    }
                    else
                    {
                        foreach (IDataElement element in parameter.SubElements)
                        {
                            this.BuildTagAndDescriptionValue(projectHandle, element.IoMapping.VariableMappings, element.Description, ref number);
                        }
                    }
                }
                else
                {
                    // Non-composite parameters are exported without trimming the application
                    // prefix or truncating tag and description, unlike composites.
                    this.AppendModuleChannel(parameter, number);
                    number++;
                }
            }
        }

        /// <summary>
        /// Builds the tag and description value.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="variableMappings">The variable mappings.</param>
        /// <param name="description">The description.</param>
        /// <param name="number">The channel number.</param>
        private void BuildTagAndDescriptionValue(int projectHandle, IVariableMappingCollection variableMappings, string description, ref int number)
        {
            const int TagMaxLength = 24;
            const int DescMaxLength = 48;
            string applicationName = CodeBase.Helper.ProjectHelper.GetApplicationName(projectHandle);
            // An unmapped element still gets a channel, with an empty tag, so numbering stays
            // continuous.
            string tagValue = variableMappings.Count > 0 ? variableMappings[0].Variable : string.Empty;
            // Strips the application name and the separator character after it; e.g. "App.Motor1"
            // with application "App" becomes "Motor1". A variable equal to the application name
            // alone would make Substring throw.
            tagValue = tagValue.StartsWith(applicationName, StringComparison.Ordinal) ? tagValue.Substring(applicationName.Length + 1) : tagValue;
            tagValue = tagValue.Length > TagMaxLength ? tagValue.Substring(0, TagMaxLength) : tagValue;
            // Assumes description is not null; a null description throws here.
            string descValue = description.Length > DescMaxLength ? description.Substring(0, DescMaxLength) : description;
            this.AppendModuleChannel(tagValue, descValue, number);
            number++;
        }

        /// <summary>
        /// Appends the module channel.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="number">Channel number.</param>
        private void AppendModuleChannel(IParameter parameter, int number)
        {
            string tagValue = parameter.IoMapping.VariableMappings.Count > 0 ? parameter.IoMapping.VariableMappings[0].Variable : string.Empty;
            this.AppendModuleChannel(tagValue, parameter.Description, number);
        }

        /// <summary>
        /// Appends the module channel.
        /// </summary>
        /// <param name="tagValue">Tag value.</param>
        /// <param name="descValue">Desc value.</param>
        /// <param name="number">Channel number.</param>
        private void AppendModuleChannel(string tagValue, string descValue, int number)
        {
            // Each channel is written as channel[number] with child elements tag and description,
            // appended to the root after any earlier channels.
            XmlElement channelNode = this.moduleChannels.CreateElement(TagsChannelNodeName);
            System.Xml.XmlAttribute numberAttribute = this.moduleChannels.CreateAttribute(TagsChannelNumberAttName);
            numberAttribute.Value = number.ToString(CultureInfo.InvariantCulture);
            channelNode.Attributes.Append(numberAttribute);
            System.Xml.XmlNode tagNode = this.moduleChannels.CreateElement(TagsChannelTagNodeName);
            tagNode.InnerText = tagValue;
            channelNode.AppendChild(tagNode);

            XmlNode descNode = this.moduleChannels.CreateElement(TagsChannelDescriptionNodeName);
            descNode.InnerText = descValue;
            channelNode.AppendChild(descNode);
            this.moduleChannels.DocumentElement.AppendChild(channelNode);
        }
    }

    /// <summary>
    /// Class for rack, base of other Rack devices.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [Serializable]
    public abstract class RackDataBase : DeviceDataBase, IVerifiableOnCompilation
    {
        #region Fields
        private const int PowerSupplyRackSlotNX8000 = 0;
        private const int FirstPowerSupplyRackSlotNX8100 = 0;
        private const int FirstPowerSupplyRackSlotHX8320 = 0;
        private const long BackPlanePowerParameterId = 2231369728L;
        private const int ProcessingUnitCategory = 43000;
        private const int PowerSupplyCategory = 48000;
        private SortedDictionary<int, Guid> _slotsGUID;
        private int _slots;
        private int _rackNumber;
        private bool _hasBusExpansionSupport;
        private bool _hasHotSwapSupport;
        private bool _hasBusConnectors;

        #endregion

        [XmlIgnore]
        public abstract string RackType { get; }

        #region Ctors, Backup and Restore
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected RackDataBase()
            : this(Guid.Empty, null, 0)
        {
        }

        //NX4000 Specific
        private string connectorCoverName = string.Empty;
        private string connectorCoverDescription = string.Empty;
        private string leftRightSideRackEndsName = string.Empty;
        private string leftRightSideRackEndsDescription = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration to which this belongs.</param>
        /// <param name="slots">Number of slots this device can hold.</param>
        protected RackDataBase(Guid uniqueId, Configuration configuration, int slots)
            : base(uniqueId, configuration)
        {
            this._slotsGUID = new SortedDictionary<int, Guid>();
            this._slots = slots;
            // Capability flags come from the matching rack shape; with no shape found, all three
            // default to true.
            Evsatro.Devices.ShapeControllers.DevicesBase.RackBase rack = DeviceBuilder.FindDevice(this) as Evsatro.Devices.ShapeControllers.DevicesBase.RackBase;
            this._hasBusExpansionSupport = rack != null ? rack.HasBusExpansionSupport : true;
            this._hasHotSwapSupport = rack != null ? rack.HasHotSwapSupport : true;
            this._hasBusConnectors = rack != null ? rack.HasBusConnectors : true;
        }

        #endregion

        #region Serializable members

        /// <summary>
        /// Gets the rack number.
        /// </summary>
        [XmlIgnore]
        public int Number
        {
            get
            {
                // The rack number is recomputed on each read from the bus expansion module; if
                // none qualifies, the previously stored value (initially zero) is returned.
                this.GetNumber();
                return this._rackNumber;
            }
        }

        /// <summary>
        /// Gets the total number of slots on the rack.
        /// </summary>
        [XmlIgnore]
        public int TotalSlots
        {
            get { return this._slots; }
        }

        /// <summary>
        /// Gets or sets the serializable size for serialization.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Needed for XML serialization")]
        [XmlElement("Slots")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Guid[] SerializableModules
        {
            get
            {
                return this.GetDeviceList();
            }

            set
            {
                this.LoadDeviceList(value);
            }
        }

        #endregion

        #region IDeviceDataBase Members

        /// <summary>
        /// Gets or sets the diagnosis input of PU with default values.
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get { return DeviceHelper.MakeDiagAddress(0, this.DiagInfoSize); }
            
            set { }
        }

        /// <summary>
        /// Gets the size of diagnostic variables, in bits.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has connected devices.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has connected devices; otherwise, <c>false</c>.
        /// </value>
        public bool HasConnectedDevices
        {
            get { return this._slotsGUID.Count > 0; }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the current/wattage consumption of this Rack, in mA/mW units.
        /// </summary>
        [XmlIgnore]
        public virtual int CurrentConsumption
        {
            get
            {
                // Behave as bus base module to the power supplies.
                IConnector toolConnector = ParameterHelper.GetMasterToolConnector(CoDeSysDeviceHelper.GetCpuDevice(Engine.Projects.PrimaryProject.Handle));
                IParameter backplanePowerParam = ParameterHelper.GetConnectorParameter(BackPlanePowerParameterId, toolConnector);
                for (int i = 0; i < backplanePowerParam.CustomItems.Count; i++)
                {
                    // Comparison upper-cases only the item name, so a match needs a type name that
                    // is already upper case, e.g. NX9000Data against an item "NX9000".
                    if (backplanePowerParam.CustomItems[i].Name.ToUpper(CultureInfo.InvariantCulture) == this.GetType().Name.ToString().Replace("Data", string.Empty))
                    {
                        int currentConsumption;
                        if (!int.TryParse(CoDeSysDeviceHelper.GetVarTypeName(backplanePowerParam, i).ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out currentConsumption))
                        {
                            return 0;
                        }
                        else
                        {
                            // Returned negated, so a rack listed with 150 contributes -150; an
                            // unparsable value or no matching item gives 0.
                            return -currentConsumption;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// NX4000 Specific
        /// Gets the Connector Cover connector name.
        /// </summary>
        public virtual string ConnectorCoverName
        {
            get { return this.connectorCoverName; }
        }

        /// <summary>
        /// NX4000 Specific
        /// Gets the Connector Cover connector description.
        /// </summary>
        public virtual string ConnectorCoverDescription
        {
            get { return this.connectorCoverDescription; }
        }

        /// <summary>
        ///  NX4000 Specific
        /// Gets the Left/Right side rack ends connector name.
        /// </summary>
        public virtual string LeftRightSideRackEndsName
        {
            get { return this.leftRightSideRackEndsName; }
        }

        /// <summary>
        ///  NX4000 Specific
        /// Gets the Left/Right side rack ends connector description.
        /// </summary>
        public virtual string LeftRightSideRackEndsDescription
        {
            get { return this.leftRightSideRackEndsDescription; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has bus expansion support.
        /// </summary>
        /// <value><c>true</c> if this instance has bus expansion support; otherwise, <c>false</c>.</value>
        public bool HasBusExpansionSupport
        {
            get { return this._hasBusExpansionSupport; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has hot swap support.
        /// </summary>
        /// <value><c>true</c> if this instance has hot swap support; otherwise, <c>false</c>.</value>
        public bool HasHotSwapSupport
        {
            get { return this._hasHotSwapSupport; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has bus connectors.
        /// </summary>
        /// <value><c>true</c> if this instance has bus connectors; otherwise, <c>false</c>.</value>
        public bool HasBusConnectors
        {
            get
            {
                return this._hasBusConnectors;
            }
        }

        /// <summary>
        /// Gets the slots available in a device.
        /// </summary>
        [XmlIgnore]
        public SortedDictionary<int, Guid> Slots
        {
            get { return this._slotsGUID; }
        }

        /// <summary>
        /// Gets the racks quantity for current CPU.
        /// </summary>
        /// <returns>Rack Quantity related with CPU</returns>
        public static int GetRackQuantity()
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(Engine.Projects.PrimaryProject.Handle);
            DeviceDataBase cpuData = cpuDevice != null ? Configuration.FindDevice(cpuDevice.MetaObject) : null;
            Configuration configuration = cpuData != null ? cpuData.Configuration : null;
            return configuration != null ? configuration.GetDevicesByType(typeof(RackDataBase)).Length : 0;
        }

        /// <summary>
        /// Adds a device to this rack.
        /// </summary>
        /// <param name="device">Device to add.</param>
        /// <param name="startSlot">Slot at which the device is expected to be inserted.</param>
        /// <param name="numSlots">Number of slots occupied by the device.</param>
        /// <returns>A true value is returned whether device was successfully inserted. A false value is returned otherwise.</returns>
        public bool AddDevice(DeviceDataBase device, int startSlot, int numSlots)
        {
            return this.AddDevice(device, startSlot, numSlots, false);
        }

        /// <summary>
        /// Adds a device to this rack.
        /// </summary>
        /// <param name="device">Device to add.</param>
        /// <param name="startSlot">Slot at which the device is expected to be inserted.</param>
        /// <param name="numSlots">Number of slots occupied by the device.</param>
        /// <param name="forceConnection">A value indicating whether to forze the connection by replacing the conntections ignoring any inconsistency.</param>
        /// <returns>A true value is returned whether device was successfully inserted. A false value is returned otherwise.</returns>
        public bool AddDevice(DeviceDataBase device, int startSlot, int numSlots, bool forceConnection)
        {
            if (startSlot < 0)
            {
                throw new ArgumentOutOfRangeException("startSlot", "Starting slot cannot be lower than one");
            }

            if (numSlots < 1)
            {
                throw new ArgumentOutOfRangeException("numSlots", "A device occupies at least one slot");
            }

            // Slots are zero-based; e.g. 12 slots with startSlot 10 allows numSlots up to 2.
            if (startSlot + numSlots > this._slots)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "Not enough slots to connect device with {0} ports at slot {1}", numSlots, startSlot),
                    (Exception)null);
            }

            // Argument ranges are checked before the null check, so a null device with bad ranges
            // throws rather than returning false.
            if (device == null)
            {
                return false;
            }

            // Without forcing, any slot held by a different device rejects the whole insertion
            // before anything changes; slots already held by the same device are accepted.
            if (!forceConnection)
            {
                for (int port = 0; port < numSlots; port++)
                {
                    int offset = port + startSlot;
                    if (this._slotsGUID.ContainsKey(offset))
                    {
                        Guid offsetDeviceId = this._slotsGUID[offset];

                        if (!offsetDeviceId.Equals(Guid.Empty) && !offsetDeviceId.Equals(device.UniqueId))
                        {
                            return false;
                        }
                    }
                }
            }

            // Forced insertion overwrites other devices' slots without clearing their
            // ParentUniqueId.
            device.ParentUniqueId = this.UniqueId;
            for (int port = 0; port < numSlots; port++)
            {
                this._slotsGUID[port + startSlot] = device.UniqueId;
            }

            return true;
        }

        /// <summary>
        /// Removes a device from this rack.
        /// </summary>
        /// <param name="device">Device to remove.</param>
        /// <returns>A true value is returned whether device was successfully removed. A false value is returned otherwise.</returns>
        public bool RemoveDevice(DeviceDataBase device)
        {
            // Sanity check.
            if (device == null)
            {
                return false;
            }

            List<int> slotsUsed = this.FindDeviceSlots(device.UniqueId);

            if (slotsUsed.Count > 0)
            {
                // Removes the device's slots one at a time, rescanning after each removal, until
                // none remain.
                do
                {
                    this._slotsGUID.Remove(slotsUsed[0]);
                    slotsUsed = this.FindDeviceSlots(device.UniqueId);
                }
                while (slotsUsed.Count > 0);

                device.ParentUniqueId = Guid.Empty;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes a device from this rack using specified slot.
        /// </summary>
        /// <param name="device">Device to remove.</param>
        /// <param name="slot">The slot.</param>
        /// <returns>
        /// A true value is returned whether device was successfully removed. A false value is returned otherwise.
        /// </returns>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        public bool RemoveDevice(DeviceDataBase device, int slot)
        {
            // Sanity check.
            if (device == null)
            {
                return false;
            }

            // Removes only the given slot, and clears the parent even if the device still occupies
            // other slots on this rack.
            if (this._slotsGUID.Remove(slot))
            {
                device.ParentUniqueId = Guid.Empty;
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region IVerifiableOnCompilation Members

        /// <summary>
        /// Verifies the device's settings.
        /// </summary>
        /// <param name="verifier">Class used to notify errors.</param>
        /// <param name="afterCompile">if set to <c>true</c> verifies after compile, othewise verifies before compile.</param>
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // All rack checks run before compilation only.
            if (afterCompile)
            {
                return;
            }

            // Order of checks fixes the order in which errors are reported.
            this.VerifyConsumptionOverflow(verifier);
            this.VerifyPowerSupplies(verifier);
            this.VerifyDuplicateNonReduntantPS(verifier);
            this.VerifyLimitOfBusExpansionModules(verifier);
            this.VerifyDevicesArrangement(verifier);
        }
        #endregion

        /// <summary>
        /// Gets the IO mapping parameters for Rack connector.
        /// </summary>
        /// <returns>readonly list of Parameters</returns>
        public override ReadOnlyCollection<IParameter> GetIOMappingParameters()
        {
            return new List<IParameter>().AsReadOnly();
        }

        /// <summary>
        /// Returns modules as an array of Guids.
        /// </summary>
        /// <returns>Array of Guids.</returns>
        public Guid[] GetDeviceList()
        {
            // Array length equals the slot count; a slot key at or beyond it would throw.
            Guid[] serializableGuids = new Guid[this._slots];
            foreach (KeyValuePair<int, Guid> slot in this.Slots)
            {
                serializableGuids[slot.Key] = slot.Value;
            }

            return serializableGuids;
        }

        /// <summary>
        /// Actually doesn't backup modules, but clones the structure of the rack.
        /// </summary>
        /// <returns>Cloned rack.</returns>
        public override object Clone()
        {
            // Only the slot count is copied onto the clone; which modules sit in the slots is not.
            RackDataBase newObject = base.Clone() as RackDataBase;
            newObject._slots = this._slots;
            return newObject;
        }

        /// <summary>
        /// Gets the module count.
        /// </summary>
        /// <param name="moduleType">Type of the module.</param>
        /// <returns>Module count</returns>
        public int GetModuleCount(Type moduleType)
        {
            int blocks = 0;

            // An all-zero Guid as the starting value, so the first slot always counts as a new
            // module.
            Guid previous = new Guid();

            // Multi-slot modules fill consecutive slots with the same Guid, so counting only on a
            // change counts each module once. Every slot value must resolve to a ModuleDataBase,
            // or the cast throws.
            foreach (Guid temp in this.Slots.Values)
            {
                ModuleDataBase typeTemp = (ModuleDataBase)this.Configuration.GetDevice(temp);
                if (previous != temp && moduleType.IsAssignableFrom(typeTemp.GetType()))
                {
                    blocks++;
                }

                previous = temp;
            }

            return blocks;
        }

        /// <summary>
        /// Gets the first slot occupied by a device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The lowest slot index of the device, or zero when it is not in this rack.</returns>
        internal int GetDeviceSlot(DeviceDataBase device)
        {
            List<int> slotsUsed = this.FindDeviceSlots(device.UniqueId);
            if (slotsUsed.Count > 0)
            {
                slotsUsed.Sort();
                return slotsUsed[0];
            }

            // Zero is also a valid slot, so callers cannot tell "absent" from "in slot 0".
            return 0;
        }

        /// <summary>
        /// Verify for more than one non redundant PS.
        /// Module does not contain any implementation for Redundant PS, so needs to validate the number of PS in the rack.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifyDuplicateNonReduntantPS(IVerifier verifier)
        {
            // Redundant supplies also implement IPowerSupply, so the difference counts only
            // non-redundant ones; e.g. 3 supplies with 2 redundant gives 1, which passes.
            if (this.GetModuleCount(typeof(IPowerSupply)) - this.GetModuleCount(typeof(IRedundantPowerSupply)) > 1)
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_ManyNonRedundatPS, this.Number);
                verifier.NotifyError(this.UniqueId, errorMessage);
            }
        }

        /// <summary>
        /// Verifies that the rack contatins at least one power supply.
        /// </summary>
        /// <param name="verifier">Class used to notify errors.</param>
        private void VerifyPowerSupplies(IVerifier verifier)
        {
            bool singlePowerSupplyExists = false;
            bool redundantPowerSupplyExists = false;
            int countPowerSupplyUnits = 0;
            int countNX4000 = this.GetModuleCount(typeof(NX4000Data));
            // Last allowed redundant NX8100 slot: two slots from the end, less two for each
            // NX4000; e.g. 12 slots with one NX4000 gives 12 - 2 - 2 = 8.
            int invalidNX8100Slot = this.TotalSlots - (countNX4000 * 2) - 2;
            string invalidSlotMsg = string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_RedundantPowerSupplyInvalidSlot, this.Number, FirstPowerSupplyRackSlotNX8100, invalidNX8100Slot);
            bool isPS = false;

            // Notes whether any processing unit also acts as a power supply; this exempts an
            // NX8000 outside slot 0 from the slot error.
            foreach (DeviceDataBase device in this.GetDevicesByCategory(ProcessingUnitCategory))
            {
                if (device is IPowerSupply)
                {
                    isPS = true;
                    break;
                }
            }

            foreach (ModuleDataBase module in this.GetDevicesByCategory(PowerSupplyCategory))
            {
                if (typeof(IRedundantPowerSupply).IsAssignableFrom(module.GetType()) && module is NX8100Data)
                {
                    redundantPowerSupplyExists = true;
                    countPowerSupplyUnits++;
                    // A redundant NX8100 is accepted only at the first slot or exactly at
                    // invalidNX8100Slot; any slot between them or beyond the latter is reported.
                    if ((module.RackSlot < invalidNX8100Slot && module.RackSlot > FirstPowerSupplyRackSlotNX8100) || module.RackSlot > invalidNX8100Slot)
                    {
                        verifier.NotifyError(this.UniqueId, invalidSlotMsg);
                    }
                }
                else if (typeof(IPowerSupply).IsAssignableFrom(module.GetType()))
                {
                    singlePowerSupplyExists = true;
                    if (module.DeviceObject.DeviceIdentification.Id == Evsatro.Devices.ShapeControllers.Modules.NX8000.DeviceIdentificationId.Replace(ProductOEMCustomization.VendorId, "00CE") && module.RackSlot != PowerSupplyRackSlotNX8000)
                    {
                        // Also exempt when the device in slot 0 is itself a power supply.
                        bool isRedundantPowerSupplyPS = Configuration.FindDevice(this.GetDeviceList()[0], Engine.Projects.PrimaryProject.Handle) is IPowerSupply;
                        if (!isPS && !isRedundantPowerSupplyPS)
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_PowerSupplyInvalidSlot, this.Number, PowerSupplyRackSlotNX8000);
                            verifier.NotifyError(module.UniqueId, message);
                        }
                    }
                }
                else
                {
                    // A module in the power supply category that is neither kind clears both
                    // flags, so a later "missing power supply" error depends on module order.
                    redundantPowerSupplyExists = false;
                    singlePowerSupplyExists = false;
                }
            }

            // A single redundant unit with no ordinary supply is reported as the wrong count, with
            // the valid-slot message appended.
            if (countPowerSupplyUnits == 1 && !singlePowerSupplyExists)
            {
                string invalidCount = Strings.RackDataBase_IncorrectNumberOfPS;
                invalidCount = invalidCount + " " + invalidSlotMsg;
                verifier.NotifyError(this.UniqueId, invalidCount);
            }

            if (!singlePowerSupplyExists && !redundantPowerSupplyExists)
            {
                verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_MissingPowerSupply, this.Number));
            }

            if (singlePowerSupplyExists == true && redundantPowerSupplyExists == true)
            {
                verifier.NotifyError(this.UniqueId, Strings.RackDataBase_RedundantAndNonRedundantPSTogether);
            }
        }

        /// <summary>
        /// Verifies the consumption overflow.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifyConsumptionOverflow(IVerifier verifier)
        {
            // Starts at int.MaxValue so the first non-redundant supply sets it; supplies report
            // negative consumption, so Math.Min keeps the strongest.
            int negativeConsumption = int.MaxValue;
            int positiveConsumption = 0;

            Guid previousUniqueId = Guid.Empty;
            foreach (Guid uniqueId in this._slotsGUID.Values)
            {
                // Consecutive equal Guids are one multi-slot module, so its consumption is counted
                // once.
                if (!previousUniqueId.Equals(uniqueId))
                {
                    previousUniqueId = uniqueId;

                    ModuleDataBase module = this.Configuration.GetDevice(uniqueId) as ModuleDataBase;
                    bool isPowerSupply = module is IPowerSupply;
                    IRedundantPowerSupply redundantPowerSupply = module as IRedundantPowerSupply;

                    bool isRedundantPowerSupply = redundantPowerSupply != null ? redundantPowerSupply.IsRedundantPowerSupply : false;

                    if (isPowerSupply && !isRedundantPowerSupply)
                    {
                        negativeConsumption = Math.Min(negativeConsumption, module.CurrentConsumption);
                    }
                    else
                    {
                        positiveConsumption += module.CurrentConsumption;
                    }
                }
            }

            // Adds the rack's own backplane draw, which is negative, taken as the rack's
            // consumption.
            positiveConsumption += this.CurrentConsumption;

            // Error when the load outweighs the best supply; e.g. supply 3000 and load -3500 sum
            // to -500. With no non-redundant supply, int.MaxValue plus the load gives no error.
            if ((long)negativeConsumption + positiveConsumption < 0)
            {
                string errorString = string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_ConsumptionOverflow, string.Format(CultureInfo.InvariantCulture, "Rack {0}", this.Number), -positiveConsumption, negativeConsumption);
                verifier.NotifyError(this.UniqueId, errorString);
            }
        }

        /// <summary>
        /// Verifies the limit of bus expansion.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifyLimitOfBusExpansionModules(IVerifier verifier)
        {
            int numberOfBusExpansions = this.GetModuleCount(typeof(IBusExpansion));
            if (this.HasBusExpansionSupport)
            {
                // 2 is the maximum allowed.
                if (numberOfBusExpansions > 2)
                {
                    verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_LimitOfBusExpansion, numberOfBusExpansions, this.Number));
                }
            }
            else
            {
                // No Bus expansion is allowed.
                if (numberOfBusExpansions > 0)
                {
                    verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_RackWithoutBusExpansionSupport, this.Number));
                }
            }
        }

        /// <summary>
        /// Verifies the devices arrangement.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifyDevicesArrangement(IVerifier verifier)
        {
            // Empty gaps and double-slot modules are only checked on racks without hot swap
            // support.
            if (!this.HasHotSwapSupport)
            {
                this.VerifyEmptySlotsBetweenModules(verifier);
                this.VerifyDoubleSlotModules(verifier);
            }
        }

        /// <summary>
        /// Verifies the empty slots between modules.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        private void VerifyEmptySlotsBetweenModules(IVerifier verifier)
        {
            Guid[] deviceList = this.GetDeviceList();

            List<int> empty = new List<int>();
            List<int> tempEmpty = new List<int>();

            // Find first assigned device.
            var firstAssigned = deviceList.Select((obj, index) => new { obj, index })
                                .FirstOrDefault(device => !device.obj.Equals(Guid.Empty));

            // Start verification after first module.
            for (int i = firstAssigned != null ? firstAssigned.index : 0; i < deviceList.Length; i++)
            {
                if (deviceList[i].Equals(Guid.Empty))
                {
                    tempEmpty.Add(i);

                    // Empty runs are reported only when a module follows them, so empty slots at
                    // the end of the rack are allowed; e.g. slots 0,_,_,3,_ reports "1, 2".
                    if (i + 1 < deviceList.Length && !deviceList[i + 1].Equals(Guid.Empty))
                    {
                        empty.AddRange(tempEmpty);
                        tempEmpty = new List<int>();
                    }
                }
            }

            if (empty.Count > 0)
            {
                verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_EmptySlotsBetwenModulesNotAllowed, this.Number, string.Join(", ", empty)));
            }
        }

        /// <summary>
        /// Verifies that no module other than the CPU occupies two slots.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        private void VerifyDoubleSlotModules(IVerifier verifier)
        {
            Guid[] deviceList = this.GetDeviceList();

            List<int> doubleSlotAssemblies = new List<int>();

            for (int i = 0; i < deviceList.Length; i++)
            {
                // The CPU may span two slots; any other module spanning consecutive slots is
                // reported once for each repeated pair.
                if (!(Configuration.FindDevice(deviceList[i], Engine.Projects.PrimaryProject.Handle) is CpuDataBase))
                {
                    if (!deviceList[i].Equals(Guid.Empty) && i + 1 < deviceList.Length && deviceList[i].Equals(deviceList[i + 1]))
                    {
                        doubleSlotAssemblies.Add(i);
                    }
                }
            }

            if (doubleSlotAssemblies.Count > 0)
            {
                // Reads the stored rack number directly, not Number, so it shows whatever value
                // the last read of Number left.
                verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_DoubleSlotModules_NotSupported, this._rackNumber));
            }
        }

        /// <summary>
        /// Gets rack number from the module with implemented <see cref="IBusExpansion"/> interface
        /// placed at the second-to-last slot (NX4000) or at the first slot (other) of the rack.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1405:DebugAssertMustProvideMessageText", Justification = "TODO: Fix and remove this when possible.")]
        private void GetNumber()
        {
            IBusExpansion busExpansion;
            Guid[] deviceList = this.GetDeviceList();
            for (int i = 0; i < deviceList.Length; i++)
            {
                busExpansion = this.Configuration.GetDevice(deviceList[i]) as IBusExpansion;
                if (busExpansion != null)
                {
                    if (busExpansion is NX4000Data)
                    {
                        // An NX4000 decides the rack number only from the second-to-last slot;
                        // other bus expansions only from slot 0.
                        if ((busExpansion as ModuleDataBase).RackSlot == this.TotalSlots - 2)
                        {
                            this._rackNumber = busExpansion.GetRackNumber();
                            return;
                        }
                    }
                    else
                    {
                        if ((busExpansion as ModuleDataBase).RackSlot == 0)
                        {
                            this._rackNumber = busExpansion.GetRackNumber();
                            return;
                        }
                    }
                }
            }

            return;
        }

        private IEnumerable<DeviceDataBase> GetDevicesByCategory(int category)
        {
            foreach (DeviceDataBase device in GetDevices())
            {
                if (DeviceCategories.HasCategory(device.DeviceObject.DeviceInfo.Categories, category))
                {
                    yield return device;
                }
            }
        }

        /// <summary>
        /// Yields each module once, skipping the repeated Guids of multi-slot modules.
        /// </summary>
        private IEnumerable<DeviceDataBase> GetDevices()
        {
            Guid previousDeviceId = Guid.Empty;
            foreach (Guid deviceId in Slots.Values)
            {
                if (previousDeviceId != deviceId)
                {
                    yield return Configuration.GetDevice(deviceId);
                    previousDeviceId = deviceId;
                }
            }
        }

        /// <summary>
        /// Loads devices from an array of Guids.
        /// </summary>
        /// <param name="values">Guids from which to load the rack.</param>
        private void LoadDeviceList(Guid[] values)
        {
            // Empty entries are skipped so the dictionary holds only occupied slots. Add throws if
            // a slot was already loaded, so this expects an empty rack.
            this._slots = values.Length;
            int slot = 0;
            foreach (Guid value in values)
            {
                if (!value.Equals(Guid.Empty))
                {
                    this._slotsGUID.Add(slot, value);
                }

                slot++;
            }
        }

        /// <summary>
        /// Look for all slots on which a device resides.
        /// </summary>
        /// <param name="deviceUniqueId">Unique id of device in question.</param>
        /// <returns>List with slot indexes on which device is inserted.</returns>
        private List<int> FindDeviceSlots(Guid deviceUniqueId)
        {
            List<int> slotsUsed = new List<int>();

            foreach (KeyValuePair<int, Guid> slot in this._slotsGUID)
            {
                if (slot.Value.Equals(deviceUniqueId))
                {
                    slotsUsed.Add(slot.Key);
                }
            }

            return slotsUsed;
        }

        /// <summary>
        /// Find devices on connected slot index.
        /// </summary>
        /// <param name="slot">The slot index.</param>
        /// <returns>Guid for device connected to the specified slot</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
        public Guid FindDeviceSlot(int slot)
        {
            Guid deviceUniqueId = Guid.Empty;

            foreach (KeyValuePair<int, Guid> row in this._slotsGUID)
            {
                if (row.Key.Equals(slot))
                {
                    return row.Value;
                }
            }

            return deviceUniqueId;
        }
    }
}
