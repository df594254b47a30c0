/*
 * Holds a bus expansion module's configuration data and reads or writes the rack number, cable
 * type and connection type parameters on its connectors through ParameterHelper. The getters read
 * the module's child connector. SetRackNumber and SetConnectionType scan the primary project's
 * device tree and write through an Editor, which is saved at the end. Before compilation, Verify
 * reports a cable type of Strings.NotConnected on racks where a link is expected, and checks that
 * the module sits in one of the slots reserved for bus expansions at the end of its rack.
 */
namespace Evsatro.Devices.DeviceData.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.Verification;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.Verification;

    using _3SIParameter = _3S.ElreVia.DeviceObject.IParameter;
    using _3SIParameter8 = _3S.ElreVia.DeviceObject.IParameter8;

    /// <summary>
    /// Bus expansion module.
    /// </summary>
    [Serializable]
    public class NX4000Data : ModuleDataBase, IVerifiableOnCompilation, IBusExpansion
    {
        /// <summary>
        /// Rack number parameter id.
        /// </summary>
        private const long RackNumber = 1627394048L;

        /// <summary>
        /// Cable type parameter id.
        /// </summary>
        private const long CableTypeId = 1627394049L;

        /// <summary>
        /// Connection type parameter id.
        /// </summary>
        private const long ConnectionTypeId = 1627394050L;

        /// <summary>
        /// Maximum number of bus expansions per rack.
        /// </summary>
        private const int MaxBusExpansionsPerRack = 2;

        /// <summary>
        /// Cable description from parameter.
        /// </summary>
        private string _cableDescription = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4000Data"/> class.
        /// </summary>
        public NX4000Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4000Data"/> class.
        /// </summary>
        /// <param name="uniqueId">Module unique id.</param>
        /// <param name="configuration">Configuration instance the module belongs to.</param>
        public NX4000Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the type of NX10 connection.
        /// </summary>
        /// <value> The NX10 connection type. </value>
        public int ConnectionType
        {
            get
            {
                // Stays 0 when the parameter is missing or has no "Value" sub-element.
                int connectionType = 0;

                _3SIParameter connectionParameter = ParameterHelper.GetConnectorParameter(ConnectionTypeId, this.ChildConnector);

                if ((connectionParameter != null) && connectionParameter.SubElements.Contains("Value"))
                {
                    // The sub-element value is a string, so Convert.ToInt32 parses it with the
                    // invariant culture, and a non-numeric text throws instead of falling back to
                    // 0.
                    connectionType = Convert.ToInt32(connectionParameter.SubElements["Value"].Value, CultureInfo.InvariantCulture);
                }

                return connectionType;
            }
        }

        /// <summary>
        /// Gets the cable description.
        /// </summary>
        /// <value> The cable description. </value>
        public string CableDescription => this._cableDescription;

        /// <summary>
        /// Gets the type of NX10 cable.
        /// </summary>
        /// <value> The NX10 cable type. </value>
        public string CableType
        {
            get
            {
                // Reading this property also refreshes _cableDescription, so CableDescription only
                // matches the cable type after CableType has been read.
                string cableType = string.Empty;

                _3SIParameter cableTypeParameter = ParameterHelper.GetConnectorParameter(CableTypeId, this.ChildConnector);

                if ((cableTypeParameter != null) && cableTypeParameter.SubElements.Contains("Value"))
                {
                    // Returns the visible name of the selected enumeration entry rather than its
                    // raw value, which is why Verify can compare it with the localized
                    // Strings.NotConnected text.
                    cableType = cableTypeParameter.SubElements["Value"].EnumerationValue.VisibleName;
                    this._cableDescription = cableTypeParameter.Description;
                }
                else
                {
                    cableType = string.Empty;
                    // Clears the stored description so that a removed parameter does not leave an
                    // old description behind.
                    this._cableDescription = string.Empty;
                }

                return cableType;
            }
        }

        /// <summary>
        /// Gets the rack number.
        /// </summary>
        /// <returns> The rack number, at most 31. </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public int GetRackNumber()
        {
            // Stays 0 when the parameter is missing, has no "Value" sub-element or fails to parse.
            int no = 0;
            _3SIParameter connectionParameter = ParameterHelper.GetConnectorParameter(RackNumber, this.ChildConnector);

            if ((connectionParameter != null) && connectionParameter.SubElements.Contains("Value"))
            {
                // Dots and underscores are stripped before parsing, so "1.5" becomes "15" and
                // "0_3" becomes 3.
                if (connectionParameter.SubElements["Value"].Value.Contains(".") ||
                    connectionParameter.SubElements["Value"].Value.Contains("_"))
                {
                    if (!int.TryParse(connectionParameter.SubElements["Value"].Value.Replace(".", string.Empty).Replace("_", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out no))
                    {
                        no = 0;
                    }
                }
                else if (connectionParameter.SubElements["Value"].Value.Contains("-"))
                {
                    // A value containing a hyphen has its first character dropped before parsing,
                    // so "-5" yields 5.
                    if (!int.TryParse(string.Format(CultureInfo.InvariantCulture, connectionParameter.SubElements["Value"].Value).Remove(0, 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out no))
                    {
                        no = 0;
                    }
                }
                else
                {
                    if (!int.TryParse(connectionParameter.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out no))
                    {
                        no = 0;
                    }
                }

                // Clamps the result to 31: a stored "40" is returned as 31.
                if (no > 31)
                {
                    no = 31;
                }
            }

            return no;
        }

        /// <summary>
        /// Sets the NX10 connection type of the device.
        /// </summary>
        /// <param name="device"> The device. </param>
        /// <param name="valueConnectioType"> The connection type value. </param>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public void SetConnectionType(ModuleDataBase device, int valueConnectioType)
        {
            if (device != null)
            {
                // The current value is read from the data object found for the given device, not
                // from this instance.
                NX4000Data nxDevice = Configuration.FindDevice(device.MetaObject) as NX4000Data;

                // Nothing is written when the device is not an NX4000Data or already has the
                // requested type, so unchanged calls never open an editor or save.
                if ((nxDevice != null) && (nxDevice.ConnectionType != valueConnectioType))
                {
                    if (SystemInstances.Engine.Projects.PrimaryProject != null)
                    {
                        IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                        Editor editor = new Editor(device.MetaObject);

                        // Every connector of the device that carries the connection type parameter
                        // gets the same value, not only the child connector the getter reads.
                        foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(project.Handle, device.MetaObject.ObjectGuid).Connectors)
                        {
                            _3SIParameter connectionParameter = ParameterHelper.GetConnectorParameter(ConnectionTypeId, connector);

                            if ((connectionParameter != null) && connectionParameter.SubElements.Contains("Value"))
                            {
                                ParameterHelper.SetParameter(valueConnectioType.ToString(CultureInfo.InvariantCulture), editor, connectionParameter, "Value");
                            }
                        }

                        // Commits the parameter writes made through the editor.
                        editor.Save(true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the NX10 rack number.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        public void SetRackNumber()
        {
            // An empty parent id selects the first branch, which picks the first unused rack
            // index; otherwise the module takes the number already used by another bus expansion
            // under the same parent, or else the lowest unused number.
            Guid parentId = this.ParentUniqueId;

            if (parentId.Equals(Guid.Empty))
            {
                // Maps each rack index from 0 to GetRackQuantity() - 1 to whether another bus
                // expansion already uses it; every entry starts false.
                Dictionary<int, bool> rackAdressDict = new Dictionary<int, bool>();

                for (int i = 0; i < RackDataBase.GetRackQuantity(); i++)
                {
                    rackAdressDict.Add(i, false);
                }

                IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);

                // Only direct sub-objects of the CPU device are scanned, and only those whose data
                // implements IBusExpansion and whose master tool connector is not explicit count
                // as users of a rack number.
                foreach (Guid subId in cpu.MetaObject.SubObjectGuids)
                {
                    IDeviceObject subObject = CoDeSysDeviceHelper.GetDevice(cpu.MetaObject.ProjectHandle, subId);

                    if ((subObject != null) && (Configuration.FindDevice(subObject.MetaObject) is IBusExpansion))
                    {
                        IConnector connectorExp = ParameterHelper.GetMasterToolConnector(subObject);

                        if ((connectorExp != null) && !connectorExp.IsExplicit)
                        {
                            int rackNum = 0;
                            // A value that does not parse leaves rackNum at 0, which then marks
                            // index 0 as used.
                            int.TryParse(ParameterHelper.GetConnectorParameter(RackNumber, connectorExp).SubElements["Value"].Value, out rackNum);

                            if (this.MetaObject != null)
                            {
                                parentId = this.MetaObject.ObjectGuid;

                                // The module's own entry under the CPU is skipped so that its
                                // current number does not block itself.
                                if (!parentId.Equals(subId))
                                {
                                    rackAdressDict[rackNum] = true;
                                }
                            }
                        }
                    }
                }

                // The editor is opened on this module before the value is written and is saved at
                // the end of the branch, even when no value changed.
                Editor editor = new Editor(this.MetaObject);
                IConnector connector = ParameterHelper.GetMasterToolConnector(this.DeviceObject);

                if (connector != null)
                {
                    _3SIParameter8 connectionParameter = ParameterHelper.GetConnectorParameter(RackNumber, connector);

                    if ((connectionParameter != null) && connectionParameter.SubElements.Contains("Value"))
                    {
                        // Writes the key of the first entry still false; for example, with four
                        // racks and other expansions on 0 and 1, the value becomes "2". When every
                        // entry is true the value is left unchanged.
                        foreach (KeyValuePair<int, bool> kvp in rackAdressDict)
                        {
                            if (!kvp.Value)
                            {
                                connectionParameter.SubElements["Value"].Value = kvp.Key.ToString(CultureInfo.InvariantCulture);

                                break;
                            }
                        }
                    }
                }

                editor.Save(true);
            }
            else
            {
                // Maps each other bus expansion's parent id to the first rack number seen under
                // that parent, so modules on the same rack share one number.
                Dictionary<Guid, int> rackAdressDict = new Dictionary<Guid, int>();
                // Collects every rack number used by other bus expansions, without duplicates.
                List<int> rackAddressUsed = new List<int>();
                IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);

                foreach (Guid subId in cpu.MetaObject.SubObjectGuids)
                {
                    IDeviceObject subObject = CoDeSysDeviceHelper.GetDevice(cpu.MetaObject.ProjectHandle, subId);

                    if (subObject != null)
                    {
                        ModuleDataBase subData = Configuration.FindDevice(subObject.MetaObject) as ModuleDataBase;

                        if (subData is IBusExpansion && subData != this)
                        {
                            IConnector connectorExp = ParameterHelper.GetMasterToolConnector(subObject);

                            if ((connectorExp != null) && !connectorExp.IsExplicit)
                            {
                                int rackNum = 0;
                                int.TryParse(ParameterHelper.GetConnectorParameter(RackNumber, connectorExp).SubElements["Value"].Value, out rackNum);

                                // Only the first expansion found under a parent sets its number;
                                // later ones under the same parent are ignored here but still
                                // count as used below.
                                if (!rackAdressDict.ContainsKey(subData.ParentUniqueId))
                                {
                                    rackAdressDict.Add(subData.ParentUniqueId, rackNum);
                                }

                                if (!rackAddressUsed.Contains(rackNum))
                                {
                                    rackAddressUsed.Add(rackNum);
                                }
                            }
                        }
                    }
                }

                // Lowest non-negative number not in use: with used numbers {0, 1, 3} the loop
                // stops at 2.
                int freeRackAddress = 0;

                while (rackAddressUsed.Contains(freeRackAddress))
                {
                    freeRackAddress++;
                }

                Editor editor = new Editor(this.MetaObject);
                IConnector connector = ParameterHelper.GetMasterToolConnector(this.DeviceObject);

                if (connector != null)
                {
                    _3SIParameter8 connectionParameter = ParameterHelper.GetConnectorParameter(RackNumber, connector);

                    if ((connectionParameter != null) && connectionParameter.SubElements.Contains("Value"))
                    {
                        string currentAddress = connectionParameter.SubElements["Value"].Value;
                        string freeAddress = freeRackAddress.ToString(CultureInfo.InvariantCulture);

                        // A module whose parent already holds another bus expansion copies that
                        // module's number instead of taking the free one.
                        if (rackAdressDict.ContainsKey(this.ParentUniqueId))
                        {
                            string correctAddress = rackAdressDict[this.ParentUniqueId].ToString(CultureInfo.InvariantCulture);

                            // Writes only when the value differs, leaving an already correct
                            // parameter untouched.
                            if (currentAddress != correctAddress)
                            {
                                connectionParameter.SubElements["Value"].Value = correctAddress;
                            }
                        }
                        else if (currentAddress != freeAddress)
                        {
                            // A module alone on its parent gets the lowest free number, unless it
                            // already has it.
                            connectionParameter.SubElements["Value"].Value = freeAddress;
                        }
                    }
                }

                // Saved in every case, as in the first branch.
                editor.Save(true);
            }
        }

        /// <summary>
        /// Sets parameter access right.
        /// </summary>
        /// <param name="parameterId">Parameter id.</param>
        /// <param name="onLine">Is online.</param>
        /// <param name="rights">Parameter access rights to set.</param>
        public void SetParameterAccessRight(long parameterId, bool onLine, AccessRight rights)
        {
            // Uses the same child connector the getters read; the access right is set on whatever
            // parameter the id selects there.
            ParameterHelper.GetConnectorParameter(parameterId, ChildConnector).SetAccessRight(onLine, rights);
        }

        /// <inheritdoc cref="IVerifiable.Verify(IVerifier, bool)" />
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // These checks only run before compilation; after compilation nothing is reported.
            if (afterCompile)
            {
                return;
            }

            base.Verify(verifier, afterCompile);

            // Modules on a rack without bus expansion support skip both the cable check and the
            // position check.
            if ((this.Rack != null) && this.Rack.HasBusExpansionSupport)
            {
                DeviceDataBase[] racks = this.Configuration.GetDevicesByType(typeof(RackDataBase));
                bool contextMenuMain = false;
                // Only the module RedundancyHelper returns as the main bus expansion reports the
                // cable error, so one error is raised instead of one per expansion.
                IMetaObjectStub metaObject = RedundancyHelper.GetMainBusExpansion(SystemInstances.Engine.Projects.PrimaryProject.Handle, this.MetaObject.ObjectGuid, this.Configuration);

                if (metaObject != null)
                {
                    contextMenuMain = this.UniqueId == metaObject.ObjectGuid;
                }

                // To avoid showing notify error on every rack
                if ((racks.Length > 1) & contextMenuMain)
                {
                    // A rack number of 0 marks the module as being on the first rack.
                    bool firstRack = RackNum == 0;
                    // True when the first rack in the configuration's rack list holds the maximum
                    // of two bus expansions.
                    bool hasBusExpansionOnSecondSlot = (racks[0] as RackDataBase).GetModuleCount(typeof(IBusExpansion)) == MaxBusExpansionsPerRack;
                    // True when the last rack in the list holds the maximum of two bus expansions.
                    bool hasBusExpansionOnLastSlot = (racks[racks.Length - 1] as RackDataBase).GetModuleCount(typeof(IBusExpansion)) == MaxBusExpansionsPerRack;

                    if (this.CableType == Strings.NotConnected)
                    {
                        // Because && binds tighter than ||, the error is raised when the module is
                        // not on the first rack, or is on the first rack and that rack holds two
                        // expansions, or the last rack holds two expansions.
                        if (!firstRack || firstRack && hasBusExpansionOnSecondSlot || hasBusExpansionOnLastSlot)
                        {
                            // The message names the rack by GetRackNumber(), so it shows the
                            // parsed and clamped parameter value.
                            string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_IncompatibleCabletype, GetRackNumber());

                            verifier.NotifyError(this.UniqueId, errorMessage);
                        }
                    }
                }

                // Runs whenever the rack supports bus expansion, regardless of the cable check
                // outcome or the number of racks.
                this.VerifyBusExpansionPosition(verifier);
            }
        }

        /// <summary>
        /// Checks that bus expansions occupy the slots reserved for them at the end of the rack;
        /// counts other than 1 or 2 are not checked, and each failing case reports one error and
        /// stops.
        /// </summary>
        private void VerifyBusExpansionPosition(IVerifier verifier)
        {
            if (this.Rack != null)
            {
                // Counts the modules of type IBusExpansion in this module's rack; the result picks
                // which slots are valid.
                int countPosition = this.Rack.GetModuleCount(typeof(IBusExpansion));

                if (countPosition == 1)
                {
                    // A single expansion must sit at TotalSlots - 2, for example slot 10 in a
                    // 12-slot rack.
                    if (this.RackSlot != this.Rack.TotalSlots - MaxBusExpansionsPerRack)
                    {
                        // Position errors are reported with Guid.Empty as the target rather than
                        // this module's id.
                        verifier.NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - MaxBusExpansionsPerRack, this.RackNum));
                    }
                }
                else if (countPosition == MaxBusExpansionsPerRack)
                {
                    // With two expansions, this module is valid at TotalSlots - 2 or TotalSlots -
                    // 4, for example slot 10 or 8 in a 12-slot rack.
                    if (this.RackSlot != this.Rack.TotalSlots - MaxBusExpansionsPerRack && this.RackSlot != this.Rack.TotalSlots - MaxBusExpansionsPerRack * 2)
                    {
                        // If another NX4000Data already holds the device list entry at TotalSlots
                        // - 2, the error tells this module to use TotalSlots - 4.
                        NX4000Data nx4data = Configuration.FindDevice(this.Rack.GetDeviceList()[this.Rack.TotalSlots - MaxBusExpansionsPerRack], SystemInstances.Engine.Projects.PrimaryProject.Handle) as NX4000Data;

                        if (nx4data != null)
                        {
                            verifier.NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - (MaxBusExpansionsPerRack * 2), this.RackNum));
                            return;
                        }

                        // Otherwise, if one holds the entry at TotalSlots - 4, the error points
                        // this module to TotalSlots - 2.
                        nx4data = Configuration.FindDevice(this.Rack.GetDeviceList()[this.Rack.TotalSlots - MaxBusExpansionsPerRack * 2], SystemInstances.Engine.Projects.PrimaryProject.Handle) as NX4000Data;

                        if (nx4data != null)
                        {
                            verifier.NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - MaxBusExpansionsPerRack, this.RackNum));
                            return;
                        }

                        // When neither reserved slot holds an NX4000Data, the other one is found
                        // anywhere in the rack and the two are ordered by slot.
                        foreach (Guid guid in this.Rack.GetDeviceList())
                        {
                            nx4data = Configuration.FindDevice(guid, SystemInstances.Engine.Projects.PrimaryProject.Handle) as NX4000Data;

                            if (nx4data != null && nx4data != this)
                            {
                                // If the other module is at a lower slot, this module is told to
                                // use the later slot TotalSlots - 2; otherwise it is told to use
                                // TotalSlots - 4.
                                if (nx4data.RackSlot < this.RackSlot)
                                {
                                    verifier.NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - MaxBusExpansionsPerRack, this.RackNum));
                                }
                                else
                                {
                                    verifier.NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - (MaxBusExpansionsPerRack * 2), this.RackNum));
                                }

                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
