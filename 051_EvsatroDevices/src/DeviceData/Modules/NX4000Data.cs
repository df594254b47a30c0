/*
 * Models a bus expansion module in a rack. It reads its connection type, cable type and rack
 * number from connector parameters on ChildConnector, and writes connection type and rack number
 * back through an Editor that is then saved. It checks cable and slot rules during verification.
 * SetRackNumber scans the CPU's sub-devices for other IBusExpansion modules to choose a rack
 * number, and Verify calls VerifyBusExpansionPosition after the cable check. CableDescription is
 * filled only as a side effect of reading CableType, so it is stale until CableType has been read.
 */
#define CODE_ANALYSIS

namespace Evsatro.Devices.DeviceData.Modules
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.Verification;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    #endregion
    [Serializable]
    public class NX4000Data : ModuleDataBase, IVerifiableOnCompilation, IBusExpansion
    {
        /// <summary>
        /// Cached parameter description. Only the CableType getter sets it, so it stays empty until
        /// that getter has run.
        /// </summary>
        private string _cableDescription = string.Empty;

        public NX4000Data()
            : base()
        {
        }

        public NX4000Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Connection type read from a connector parameter of ChildConnector, or 0 when the
        /// parameter or its Value sub-element is missing. Convert.ToInt32 with the invariant
        /// culture throws on non-numeric text instead of falling back to 0.
        /// </summary>
        public int ConnectionType
        {
            get
            {
                int retVal = 0;
                IParameter parameter = ParameterHelper.GetConnectorParameter(1627394050L, ChildConnector);
                if (parameter != null && parameter.SubElements.Contains("Value"))
                {
                    retVal = Convert.ToInt32(parameter.SubElements["Value"].Value, CultureInfo.InvariantCulture);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Returns whatever the last CableType read stored, so read CableType first to get a
        /// current value.
        /// </summary>
        public string CableDescription
        {
            get
            {
                return this._cableDescription;
            }
        }

        /// <summary>
        /// Visible name of the enumeration value chosen for the cable parameter, or empty when the
        /// parameter is missing. Each read also refreshes _cableDescription from the parameter's
        /// Description, so this getter has a side effect.
        /// </summary>
        public string CableType
        {
            get
            {
                string cableType = string.Empty;
                IParameter parameter = ParameterHelper.GetConnectorParameter(1627394049L, ChildConnector);
                if (parameter != null && parameter.SubElements.Contains("Value"))
                {
                    cableType = parameter.SubElements["Value"].EnumerationValue.VisibleName;
                    this._cableDescription = parameter.Description;
                }
                else
                {
                    cableType = string.Empty;
                    this._cableDescription = string.Empty;
                }

                return cableType;
            }
        }

        /// <summary>
        /// Parses the rack number parameter text leniently. A value containing '.' or '_' has those
        /// characters stripped ("1.2" gives 12). A value containing '-' loses its first character
        /// ("-5" gives 5). Anything else is parsed as it is. Text that still fails to parse gives
        /// 0, and so does a missing parameter.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public int GetRackNumber()
        {
            int retVal = 0;
            IParameter parameter = ParameterHelper.GetConnectorParameter(1627394048L, ChildConnector);
            if (parameter != null && parameter.SubElements.Contains("Value"))
            {
                if (parameter.SubElements["Value"].Value.Contains(".") || parameter.SubElements["Value"].Value.Contains("_"))
                {
                    if (!int.TryParse(parameter.SubElements["Value"].Value.Replace(".", string.Empty).Replace("_", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out retVal))
                    {
                        retVal = 0;
                    }
                }
                else if (parameter.SubElements["Value"].Value.Contains("-"))
                {
                    if (!int.TryParse(string.Format(CultureInfo.InvariantCulture, parameter.SubElements["Value"].Value).Remove(0, 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out retVal))
                    {
                        retVal = 0;
                    }
                }
                else
                {
                    if (!int.TryParse(parameter.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out retVal))
                    {
                        retVal = 0;
                    }
                }

                // Caps the result at the top only, so "40" becomes 31. Negative results such as
                // "-1.0" giving -10 are not raised here.
                if (retVal > 31)
                {
                    retVal = 31;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes a new connection type onto the given device, not onto this instance. It looks up
        /// the device's NX4000Data in the configuration. Only when that object's ConnectionType
        /// differs does it set the Value of the parameter on every connector of the project device
        /// that carries it. Nothing happens for a null device, a device that is not NX4000Data, an
        /// equal value, or no primary project.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public void SetConnectionType(ModuleDataBase device, int valueConnectioType)
        {
            if (device != null)
            {
                NX4000Data dev = Configuration.FindDevice(device.MetaObject) as NX4000Data;
                if (dev != null && dev.ConnectionType != valueConnectioType)
                {
                    _3S.ElreVia.Core.IProject project = AP.Deps.Engine.Projects.PrimaryProject;
                    if (project != null)
                    {
                        // The same editor is passed to every SetParameter call in the loop and
                        // saved once after it.
                        Editor editorMaster = new Editor(device.MetaObject);
                        foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(project.Handle, device.MetaObject.ObjectGuid).Connectors)
                        {
                            IParameter paramMaster = ParameterHelper.GetConnectorParameter(1627394050L, (IConnector)connector);
                            if (paramMaster != null && paramMaster.SubElements.Contains("Value"))
                            {
                                ParameterHelper.SetParameter(valueConnectioType.ToString(CultureInfo.InvariantCulture), (IEditor)editorMaster, (IParameter)paramMaster, "Value");
                            }
                        }

                        editorMaster.Save(true);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a rack number for this module, stores it in the rack number parameter of its
        /// master tool connector, then saves. Without a parent, it picks an unused number from the
        /// rack range. With a parent, it reuses the number of another bus expansion under the same
        /// parent, or else takes the lowest number no other bus expansion uses.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Can be safely ignored")]
        [Obsolete("MULTI-TARGET.")]
        public void SetRackNumber()
        {
            Guid parentGuid = this.ParentUniqueId;
            if (parentGuid.Equals(System.Guid.Empty))
            {
                // Keys run from 0 to GetRackQuantity() - 1. A value becomes true once another bus
                // expansion is found holding that number.
                Dictionary<int, bool> availableRackNumbers = new Dictionary<int, bool>();
                for (int i = 0; i < RackDataBase.GetRackQuantity(); i++)
                {
                    availableRackNumbers.Add(i, false);
                }

                IDeviceObject parentDevice = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
                foreach (Guid guidSubDevice in parentDevice.MetaObject.SubObjectGuids)
                {
                    IDeviceObject dev = CoDeSysDeviceHelper.GetDevice(parentDevice.MetaObject.ProjectHandle, guidSubDevice);
                    if (dev != null && Configuration.FindDevice(dev.MetaObject) is IBusExpansion)
                    {
                        IConnector masterToolDeviceInterface = ParameterHelper.GetMasterToolConnector(dev);
                        // Only bus expansions whose master tool connector is not explicit take
                        // part in rack numbering.
                        if (masterToolDeviceInterface != null && !masterToolDeviceInterface.IsExplicit)
                        {
                            int devRackNumber = 0;
                            // TryParse leaves devRackNumber at 0 when the text does not parse, so
                            // such a device marks rack 0 as used.
                            int.TryParse(((IDataElement)ParameterHelper.GetConnectorParameter(1627394048L, masterToolDeviceInterface)).SubElements["Value"].Value, out devRackNumber);
                            if (this.MetaObject != null)
                            {
                                parentGuid = this.MetaObject.ObjectGuid;
                                // Skips this module itself, so its own current number is not
                                // counted as taken.
                                if (!parentGuid.Equals(guidSubDevice))
                                {
                                    availableRackNumbers[devRackNumber] = true;
                                }
                            }
                        }
                    }
                }

                Editor objEditor = new Editor(MetaObject);
                IConnector connectorMaster = ParameterHelper.GetMasterToolConnector(DeviceObject);
                if (connectorMaster != null)
                {
                    IParameter parameterRackNumber = ParameterHelper.GetConnectorParameter(1627394048L, connectorMaster);
                    if (parameterRackNumber != null && parameterRackNumber.SubElements.Contains("Value"))
                    {
                        // Writes the first entry still false in the dictionary's enumeration. If
                        // every number is taken, the parameter keeps its old value.
                        foreach (var item in availableRackNumbers)
                        {
                            if (item.Value == false)
                            {
                                parameterRackNumber.SubElements["Value"].Value = item.Key.ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                    }
                }

                objEditor.Save(true);
            }
            else
            {
                // Maps each other bus expansion's parent id to the first rack number seen under
                // that parent. Later modules under the same parent do not overwrite it.
                Dictionary<Guid, int> countRackSlot = new Dictionary<Guid, int>();
                // Despite its name, this list holds the rack numbers already used by other bus
                // expansions, each listed once.
                List<int> availableRackNumbers = new List<int>();
                IDeviceObject parentDevice = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
                foreach (Guid guidSubDevice in parentDevice.MetaObject.SubObjectGuids)
                {
                    IDeviceObject dev = CoDeSysDeviceHelper.GetDevice(parentDevice.MetaObject.ProjectHandle, guidSubDevice);
                    if (dev != null)
                    {
                        ModuleDataBase modDev = Configuration.FindDevice(dev.MetaObject) as ModuleDataBase;
                        // Excludes this module, so its current number never blocks itself.
                        if (modDev is IBusExpansion && modDev != this)
                        {
                            IConnector masterToolDeviceInterface = ParameterHelper.GetMasterToolConnector(dev);
                            if (masterToolDeviceInterface != null && !masterToolDeviceInterface.IsExplicit)
                            {
                                int devRackNumber = 0;
                                int.TryParse(((IDataElement)ParameterHelper.GetConnectorParameter(1627394048L, masterToolDeviceInterface)).SubElements["Value"].Value, out devRackNumber);
                                if (!countRackSlot.ContainsKey(modDev.ParentUniqueId))
                                {
                                    countRackSlot.Add(modDev.ParentUniqueId, devRackNumber);
                                }

                                if (!availableRackNumbers.Contains(devRackNumber))
                                {
                                    availableRackNumbers.Add(devRackNumber);
                                }
                            }
                        }
                    }
                }

                // Finds the lowest non-negative number not in use. With 0, 1 and 3 taken, the loop
                // stops at 2.
                int newRackNumber = 0;
                while (availableRackNumbers.Contains(newRackNumber))
                {
                    newRackNumber++;
                }

                Editor objEditor = new Editor(MetaObject);
                IConnector connectorMaster = ParameterHelper.GetMasterToolConnector(DeviceObject);

                if (connectorMaster != null)
                {
                    IParameter parameterRackNumber = ParameterHelper.GetConnectorParameter(1627394048L, connectorMaster);
                    if (parameterRackNumber != null && parameterRackNumber.SubElements.Contains("Value"))
                    {
                        string value = parameterRackNumber.SubElements["Value"].Value;
                        string newRackNumberString = newRackNumber.ToString(CultureInfo.InvariantCulture);

                        // A module under the same parent shares this rack, so its number wins over
                        // the new one. For example, a sibling on rack 3 makes this module 3 even
                        // when 2 is free. The value is written only when it differs from the
                        // stored text.
                        if (countRackSlot.ContainsKey(this.ParentUniqueId))
                        {
                            string actualRackNumber = countRackSlot[this.ParentUniqueId].ToString(CultureInfo.InvariantCulture);
                            if (value != actualRackNumber)
                            {
                                parameterRackNumber.SubElements["Value"].Value = actualRackNumber;
                            }
                        }
                        else if (value != newRackNumberString)
                        {
                            parameterRackNumber.SubElements["Value"].Value = newRackNumberString;
                        }
                    }
                }

                // Save runs even when no value changed or no master connector was found.
                objEditor.Save(true);
            }
        }

        /// <summary>
        /// Runs only in the pre-compile pass and passes false to the base. The cable check applies
        /// only to the main bus expansion, in a rack with bus expansion support, when the
        /// configuration has more than one rack. There, a NotConnected cable is an error unless
        /// this module is on rack 0 and neither the first nor the last rack holds two bus
        /// expansions. The position check then runs for any rack with bus expansion support.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (afterCompile == true) return;
            base.Verify(verifier, false);

            ////Check ConnectionType
            if (Rack != null && Rack.HasBusExpansionSupport == true)
            {
                // All racks in the configuration. The first and last entries are used as the first
                // and last racks when counting bus expansions.
                DeviceDataBase[] nx400DevList = this.Configuration.GetDevicesByType(typeof(RackDataBase));
                bool isMainBusExpansion = false;
                IMetaObjectStub busExpansionMainDev = RedundancyHelper.GetMainBusExpansion(AP.Deps.Engine.Projects.PrimaryProject.Handle, MetaObject.ObjectGuid, this.Configuration);
                if (busExpansionMainDev != null)
                {
                    isMainBusExpansion = UniqueId == busExpansionMainDev.ObjectGuid;
                }

                if (nx400DevList.Length > 1 & isMainBusExpansion == true)
                {
                    bool racknumberIsZero = RackNum == 0;
                    bool firstRackHas2Nx4000 = (nx400DevList[0] as RackDataBase).GetModuleCount(typeof(IBusExpansion)) == 2;
                    bool lastRackHas2Nx4000 = (nx400DevList[nx400DevList.Length - 1] as RackDataBase).GetModuleCount(typeof(IBusExpansion)) == 2;
                    // Reading CableType here also refreshes _cableDescription.
                    if (this.CableType == Strings.NotConnected)
                    {
                        if (!racknumberIsZero || (racknumberIsZero && firstRackHas2Nx4000) || lastRackHas2Nx4000)
                        {
                            // The message shows the parsed and capped value from GetRackNumber,
                            // not RackNum.
                            string errorText = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_IncompatibleCabletype, GetRackNumber());
                            verifier.NotifyError(UniqueId, errorText);
                        }
                    }
                }

                ////Check BusExpansion position
                this.VerifyBusExpansionPosition(verifier);
            }
        }

        /// <summary>
        /// Checks this module's slot against the number of bus expansions in its rack. With one, it
        /// must sit at TotalSlots - 2, which is slot 8 in a 10-slot rack. With two, it must sit at
        /// TotalSlots - 2 or TotalSlots - 4, which is 8 or 6. When this module is misplaced, the
        /// message suggests the reserved slot the other NX4000 does not already occupy. Three or
        /// more bus expansions are not checked, and errors are reported against Guid.Empty, not
        /// this device.
        /// </summary>
        private void VerifyBusExpansionPosition(IVerifier verifier)
        {
            if (Rack is RackDataBase)
            {
                int nx4000GroupCount = Rack.GetModuleCount(typeof(IBusExpansion));
                if (nx4000GroupCount == 1)
                {
                    if (this.RackSlot != Rack.TotalSlots - 2)
                    {
                        string showWarning = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - 2, this.RackNum);
                        verifier.NotifyError(System.Guid.Empty, showWarning);
                    }
                }
                else if (nx4000GroupCount == 2)
                {
                    if (this.RackSlot != Rack.TotalSlots - 2 && this.RackSlot != Rack.TotalSlots - 4)
                    {
                        // GetDeviceList is indexed with slot numbers here, so this fetches the
                        // device at TotalSlots - 2.
                        NX4000Data data = Configuration.FindDevice(this.Rack.GetDeviceList()[this.Rack.TotalSlots - 2], AP.Deps.Engine.Projects.PrimaryProject.Handle) as NX4000Data;
                        if (data != null)
                        {
                            string showWarning = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - 4, this.RackNum);
                            verifier.NotifyError(System.Guid.Empty, showWarning);
                        }
                        else
                        {
                            data = Configuration.FindDevice(this.Rack.GetDeviceList()[this.Rack.TotalSlots - 4], AP.Deps.Engine.Projects.PrimaryProject.Handle) as NX4000Data;
                            if (data != null)
                            {
                                string showWarning = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - 2, this.RackNum);
                                verifier.NotifyError(System.Guid.Empty, showWarning);
                            }
                            else
                            {
                                // Neither reserved slot holds an NX4000, so the other one's
                                // position decides. If it sits at a lower slot than this module,
                                // the message suggests TotalSlots - 2, otherwise TotalSlots - 4.
                                foreach (var item in this.Rack.GetDeviceList())
                                {
                                    data = Configuration.FindDevice(item, AP.Deps.Engine.Projects.PrimaryProject.Handle) as NX4000Data;
                                    if (data != null && data != this)
                                    {
                                        if (data.RackSlot < this.RackSlot)
                                        {
                                            string showWarning = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - 2, this.RackNum);
                                            verifier.NotifyError(System.Guid.Empty, showWarning);
                                        }
                                        else
                                        {
                                            string showWarning = string.Format(CultureInfo.InvariantCulture, Strings.NX4000Data_BusExpansionSlotError, this.DeviceName, this.Rack.TotalSlots - 4, this.RackNum);
                                            verifier.NotifyError(System.Guid.Empty, showWarning);
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
