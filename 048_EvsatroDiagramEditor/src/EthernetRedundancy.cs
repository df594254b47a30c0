/*
 * Keeps Ethernet redundancy settings consistent across the devices of a project by reacting to
 * object manager events. Modification events on NX5000 devices or on Ethernet connectors only
 * queue the affected device guid in guidMasterEthernet and raise _modifiedEthernet. The queue is
 * drained on Application.Idle or just before the project is saved, and each guid that still exists
 * goes through OnObjectModified. That method re-syncs Ethernet offsets and membership flags,
 * re-runs SetRedundancy for devices with active Ethernet redundancy when the project CPU and
 * license allow it, and calls RemoveRedundancy on partners left without a master. A master and its
 * partner are paired only by rack-and-slot: the partner sits at the master's value plus 2. Most
 * edits open an object with GetObjectToModify, change its parameters, and hand it back with
 * SetObject plus a flag saying whether anything changed.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeBase.Helper;
using CodeObject;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// The instance owns the queue of pending device guids and the event subscriptions. The static
    /// methods work directly on project objects and can be called without an instance, but the
    /// pending-change flag behind them is static and shared.
    /// </summary>
    [TypeGuid("{C6593865-4572-433F-81F1-4EC72064FC64}")]
    [SystemInterface("EthernetRedundancy")]
    public class EthernetRedundancy
    {
        /// <summary>
        /// Static, so every instance and the public ModifiedEthernet property read and write the
        /// same flag. It is raised when a guid is queued and lowered only after the queue has been
        /// drained or dropped.
        /// </summary>
        private static bool _modifiedEthernet;
        /// <summary>
        /// Guids of devices whose redundancy must be recomputed. Duplicates are kept out by a
        /// Contains check before each Add, and writers take lock(this) in the event handlers and in
        /// the idle handler.
        /// </summary>
        private List<Guid> guidMasterEthernet = new List<Guid>();
        /// <summary>
        /// True while OnObjectModified runs. The device branch of ObjectMgr_ObjectModified checks
        /// it so that SetObject calls made by the recomputation itself do not queue the same NX
        /// device again.
        /// </summary>
        private bool _inEthernetRedundancy = false;

        /// <summary>
        /// Parameter ids passed to ParameterHelper.GetConnectorParameter. Rack-and-slot, the two
        /// membership flags and the Ethernet offsets are read from a device's first connector
        /// (Connectors[0]). The redundancy, address, DNS and device-name ids are read from the
        /// Ethernet parent connector.
        /// </summary>
        private const long RackAndSlotParameterId = 1074855936L;
        private const long ProjectCpuRedundancyMemberParameterId = 2147483654L;
        private const long ActiveProjectCpuRedundancyParameterId = 2147483658L;
        private const long EthernetOffsetInParameterId = 16777218L;
        private const long EthernetOffsetInValueParameterId = 2147483656L;
        private const long EthernetOffsetOutParameterId = 33554434L;
        private const long EthernetOffsetOutValueParameterId = 2147483659L;
        private const long RedundancyIsActiveParameterId = 6L;
        private const long RedundancyMasterParameterId = 14L;
        private const long IpAddressParameterId = 1L;
        private const long SubnetMaskParameterId = 13L;
        private const long GatewayAddressParameterId = 2L;
        private const long Dns1AddressParameterId = 3L;
        private const long Dns2AddressParameterId = 4L;
        private const long Dns3AddressParameterId = 5L;
        private const long DeviceNameParameterId = 17L;
        /// <summary>
        /// Compared with IExplicitConnector.ModuleType to recognise Ethernet connectors. Only those
        /// with ConnectorRole.Parent are read or changed.
        /// </summary>
        private const int EthernetModuleType = 60000;
        /// <summary>
        /// Membership parameters hold their state as text, so these are compared with Value by
        /// string equality. "1" marks a device as taking part, and "0" as not.
        /// </summary>
        private const string IsAMember = "1";
        private const string NotIsAMember = "0";

        /// <summary>
        /// CTOR
        /// </summary>
        public EthernetRedundancy()
        {
            // Two handlers are attached to the same ObjectModified event. OnModifiedFastDiag
            // corrects odd output offsets, while ObjectMgr_ObjectModified only queues work for
            // later.
            AP.Deps.ObjectMgr.ObjectModified += OnModifiedFastDiag;
            AP.Deps.ObjectMgr.ObjectModified += ObjectMgr_ObjectModified;
            AP.Deps.ObjectMgr.ObjectRemoving += ObjectMgr_ObjectRemoving;
            AP.Deps.ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
            AP.Deps.ObjectMgr.ProjectSaving += ObjectMgr_ProjectSaving;
            // Queued guids are processed when the message loop goes idle, so a burst of
            // modifications to the same device leads to one recomputation.
            Application.Idle += OnApplicationIdle;
        }

        /// <summary>
        /// Whether an Ethernet device was modified.
        /// </summary>
        public static bool ModifiedEthernet { get => _modifiedEthernet; set => _modifiedEthernet = value; }

        /// <summary>
        /// Sets redundancy for Project CPU and NX boundle.
        /// </summary>
        public static void SetRedundancy(IDeviceObject deviceMaster)
        {
            // A null master does nothing. Otherwise one of two branches runs. NX5000 masters are
            // validated against the device two slots to the right, and their settings are copied
            // onto it. CPUs listed in ListCPUAccept copy settings from each primary connector to
            // its paired secondary connector.
            if (deviceMaster != null)
            {
                #region Modules Search and Redundancy Detection
                bool checkRedundancy = false;
                bool checkNx = false;

                // Only an Ethernet parent connector whose RedundancyIsActive parses as true starts
                // the partner search. Every other sub-object is just handed back unchanged.
                if (deviceMaster.IsNX5000())
                {
                    // masterObj is the editable copy of the master. It is handed back at the end
                    // of this branch with checkNx, which becomes true whenever a flag on the
                    // master was reset.
                    IMetaObject masterObj = AP.Deps.ObjectMgr.GetObjectToModify(deviceMaster.MetaObject);
                    // The master's rack-and-slot decides where the partner must sit. If the
                    // parameter is missing, the sub-object loop is skipped and masterObj is handed
                    // back unmodified.
                    IParameter rackAndSlotMasterNx = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, (masterObj.Object as IDeviceObject).Connectors[0]);
                    if (rackAndSlotMasterNx != null)
                    {
                        // These two membership flags are reset to their defaults in every
                        // rejection path below. Both lookups may return null, and each write is
                        // guarded.
                        IParameter projectCpuRedundancyMember = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, (masterObj.Object as IDeviceObject).Connectors[0]);
                        IParameter activeProjectCpuRedundancy = ParameterHelper.GetConnectorParameter(ActiveProjectCpuRedundancyParameterId, (masterObj.Object as IDeviceObject).Connectors[0]);

                        foreach (Guid slave in masterObj.SubObjectGuids)
                        {
                            // Each sub-object is opened for modification from the master's
                            // project, and is handed back at the end of its pass with issave.
                            IMetaObject slaveObj = AP.Deps.ObjectMgr.GetObjectToModify(deviceMaster.MetaObject.ProjectHandle, slave);
                            var issave = false;
                            // This looks up the module data of masterObj, not of the sub-object,
                            // so the value is the same on every pass. Its Rack supplies TotalSlots
                            // for the last-slot check.
                            ModuleDataBase slaveDataBase = Configuration.FindDevice(masterObj) as ModuleDataBase;
                            if (typeof(IExplicitConnector).IsAssignableFrom(slaveObj.Object.GetType()))
                            {
                                IExplicitConnector connector = slaveObj.Object as IExplicitConnector;
                                var module = connector.ModuleType;
                                if (module.Equals(EthernetModuleType))
                                {
                                    if (connector.ConnectorRole.Equals(ConnectorRole.Parent))
                                    {
                                        // These master values are the source for the partner's
                                        // copies made further down. Any of them may be null, and
                                        // each copy is skipped when either side is missing.
                                        IParameter ethernetRedundancy = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, connector);
                                        IParameter redundancyMaster = ParameterHelper.GetConnectorParameter(RedundancyMasterParameterId, connector);
                                        IParameter ipAddress = ParameterHelper.GetConnectorParameter(IpAddressParameterId, connector);
                                        IParameter subnetMask = ParameterHelper.GetConnectorParameter(SubnetMaskParameterId, connector);
                                        IParameter gatewayAdress = ParameterHelper.GetConnectorParameter(GatewayAddressParameterId, connector);
                                        IParameter dns1Adress = ParameterHelper.GetConnectorParameter(Dns1AddressParameterId, connector);
                                        IParameter dns2Adress = ParameterHelper.GetConnectorParameter(Dns2AddressParameterId, connector);
                                        IParameter dns3Adress = ParameterHelper.GetConnectorParameter(Dns3AddressParameterId, connector);
                                        IParameter deviceName = ParameterHelper.GetConnectorParameter(DeviceNameParameterId, connector);
                                        // Ethernet Redundancy is Activated 
                                        if (ethernetRedundancy != null && bool.Parse(ethernetRedundancy.Value))
                                        {
                                            // slaveDevice is the accepted partner, and
                                            // existinModule tells whether one was found.
                                            // isLastModuleRack is true when no slot exists to the
                                            // right of the master.
                                            IDeviceObject slaveDevice = null;
                                            bool existinModule = false;
                                            bool isLastModuleRack = false;

                                            if (slaveDataBase != null)
                                            {
                                                if (slaveDataBase.Rack != null)
                                                {
                                                    // The partner slot is the master's rack-and-slot
                                                    // plus 2. For example, a master at 4 in a rack with
                                                    // TotalSlots 6 gives 4 + 2 = 6, so the master counts
                                                    // as the last module and redundancy is refused
                                                    // below.
                                                    if ((int.Parse(rackAndSlotMasterNx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + 2) == slaveDataBase.Rack.TotalSlots)
                                                    {
                                                        isLastModuleRack = true;
                                                    }
                                                }
                                            }

                                            #region Calculation Rack&Slot Next Module
                                            if (!isLastModuleRack)
                                            {
                                                // Every device in the project is scanned, not only
                                                // siblings, because the partner is identified by its
                                                // rack-and-slot value alone.
                                                IEnumerable<IDeviceObject> slavesList = deviceMaster.MetaObject.ProjectHandle.FindAllObjects<IDeviceObject>();
                                                foreach (IDeviceObject slaveDev in slavesList)
                                                {
                                                    if (slaveDev.MetaObject.ObjectGuid != deviceMaster.MetaObject.ObjectGuid && slaveDev.IsNX5000())
                                                    {
                                                        // The candidate's rack-and-slot and membership flag
                                                        // both come from its first connector. Both values
                                                        // are compared as invariant-culture integers or as
                                                        // "0"/"1" text.
                                                        IParameter rackAndSlotSlaveNx = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, slaveDev.Connectors[0]);
                                                        IParameter projectCpuRedundancyMemberSlave = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, slaveDev.Connectors[0]);
                                                        // A candidate at master + 2 that is not yet a member
                                                        // ("0") is provisionally accepted.
                                                        if ((int.Parse(rackAndSlotMasterNx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + 2) == int.Parse(rackAndSlotSlaveNx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
                                                            && projectCpuRedundancyMemberSlave.Value == NotIsAMember)
                                                        {
                                                            existinModule = true;

                                                            // The candidate's first sub-object is read as an
                                                            // explicit connector. If that connector already has
                                                            // sub-objects of its own, the candidate is rejected:
                                                            // the master's redundancy is switched off, its
                                                            // membership flags are reset, and an error is shown.
                                                            if (((IExplicitConnector)AP.Deps.ObjectMgr.GetObjectToRead(slaveDev.MetaObject.ProjectHandle, slaveDev.MetaObject.SubObjectGuids[0]).Object).MetaObject.SubObjectGuids.Length > 0)
                                                            {
                                                                existinModule = false;
                                                                checkRedundancy = true;
                                                                issave = true;
                                                                checkNx = true;
                                                                // false.ToString() is "False", so this stores
                                                                // "FALSE". bool.Parse accepts that spelling
                                                                // case-insensitively on the next read.
                                                                ethernetRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);

                                                                if (projectCpuRedundancyMember != null)
                                                                {
                                                                    projectCpuRedundancyMember.Value = projectCpuRedundancyMember.DefaultValue;
                                                                }

                                                                if (activeProjectCpuRedundancy != null)
                                                                {
                                                                    activeProjectCpuRedundancy.Value = activeProjectCpuRedundancy.DefaultValue;
                                                                }

                                                                AP.Deps.Engine.MessageService.Error(Strings.ProfibusRedundancy_Right_Side);
                                                                // break ends the device scan. existinModule is false
                                                                // and checkRedundancy is true, so the generic "no
                                                                // next module" error further down is skipped and
                                                                // only the message above is shown.
                                                                break;
                                                            }

                                                            // The candidate's connectors are searched for an
                                                            // Ethernet parent, and the last match wins. If
                                                            // redundancy is already active there, an error is
                                                            // reported, but the candidate is still kept as
                                                            // slaveDevice.
                                                            IParameter containMasterMac = null;
                                                            IEnumerable<IExplicitConnector> slaveDevConnectors = slaveDev.GetExplicitConnectors();
                                                            foreach (IExplicitConnector devConnector in slaveDevConnectors)
                                                            {
                                                                if (devConnector.ModuleType == EthernetModuleType && devConnector.ConnectorRole == ConnectorRole.Parent)
                                                                {
                                                                    containMasterMac = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, devConnector);
                                                                }
                                                            }

                                                            if (containMasterMac != null && bool.Parse(containMasterMac.Value))
                                                            {
                                                                AP.Deps.Engine.MessageService.Error(Strings.ProjectConstraintsVerifier_Profius_TwoModules);
                                                            }

                                                            // If several devices match master + 2 with
                                                            // membership "0", the last one scanned is the one
                                                            // kept.
                                                            slaveDevice = slaveDev;
                                                        }

                                                        // A device at master + 2 that is already a member
                                                        // ("1") belongs to another pairing. The master's
                                                        // redundancy is switched off and its flags are
                                                        // reset. The scan continues, but existinModule stays
                                                        // false for this match.
                                                        if ((int.Parse(rackAndSlotMasterNx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + 2) == int.Parse(rackAndSlotSlaveNx.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
                                                            && projectCpuRedundancyMemberSlave.Value == IsAMember)
                                                        {
                                                            existinModule = false;
                                                            checkRedundancy = true;
                                                            issave = true;
                                                            checkNx = true;
                                                            ethernetRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);

                                                            if (projectCpuRedundancyMember != null)
                                                            {
                                                                projectCpuRedundancyMember.Value = projectCpuRedundancyMember.DefaultValue;
                                                            }

                                                            if (activeProjectCpuRedundancy != null)
                                                            {
                                                                activeProjectCpuRedundancy.Value = activeProjectCpuRedundancy.DefaultValue;
                                                            }

                                                            AP.Deps.Engine.MessageService.Error(Strings.EthernetRedundancy_NextModuleIsTrue);
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion

                                            #region In Case Errors

                                            // Exactly one outcome is chosen, in this order: no
                                            // slot to the right, no usable partner, or an accepted
                                            // partner. Each rejection switches redundancy off,
                                            // resets both master flags, marks the master and the
                                            // sub-object for saving, and shows a specific error.
                                            if (isLastModuleRack)
                                            {
                                                checkNx = true;
                                                checkRedundancy = true;
                                                issave = true;
                                                ethernetRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);

                                                if (projectCpuRedundancyMember != null)
                                                {
                                                    projectCpuRedundancyMember.Value = projectCpuRedundancyMember.DefaultValue;
                                                }

                                                if (activeProjectCpuRedundancy != null)
                                                {
                                                    activeProjectCpuRedundancy.Value = activeProjectCpuRedundancy.DefaultValue;
                                                }

                                                AP.Deps.Engine.MessageService.Error(Strings.EthernetRedundancy_LastModuleInTheRack);
                                            }
                                            else if (!existinModule && !checkRedundancy)
                                            {
                                                checkNx = true;
                                                checkRedundancy = true;
                                                issave = true;
                                                ethernetRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);

                                                if (projectCpuRedundancyMember != null)
                                                {
                                                    projectCpuRedundancyMember.Value = projectCpuRedundancyMember.DefaultValue;
                                                }

                                                if (activeProjectCpuRedundancy != null)
                                                {
                                                    activeProjectCpuRedundancy.Value = activeProjectCpuRedundancy.DefaultValue;
                                                }

                                                AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, Strings.Redundancy_NoNextModule, "NX5000"));
                                            }
                                            else if (existinModule && slaveDevice != null)
                                            {
                                                #region SlaveAlreadyConfigured
                                                // The accepted partner is opened for modification.
                                                // isSaveSlave tracks changes to its own flags, and
                                                // those are saved after its sub-objects.
                                                IMetaObject slaveDeviceObj = AP.Deps.ObjectMgr.GetObjectToModify(slaveDevice.MetaObject);
                                                bool isSaveSlave = false;

                                                // By value, redundancyMasterPerSlave holds the
                                                // partner's ProjectCpuRedundancyMember parameter,
                                                // and projectCpuRedundancyMemberPerSlave holds its
                                                // ActiveProjectCpuRedundancy parameter.
                                                IParameter redundancyMasterPerSlave = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, (slaveDeviceObj.Object as IDeviceObject).Connectors[0]);
                                                IParameter projectCpuRedundancyMemberPerSlave = ParameterHelper.GetConnectorParameter(ActiveProjectCpuRedundancyParameterId, (slaveDeviceObj.Object as IDeviceObject).Connectors[0]);

                                                // Each sub-object of the partner is opened and
                                                // handed back. Only the Ethernet parent connector
                                                // receives the master's settings.
                                                foreach (Guid slaveSub in slaveDeviceObj.SubObjectGuids)
                                                {
                                                    IMetaObject slaveModNX = AP.Deps.ObjectMgr.GetObjectToModify(slaveDeviceObj.ProjectHandle, slaveSub);
                                                    var isSaveSlaveOnRight = false;
                                                    if (typeof(IExplicitConnector).IsAssignableFrom(slaveModNX.Object.GetType()))
                                                    {
                                                        IExplicitConnector connectorNx = slaveModNX.Object as IExplicitConnector;
                                                        if (connectorNx.ModuleType.Equals(EthernetModuleType))
                                                        {
                                                            if (connectorNx.ConnectorRole.Equals(ConnectorRole.Parent))
                                                            {
                                                                IParameter ethernetRedundancySlave = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, connectorNx);
                                                                IParameter redundancyMasterSlave = ParameterHelper.GetConnectorParameter(RedundancyMasterParameterId, connectorNx);
                                                                IParameter ipAddressSlave = ParameterHelper.GetConnectorParameter(IpAddressParameterId, connectorNx);
                                                                IParameter subnetMaskSlave = ParameterHelper.GetConnectorParameter(SubnetMaskParameterId, connectorNx);
                                                                IParameter gatewayAdressSlave = ParameterHelper.GetConnectorParameter(GatewayAddressParameterId, connectorNx);
                                                                IParameter dns1AdressSlave = ParameterHelper.GetConnectorParameter(Dns1AddressParameterId, connectorNx);
                                                                IParameter dns2AdressSlave = ParameterHelper.GetConnectorParameter(Dns2AddressParameterId, connectorNx);
                                                                IParameter dns3AdressSlave = ParameterHelper.GetConnectorParameter(Dns3AddressParameterId, connectorNx);
                                                                IParameter deviceNameSlave = ParameterHelper.GetConnectorParameter(DeviceNameParameterId, connectorNx);

                                                                // Settings are copied only while the partner is not
                                                                // itself a project member ("0"). A member partner
                                                                // keeps its own values.
                                                                if (redundancyMasterPerSlave != null && redundancyMasterPerSlave.Value == NotIsAMember)
                                                                {
                                                                    // The partner's own redundancy switch is turned off,
                                                                    // so only the master's connector drives the pair.
                                                                    if (ethernetRedundancySlave != null && bool.Parse(ethernetRedundancySlave.Value))
                                                                    {
                                                                        isSaveSlaveOnRight = true;
                                                                        ethernetRedundancySlave.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                                                                    }

                                                                    // Each copy compares first and writes only on a
                                                                    // difference. isSaveSlaveOnRight therefore tells
                                                                    // SetObject whether this sub-object really changed.
                                                                    if (redundancyMaster != null && redundancyMasterSlave != null)
                                                                    {
                                                                        if (redundancyMasterSlave.Value != redundancyMaster.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            redundancyMasterSlave.Value = redundancyMaster.Value;
                                                                        }
                                                                    }
                                                                    if (ipAddress != null && ipAddressSlave != null)
                                                                    {
                                                                        if (ipAddressSlave.Value != ipAddress.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            ipAddressSlave.Value = ipAddress.Value;
                                                                        }
                                                                    }
                                                                    if (subnetMask != null && subnetMaskSlave != null)
                                                                    {
                                                                        if (subnetMaskSlave.Value != subnetMask.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            subnetMaskSlave.Value = subnetMask.Value;
                                                                        }
                                                                    }
                                                                    if (gatewayAdress != null && gatewayAdressSlave != null)
                                                                    {
                                                                        if (gatewayAdressSlave.Value != gatewayAdress.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            gatewayAdressSlave.Value = gatewayAdress.Value;
                                                                        }
                                                                    }
                                                                    if (dns1Adress != null && dns1AdressSlave != null)
                                                                    {
                                                                        if (dns1AdressSlave.Value != dns1Adress.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            dns1AdressSlave.Value = dns1Adress.Value;
                                                                        }
                                                                    }
                                                                    if (dns2Adress != null && dns2AdressSlave != null)
                                                                    {
                                                                        if (dns2AdressSlave.Value != dns2Adress.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            dns2AdressSlave.Value = dns2Adress.Value;
                                                                        }
                                                                    }
                                                                    if (dns3Adress != null && dns3AdressSlave != null)
                                                                    {
                                                                        if (dns3AdressSlave.Value != dns3Adress.Value)
                                                                        {
                                                                            isSaveSlaveOnRight = true;
                                                                            dns3AdressSlave.Value = dns3Adress.Value;
                                                                        }
                                                                    }
                                                                    if (redundancyMasterPerSlave.Value != NotIsAMember)
                                                                    {
                                                                        isSaveSlave = true;
                                                                        redundancyMasterPerSlave.Value = NotIsAMember;
                                                                    }
                                                                    // Setting the partner's ActiveProjectCpuRedundancy
                                                                    // to "1" marks it as the partner. OnObjectModified
                                                                    // later uses that mark to find partners and check
                                                                    // that a master still sits two slots to their left.
                                                                    if (projectCpuRedundancyMemberPerSlave != null && projectCpuRedundancyMemberPerSlave.Value != IsAMember)
                                                                    {
                                                                        isSaveSlave = true;
                                                                        projectCpuRedundancyMemberPerSlave.Value = IsAMember;
                                                                    }
                                                                    // Names are compared upper-cased and stored
                                                                    // upper-cased. For example, a master name "nx-a" and
                                                                    // a partner name "NX-A" compare equal, so nothing is
                                                                    // written, while a partner "nx-b" would become
                                                                    // "NX-A".
                                                                    if (deviceNameSlave != null &&
                                                                        deviceNameSlave.Value.ToUpper(CultureInfo.InvariantCulture) != deviceName.Value.ToUpper(CultureInfo.InvariantCulture))
                                                                    {
                                                                        isSaveSlaveOnRight = true;
                                                                        deviceNameSlave.Value = deviceName.Value.ToUpper(CultureInfo.InvariantCulture);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Every partner sub-object is handed back, including
                                                    // non-connectors. Only those actually changed are
                                                    // flagged.
                                                    AP.Deps.ObjectMgr.SetObject(slaveModNX, isSaveSlaveOnRight, null);
                                                }

                                                // A master that is a project member must not also
                                                // carry the partner mark, so its
                                                // ActiveProjectCpuRedundancy is forced to "0", and
                                                // checkNx makes the master save report the change.
                                                if (projectCpuRedundancyMember != null && projectCpuRedundancyMember.Value == IsAMember)
                                                {
                                                    if (activeProjectCpuRedundancy != null && activeProjectCpuRedundancy.Value != NotIsAMember)
                                                    {
                                                        checkNx = true;
                                                        activeProjectCpuRedundancy.Value = NotIsAMember;
                                                    }
                                                }

                                                AP.Deps.ObjectMgr.SetObject(slaveDeviceObj, isSaveSlave, null);
                                                #endregion
                                            }

                                            #endregion
                                        }
                                    }
                                }
                            }

                            // Every master sub-object is handed back on each pass, with issave
                            // true only if a rejection or reset touched it.
                            AP.Deps.ObjectMgr.SetObject(slaveObj, issave, null);
                        }
                    }

                    // The master is saved last, after all sub-objects and the partner have been
                    // handed back.
                    AP.Deps.ObjectMgr.SetObject(masterObj, checkNx, null);
                }
                else if (CoDeSysDeviceHelper.ListCPUAccept.Contains(deviceMaster.DeviceIdentification.Id))
                {
                    // Each explicit connector is mapped to its (primary, secondary) pair. Distinct
                    // compares the tuples element by element, so a pair reported through more than
                    // one connector is processed once.
                    foreach (var (primaryConnector, secondaryConnector) in deviceMaster.ToStub().GetExplicitConnectors().ToObjects<IExplicitConnector>().Select(c => c.GetConnectorPair()).Distinct())
                    {
                        // Either redundancy or switch mode on the primary connector is enough to
                        // mirror its settings onto the secondary.
                        bool isRedundancyEnabled = primaryConnector.IsRedundancyEnabled();
                        bool isSwitchModeEnabled = primaryConnector.IsSwitchModeEnabled();
                        if (isRedundancyEnabled || isSwitchModeEnabled)
                        {
                            // RedundancyIsActiveParameterId is not in this list, so the secondary
                            // keeps its own redundancy switch. Only master selection, addressing,
                            // DNS and device name are mirrored.
                            List<long> parametersToUpdate = new List<long>
                            {
                                RedundancyMasterParameterId,
                                IpAddressParameterId,
                                SubnetMaskParameterId,
                                GatewayAddressParameterId,
                                Dns1AddressParameterId,
                                Dns2AddressParameterId,
                                Dns3AddressParameterId,
                                DeviceNameParameterId,
                            };

                            // The lambda edits the secondary connector, and its return value
                            // reports whether any parameter was changed.
                            secondaryConnector.ToStub().ToGenericEditor().TryModifyAndSaveObject(editor =>
                            {
                                var connector = editor.GetObject<IExplicitConnector>(true);
                                bool anyUpdated = false;
                                foreach (var parameter in parametersToUpdate)
                                {
                                    // The loop runs for every id even after a change was found,
                                    // because the result is collected in anyUpdated rather than by
                                    // returning early.
                                    if (CopyParameterValueWhenDifferent(parameter, primaryConnector, connector))
                                    {
                                        anyUpdated = true;
                                    }
                                }
                                return anyUpdated;
                            });
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Updates the Ethernet offset value parameters from the mapped IEC addresses.
        /// </summary>
        public static void SetEthernetOffset(IMetaObject devModified, out bool modified)
        {
            // Copies the numeric Address of each offset parameter's IEC mapping into the matching
            // value parameter on the device's first connector, once for input and once for output.
            // For example, an input mapping parsed to Address 10 with the value parameter at "8"
            // writes "10" and sets modified. devModified must be an editable object, and callers
            // pass the result to SetObject with modified.
            modified = false;
            IecVariable ethernetOffsetIn;
            IParameter ethernetOffsetInParameter = ParameterHelper.GetConnectorParameter(EthernetOffsetInParameterId, (devModified.Object as IDeviceObject).Connectors[0]);
            IParameter ethernetOffsetInParameterValue = ParameterHelper.GetConnectorParameter(EthernetOffsetInValueParameterId, (devModified.Object as IDeviceObject).Connectors[0]);
            // If the offset parameter is missing or its IEC address fails to parse, the value
            // parameter is left as it is, and modified is not raised for this side.
            if (ethernetOffsetInParameter != null && IecVariable.TryParse(ethernetOffsetInParameter.IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture), out ethernetOffsetIn))
            {
                if (ethernetOffsetInParameterValue != null)
                {
                    if (ethernetOffsetInParameterValue.Value != ethernetOffsetIn.Address.ToString(CultureInfo.InvariantCulture))
                    {
                        modified = true;
                        ethernetOffsetInParameterValue.Value = ethernetOffsetIn.Address.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            // The output side follows the same steps independently, so either side alone can set
            // modified.
            IecVariable ethernetOffsetOut;
            IParameter ethernetOffsetOutParameter = ParameterHelper.GetConnectorParameter(EthernetOffsetOutParameterId, (devModified.Object as IDeviceObject).Connectors[0]);
            IParameter ethernetOffsetOutParameterValue = ParameterHelper.GetConnectorParameter(EthernetOffsetOutValueParameterId, (devModified.Object as IDeviceObject).Connectors[0]);
            if (ethernetOffsetOutParameter != null && IecVariable.TryParse(ethernetOffsetOutParameter.IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture), out ethernetOffsetOut))
            {
                if (ethernetOffsetOutParameterValue != null)
                {
                    if (ethernetOffsetOutParameterValue.Value != ethernetOffsetOut.Address.ToString(CultureInfo.InvariantCulture))
                    {
                        modified = true;
                        ethernetOffsetOutParameterValue.Value = ethernetOffsetOut.Address.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the Ethernet redundancy settings after a device was modified.
        /// </summary>
        public void OnObjectModified(Guid master, int masterProjectHandle)
        {
            // Set before any object is changed, so device-level modification events raised by this
            // method's SetObject calls are not queued again. It is lowered at the end.
            _inEthernetRedundancy = true;

            try
            {
                // A CancelledByUserException thrown inside the try, including from this call, ends
                // processing with the error message in the catch below.
                CompareDiffHelper.LookingForCompareDiffView();

                // checkDevice collects whether anything on the modified NX or its sub-objects
                // changed. It starts with the result of SetEthernetOffset.
                bool checkDevice = false;

                IDeviceObject modDevice = masterProjectHandle.GetDevice(master);
                if (modDevice != null)
                {
                    if (modDevice.IsNX5000())
                    {
                        #region Modules Search and Redundancy Detection

                        // Whether the project's CPU is in ListCPUAccept, together with the license
                        // feature, decides if the membership flag may be set at all.
                        IDeviceObject cpuDevObj = CoDeSysDeviceHelper.GetCpuDevice(masterProjectHandle);

                        IMetaObject deviceModified = AP.Deps.ObjectMgr.GetObjectToModify(modDevice.MetaObject);

                        // Offsets are synced first, so the device save below includes them even
                        // when no redundancy flag changes.
                        SetEthernetOffset(deviceModified, out checkDevice);

                        // The device's ProjectCpuRedundancyMember parameter. It is set, cleared or
                        // reset by the three rules below, following the state of the Ethernet
                        // redundancy switch.
                        IParameter projectCpuRedundancyMemberPerSlave = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, (deviceModified.Object as IDeviceObject).Connectors[0]);

                        foreach (Guid slave in deviceModified.SubObjectGuids)
                        {
                            IMetaObject slaveModObj = AP.Deps.ObjectMgr.GetObjectToModify(deviceModified.ProjectHandle, slave);

                            if (typeof(IExplicitConnector).IsAssignableFrom(slaveModObj.Object.GetType()))
                            {
                                IExplicitConnector connector = slaveModObj.Object as IExplicitConnector;
                                if (connector.ModuleType.Equals(EthernetModuleType))
                                {
                                    if (connector.ConnectorRole.Equals(ConnectorRole.Parent))
                                    {
                                        IParameter ethernetRedundancy = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, connector);

                                        // The rules run in order. Active redundancy on a
                                        // non-member with license and accepted CPU marks it "1".
                                        // Inactive redundancy on a member with license and
                                        // accepted CPU marks it "0". Without license or accepted
                                        // CPU, a non-"0" membership switches redundancy off,
                                        // resets membership to default and reports an error.
                                        if (ethernetRedundancy != null && bool.Parse(ethernetRedundancy.Value) && projectCpuRedundancyMemberPerSlave.Value == NotIsAMember
                                            && AP.Deps.LicenseFeatures.IsEthernetExpansionAllowed() && CoDeSysDeviceHelper.ListCPUAccept.Contains(cpuDevObj.DeviceIdentification.Id))
                                        {
                                            checkDevice = true;
                                            projectCpuRedundancyMemberPerSlave.Value = IsAMember;
                                        }

                                        if (ethernetRedundancy != null && !bool.Parse(ethernetRedundancy.Value) && projectCpuRedundancyMemberPerSlave.Value == IsAMember
                                            && AP.Deps.LicenseFeatures.IsEthernetExpansionAllowed() && CoDeSysDeviceHelper.ListCPUAccept.Contains(cpuDevObj.DeviceIdentification.Id))
                                        {
                                            checkDevice = true;
                                            projectCpuRedundancyMemberPerSlave.Value = NotIsAMember;
                                        }

                                        if (ethernetRedundancy != null)
                                        {
                                            if (!AP.Deps.LicenseFeatures.IsEthernetExpansionAllowed() || !CoDeSysDeviceHelper.ListCPUAccept.Contains(cpuDevObj.DeviceIdentification.Id))
                                            {
                                                if (projectCpuRedundancyMemberPerSlave != null && projectCpuRedundancyMemberPerSlave.Value != NotIsAMember)
                                                {
                                                    checkDevice = true;
                                                    ethernetRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                                                    projectCpuRedundancyMemberPerSlave.Value = projectCpuRedundancyMemberPerSlave.DefaultValue;
                                                    AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, Strings.GlobalDiagnosticsVariables_Not_Support));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // checkDevice is not reset per pass, so once a change is seen, later
                            // sub-objects are also handed back as modified.
                            AP.Deps.ObjectMgr.SetObject(slaveModObj, checkDevice, null);
                        }

                        AP.Deps.ObjectMgr.SetObject(deviceModified, checkDevice, null);

                        // The project-wide pass only runs when the project CPU is accepted and the
                        // license allows Ethernet expansion.
                        if (CoDeSysDeviceHelper.ListCPUAccept.Contains(CoDeSysDeviceHelper.GetCpuDevice(masterProjectHandle).DeviceIdentification.Id) && AP.Deps.LicenseFeatures.IsEthernetExpansionAllowed())
                        {
                            bool mastersExist = false;

                            List<Guid> listMaster = new List<Guid>();
                            List<IDeviceObject> listMastersDevice = new List<IDeviceObject>();
                            List<IDeviceObject> listSlavesDevice = new List<IDeviceObject>();

                            // Devices are classified by DeviceIdentification.Id rather than
                            // IsNX5000(). One device can land in both lists.
                            IEnumerable<IDeviceObject> devices = masterProjectHandle.FindAllObjects<IDeviceObject>();

                            foreach (IDeviceObject device in devices)
                            {
                                if (device.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                                {
                                    listMaster.Add(device.MetaObject.ObjectGuid);

                                    IParameter root = null;

                                    // The last Ethernet parent connector found supplies the
                                    // RedundancyIsActive value that decides whether the device is
                                    // a master.
                                    foreach (IExplicitConnector devConnector in device.GetExplicitConnectors())
                                    {
                                        if (devConnector.ModuleType == EthernetModuleType && devConnector.ConnectorRole == ConnectorRole.Parent)
                                        {
                                            root = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, devConnector);
                                        }
                                    }

                                    // ActiveProjectCpuRedundancy "1" is the partner mark written
                                    // by SetRedundancy.
                                    IParameter slaveVar = ParameterHelper.GetConnectorParameter(ActiveProjectCpuRedundancyParameterId, device.Connectors[0]);

                                    if (root != null && bool.Parse(root.Value))
                                    {
                                        mastersExist = true;
                                        listMastersDevice.Add(device);
                                    }

                                    if (slaveVar != null && slaveVar.Value == IsAMember)
                                    {
                                        listSlavesDevice.Add(device);
                                    }
                                }
                            }

                            // Every master is re-validated and re-copied, so a change on one NX
                            // also refreshes the partners of all others.
                            if (mastersExist)
                            {
                                foreach (IDeviceObject masterDevice in listMastersDevice)
                                {
                                    SetRedundancy(masterDevice);
                                }
                            }

                            // A partner stays connected if its rack-and-slot minus 2 equals some
                            // master's value. For example, a partner at 6 and a master at 4 stay
                            // paired, while a partner at 6 whose only master is at 2 is passed to
                            // RemoveRedundancy.
                            if (listSlavesDevice.Count > 0)
                            {
                                foreach (IDeviceObject slave in listSlavesDevice)
                                {
                                    bool connected = false;
                                    IParameter rackSlave = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, slave.Connectors[0]);
                                    foreach (IDeviceObject masterDevice in listMastersDevice)
                                    {
                                        IParameter rackMaster = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, masterDevice.Connectors[0]);
                                        if (int.Parse(rackSlave.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - 2 == int.Parse(rackMaster.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
                                        {
                                            connected = true;
                                        }
                                    }

                                    if (!connected)
                                    {
                                        RemoveRedundancy(slave);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Devices other than NX5000 are handled only if they are CPUs in
                        // ListCPUAccept, and only through the connector-pair copy.
                        if (CoDeSysDeviceHelper.ListCPUAccept.Contains(modDevice.DeviceIdentification.Id))
                        {
                            SetForRedundancy(modDevice);
                        }
                    }
                }
            }
            catch (CancelledByUserException ex)
            {
                if (ex != null)
                {
                    AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }

            _inEthernetRedundancy = false;
        }

        /// <summary>
        /// Enters SetRedundancy only if at least one explicit connector has redundancy or switch
        /// mode enabled. SetRedundancy then rechecks each connector pair on its own.
        /// </summary>
        private static void SetForRedundancy(IDeviceObject cpuDeviceObj)
        {
            if (cpuDeviceObj.ToStub().GetExplicitConnectors().ToObjects<IExplicitConnector>().Any(c => c.IsRedundancyEnabled() || c.IsSwitchModeEnabled()))
            {
                SetRedundancy(cpuDeviceObj);
            }
        }

        /// <summary>
        /// Strips the partner role from a device: membership flags go back to their defaults, and
        /// the Ethernet redundancy switch is reset on its sub-objects.
        /// </summary>
        private static void RemoveRedundancy(IDeviceObject devRedundancy)
        {
            bool checkNX = false;
            IMetaObject slaveObj = AP.Deps.ObjectMgr.GetObjectToModify(devRedundancy.MetaObject);
            IParameter projectCpuRedundancyMember = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, (slaveObj.Object as IDeviceObject).Connectors[0]);
            IParameter activeProjectCpuRedundancyMember = ParameterHelper.GetConnectorParameter(ActiveProjectCpuRedundancyParameterId, (slaveObj.Object as IDeviceObject).Connectors[0]);

            // Flags are reset only when ProjectCpuRedundancyMember reads "0", and each one only if
            // it differs from its default. checkNX therefore reports a real change.
            if (projectCpuRedundancyMember != null && projectCpuRedundancyMember.Value == NotIsAMember)
            {
                if (projectCpuRedundancyMember.Value != projectCpuRedundancyMember.DefaultValue)
                {
                    checkNX = true;
                    projectCpuRedundancyMember.Value = projectCpuRedundancyMember.DefaultValue;
                }

                if (activeProjectCpuRedundancyMember != null && activeProjectCpuRedundancyMember.Value != activeProjectCpuRedundancyMember.DefaultValue)
                {
                    checkNX = true;
                    activeProjectCpuRedundancyMember.Value = activeProjectCpuRedundancyMember.DefaultValue;
                }
            }

            // The device is handed back before its sub-objects are opened.
            AP.Deps.ObjectMgr.SetObject(slaveObj, checkNX, null);

            // Every sub-object is handed back as modified, whether or not it is an Ethernet parent
            // connector or its value changed.
            foreach (Guid slaveSub in slaveObj.SubObjectGuids)
            {
                IMetaObject slaveModNX = AP.Deps.ObjectMgr.GetObjectToModify(slaveObj.ProjectHandle, slaveSub);
                if (typeof(IExplicitConnector).IsAssignableFrom(slaveModNX.Object.GetType()))
                {
                    IExplicitConnector connectorNX = slaveModNX.Object as IExplicitConnector;
                    if (connectorNX.ModuleType == EthernetModuleType)
                    {
                        if (connectorNX.ConnectorRole == ConnectorRole.Parent)
                        {
                            IParameter redundancyIsActiveSlave = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, connectorNX);
                            if (redundancyIsActiveSlave != null)
                            {
                                redundancyIsActiveSlave.Value = redundancyIsActiveSlave.DefaultValue;
                            }
                        }
                    }
                }

                AP.Deps.ObjectMgr.SetObject(slaveModNX, true, null);
            }
        }

        /// <summary>
        /// Drains the pending queue synchronously before saving, so changes made since the last
        /// idle pass are applied to what gets saved. The queue and flag are cleared afterwards.
        /// </summary>
        private void ObjectMgr_ProjectSaving(object sender, ProjectSavingEventArgs e)
        {
            if (_modifiedEthernet)
            {
                CompareDiffHelper.LookingForCompareDiffView();

                foreach (Guid masterObj in new List<Guid>(guidMasterEthernet))
                {
                    if (AP.PrimaryProject != null)
                    {
                        // The handle comes from the engine's primary project. Guids of objects
                        // that no longer exist there are skipped.
                        int masterProjectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
                        if (AP.Deps.ObjectMgr.ExistsObject(masterProjectHandle, masterObj))
                        {
                            OnObjectModified(masterObj, masterProjectHandle);
                        }
                    }
                }

                _modifiedEthernet = false;
                guidMasterEthernet.Clear();

            }
        }
        /// <summary>
        /// Runs on every modification outside a project update. For an NX5000 whose output offset
        /// sits at an odd IEC address, the address is moved up by one. For example, Address 7
        /// becomes 8, an error is shown unless running without UI, and the corrected address is
        /// written back to the mapping.
        /// </summary>
        private void OnModifiedFastDiag(object sender, ObjectModifiedEventArgs e)
        {
            if (!Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
            {
                IMetaObjectStub metaObject = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                if (metaObject != null)
                {
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                    {
                        DeviceDataBase device = Configuration.FindDevice(metaObject.ObjectGuid, metaObject.ProjectHandle);
                        if (device != null)
                        {
                            if (((IDeviceObject)device.DeviceObject).IsNX5000())
                            {
                                IParameter ethernetOffsetOut = ParameterHelper.GetConnectorParameter(EthernetOffsetOutParameterId, ((IDeviceObject)device.DeviceObject).Connectors[0]);
                                if (ethernetOffsetOut != null)
                                {
                                    IecVariable iecVariable = new IecVariable(ethernetOffsetOut.IoMapping.IecAddress);
                                    if (iecVariable.Address % 2 != 0)
                                    {
                                        iecVariable = new IecVariable(iecVariable.Location, iecVariable.Size, iecVariable.Address + 1);
                                        if (!CoDeSysDeviceHelper.IsNoUI)
                                        {
                                            AP.Deps.Engine.MessageService.Error(Strings.EthernetRedundancy_FastDiagnosticsOdd);
                                        }
                                        ethernetOffsetOut.IoMapping.IecAddress = iecVariable.ToString();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only records work. A modified NX5000 device is queued unless OnObjectModified is
        /// running, and a modified connector whose name is in EthernetConnectorNames queues its
        /// parent device, whatever that device is. Processing happens later on idle or save.
        /// </summary>
        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (!Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
            {
                IMetaObjectStub metaObject = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

                // This branch is skipped while _inEthernetRedundancy is set. The connector branch
                // below has no such check, so connector edits made during a recomputation are
                // still queued.
                if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                {
                    DeviceDataBase device = Configuration.FindDevice(metaObject.ObjectGuid, metaObject.ProjectHandle);
                    if (device != null)
                    {
                        if (((IDeviceObject)device.DeviceObject).IsNX5000())
                        {
                            if (!_inEthernetRedundancy)
                            {
                                // lock(this) is re-entrant on the same thread, so reaching this
                                // from SetObject inside OnApplicationIdle's locked pass does not
                                // block.
                                lock (this)
                                {
                                    if (!guidMasterEthernet.Contains(device.MetaObject.ObjectGuid))
                                    {
                                        guidMasterEthernet.Add(device.MetaObject.ObjectGuid);
                                    }
                                    _modifiedEthernet = true;
                                }
                            }
                        }
                    }
                }

                if (typeof(IExplicitConnector).IsAssignableFrom(metaObject.ObjectType))
                {
                    if (ExplicitConnectorHelper.EthernetConnectorNames.Contains(metaObject.Name))
                    {
                        DeviceDataBase device = Configuration.FindDevice(metaObject.ParentObjectGuid, metaObject.ProjectHandle);
                        if (device != null)
                        {
                            if (((IDeviceObject)device.DeviceObject).IsNX5000())
                            {
                                lock (this)
                                {
                                    if (!guidMasterEthernet.Contains(device.MetaObject.ObjectGuid))
                                    {
                                        guidMasterEthernet.Add(device.MetaObject.ObjectGuid);
                                    }
                                    _modifiedEthernet = true;
                                }
                            }
                            else
                            {
                                // Save In Memory - Execute Once Saving - Reload Ethernet Redundancy
                                lock (this)
                                {
                                    if (!guidMasterEthernet.Contains(device.MetaObject.ObjectGuid))
                                    {
                                        guidMasterEthernet.Add(device.MetaObject.ObjectGuid);
                                    }
                                    _modifiedEthernet = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before an NX5000 is removed. If it is a master (ProjectCpuRedundancyMember "1"),
        /// partners two slots to its right lose their redundancy with a warning. If it is a partner
        /// (ActiveProjectCpuRedundancy "1"), masters two slots to its left have membership and
        /// Ethernet redundancy reset.
        /// </summary>
        private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
            {
                return;
            }

            IDeviceObject device = CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid);

            if (device != null && device.IsNX5000())
            {
                IParameter projectManagerRedundancyMaster = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, device.Connectors[0]);
                IParameter projectManagerMaster = ParameterHelper.GetConnectorParameter(ActiveProjectCpuRedundancyParameterId, device.Connectors[0]);
                // Nothing is done for devices that carry neither membership mark.
                if (projectManagerRedundancyMaster.Value == IsAMember || projectManagerMaster.Value == IsAMember)
                {
                    IEnumerable<IDeviceObject> devices = e.ProjectHandle.FindAllObjects<IDeviceObject>();
                    List<IDeviceObject> listMastersDevice = new List<IDeviceObject>();
                    List<IDeviceObject> listSlavesDevice = new List<IDeviceObject>();

                    if (projectManagerRedundancyMaster.Value == IsAMember)
                    {
                        listMastersDevice.Add(device);
                        foreach (IDeviceObject dev in devices)
                        {
                            if (dev.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                            {
                                if (dev.MetaObject.ObjectGuid != device.MetaObject.ObjectGuid)
                                {
                                    IParameter rootDeviceActive = ParameterHelper.GetConnectorParameter(ActiveProjectCpuRedundancyParameterId, dev.Connectors[0]);
                                    if (rootDeviceActive.Value == IsAMember)
                                    {
                                        listSlavesDevice.Add(dev);
                                    }
                                }
                            }
                        }

                        // A partner is matched when its rack-and-slot minus 2 equals the removed
                        // master's value. RemoveRedundancy then resets its flags and Ethernet
                        // switch.
                        if (listSlavesDevice.Count > 0)
                        {
                            foreach (IDeviceObject slave in listSlavesDevice)
                            {
                                bool connected = false;
                                IParameter Rack = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, slave.Connectors[0]);
                                foreach (IDeviceObject master in listMastersDevice)
                                {
                                    IParameter rackMaster = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, master.Connectors[0]);
                                    if (int.Parse(Rack.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - 2 == int.Parse(rackMaster.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
                                    {
                                        connected = true;
                                    }
                                }
                                if (connected)
                                {
                                    AP.Deps.Engine.MessageService.Warning(Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
                                    RemoveRedundancy(slave);
                                }
                            }
                        }
                    }

                    if (projectManagerMaster.Value == IsAMember)
                    {
                        listSlavesDevice.Add(device);
                        foreach (IDeviceObject dev in devices)
                        {
                            if (dev.DeviceIdentification.Id.Equals(NX5000.DeviceIdentificationId))
                            {
                                if (dev.MetaObject.ObjectGuid != device.MetaObject.ObjectGuid)
                                {
                                    IParameter deviceRootActive = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, dev.Connectors[0]);
                                    if (deviceRootActive.Value == IsAMember)
                                    {
                                        listMastersDevice.Add(dev);
                                    }
                                }
                            }
                        }

                        // The removed partner is matched against masters at its rack-and-slot
                        // minus 2. For example, a partner at 6 affects a master at 4.
                        foreach (IDeviceObject slave in listSlavesDevice)
                        {
                            IParameter Rack = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, slave.Connectors[0]);
                            foreach (IDeviceObject master in listMastersDevice)
                            {
                                IParameter rackMaster = ParameterHelper.GetConnectorParameter(RackAndSlotParameterId, master.Connectors[0]);
                                if (int.Parse(Rack.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - 2 == int.Parse(rackMaster.Value, NumberStyles.Integer, CultureInfo.InvariantCulture))
                                {
                                    bool checkNX = false;
                                    IMetaObject masterObj = AP.Deps.ObjectMgr.GetObjectToModify(master.MetaObject);
                                    IParameter projectCpuRedundancyMember = ParameterHelper.GetConnectorParameter(ProjectCpuRedundancyMemberParameterId, (masterObj.Object as IDeviceObject).Connectors[0]);
                                    // The warning and membership reset happen only when the master
                                    // is "1" and that is not already its default.
                                    if (projectCpuRedundancyMember.Value == IsAMember && projectCpuRedundancyMember.Value != projectCpuRedundancyMember.DefaultValue)
                                    {
                                        AP.Deps.Engine.MessageService.Warning(Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
                                        checkNX = true;
                                        projectCpuRedundancyMember.Value = projectCpuRedundancyMember.DefaultValue;
                                    }

                                    AP.Deps.ObjectMgr.SetObject(masterObj, checkNX, null);

                                    // Every master sub-object is handed back as modified, and only
                                    // Ethernet parent connectors get their redundancy switch reset
                                    // to default.
                                    foreach (Guid subMaster in masterObj.SubObjectGuids)
                                    {
                                        IMetaObject masterNxSub = AP.Deps.ObjectMgr.GetObjectToModify(masterObj.ProjectHandle, subMaster);
                                        if (typeof(IExplicitConnector).IsAssignableFrom(masterNxSub.Object.GetType()))
                                        {
                                            IExplicitConnector connectormodNX = masterNxSub.Object as IExplicitConnector;
                                            if (connectormodNX.ModuleType.Equals(EthernetModuleType))
                                            {
                                                if (connectormodNX.ConnectorRole.Equals(ConnectorRole.Parent))
                                                {
                                                    IParameter redundancyIsActive = ParameterHelper.GetConnectorParameter(RedundancyIsActiveParameterId, connectormodNX);
                                                    if (redundancyIsActive != null)
                                                    {
                                                        redundancyIsActive.Value = redundancyIsActive.DefaultValue;
                                                    }
                                                }
                                            }
                                        }
                                        AP.Deps.ObjectMgr.SetObject(masterNxSub, true, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After any removal, whatever the removed object was, the Ethernet offset values of every
        /// NX5000 in that project are re-synced and saved with the resulting flag.
        /// </summary>
        private void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            IEnumerable<IDeviceObject> devices = e.MetaObject.ProjectHandle.FindAllObjects<IDeviceObject>();

            foreach (IDeviceObject device in devices)
            {
                // Ethernet Offsets
                if (device.DeviceIdentification.Id.Equals(NX5000.DeviceIdentificationId))
                {
                    bool checkDevice = false;
                    IMetaObject deviceModified = AP.Deps.ObjectMgr.GetObjectToModify(device.MetaObject);
                    SetEthernetOffset(deviceModified, out checkDevice);
                    AP.Deps.ObjectMgr.SetObject(deviceModified, checkDevice, null);
                }
            }
        }

        /// <summary>
        /// Idle fires often, so the flag check keeps the common case cheap. The lock keeps event
        /// handlers on other threads from changing the queue during the pass.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (_modifiedEthernet)
            {
                lock (this)
                {
                    try
                    {
                        // If the user cancels, the queued guids and flag are discarded, so those
                        // pending changes are not recomputed.
                        CompareDiffHelper.LookingForCompareDiffView();
                    }
                    catch (CancelledByUserException)
                    {
                        AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                        _modifiedEthernet = false;
                        guidMasterEthernet.Clear();
                        return;
                    }

                    // Iterating a copy keeps enumeration valid when events raised by
                    // OnObjectModified add guids to the list.
                    foreach (Guid masterObj in new List<Guid>(guidMasterEthernet))
                    {
                        if (AP.Deps.Engine.Projects.PrimaryProject != null)
                        {
                            if (AP.Deps.ObjectMgr.ExistsObject(AP.Deps.Engine.Projects.PrimaryProject.Handle, masterObj))
                            {
                                OnObjectModified(masterObj, AP.Deps.Engine.Projects.PrimaryProject.Handle);
                            }
                        }
                    }

                    // Clearing after the pass also drops guids queued by the pass's own changes,
                    // so they do not start another pass.
                    _modifiedEthernet = false;
                    guidMasterEthernet.Clear();
                }
            }
        }

        /// <summary>
        /// Returns true only when both connectors have the parameter and the values differ. In that
        /// case the secondary takes the primary's value. For example, primary "A" and secondary "B"
        /// leave the secondary at "A" and return true, while a missing parameter on either side
        /// returns false and changes nothing.
        /// </summary>
        internal static bool CopyParameterValueWhenDifferent(long parameter, IExplicitConnector primaryConn, IExplicitConnector secondaryConn)
        {
            IParameter8 primaryParam = ParameterHelper.GetConnectorParameter(parameter, primaryConn);
            IParameter8 secondaryParam = ParameterHelper.GetConnectorParameter(parameter, secondaryConn);
            // A parameter missing on either connector is not an error. The copy is simply skipped.
            var anyParamsNotAvailable = primaryParam == null || secondaryParam == null;
            var didModify = false;
            if (!anyParamsNotAvailable && secondaryParam.Value != primaryParam.Value)
            {
                ((IDataElement)secondaryParam).Value = ((IDataElement)primaryParam).Value;
                didModify = true;
            }
            return didModify;
        }
    }
}
