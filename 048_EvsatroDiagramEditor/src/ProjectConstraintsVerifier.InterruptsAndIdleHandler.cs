/*
 * Checks project constraints and keeps device parameters in step with each other.
 * VerifyEthernetDhcpSettings walks the CPU device's Ethernet connectors and reports errors for
 * conflicting flags. VerifyIOModulesInterruptSources walks the active application's configuration
 * and copies mapped addresses and values between module and CPU parameters. It also reports
 * modules whose event slots share a source, and resets a CPU parameter to 0xff when no module
 * qualifies. The Attach methods subscribe this class's handlers to compile, object-manager, idle
 * and project-switch events, and OnApplicationIdle re-applies rack-position rules for parameters
 * 1627394048 and 1627394049 on every idle pass.
 */
namespace Evsatro.DiagramEditor
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CdsObjectsHelper;
    using CdsObjectsHelper.Editors;
    using CdsObjectsHelper.Objects;
    using CodeBase.CommonInterfaces;
    using CodeObject;
    using Nevron.Diagram;
    using SafetySupport;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.DiagramEditor.Bindings;
    using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
	using Evsatro.Devices.DeviceData.DevicesBase;

    public partial class ProjectConstraintsVerifier : IVerifier, ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Only connectors whose parameter 20 reads true are examined further. Three independent
        /// checks then each raise their own error, so a single connector can produce up to three
        /// messages, all attached to that connector's object guid.
        /// </summary>
        private void VerifyEthernetDhcpSettings(int projectHandle)
        {
            // The CPU device supplies both the connector list and the device name inserted into
            // two of the messages.
            var targetGuid = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            var connectors = EthernetHelper.EthernetConnectors(targetGuid);
            foreach (var connector in connectors)
            {
                if (ParameterHelper.GetBooleanValue(ParameterHelper.GetConnectorParameter(20L, connector), false))
                {
                    if (ParameterHelper.GetBooleanValue(ParameterHelper.GetConnectorParameter(6L, connector), false))
                    {
                        NotifyError(connector.MetaObject.ObjectGuid, Resources.Strings.ProjectConstraintsVerifier_IfDHCPAndNICTeaming);
                    }

                    if (ParameterHelper.GetBooleanValue(ParameterHelper.GetConnectorParameter(15L, connector), false))
                    {
                        NotifyError(connector.MetaObject.ObjectGuid, Resources.Strings.ProjectConstraintsVerifier_IfDHCPAndSwitchMode, targetGuid.DeviceInfo.Name);
                    }

                    // This check depends only on the project, not on the connector. It therefore
                    // fires once for every connector that passed the parameter 20 test.
                    if (Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(projectHandle))
                    {
                        NotifyError(connector.MetaObject.ObjectGuid, Resources.Strings.ProjectConstraintsVerifier_NoDhcpForModbusHeads, targetGuid.DeviceInfo.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Works on the active application of the primary project. For each module in its
        /// configuration, it syncs the event parameters of NX4010 modules and pushes a module value
        /// to the CPU's parameter 2147483765. It also reports module event slots that hold equal
        /// identifiers, and finally writes 0xff to that CPU parameter if no module met the
        /// connector filters.
        /// </summary>
        private void VerifyIOModulesInterruptSources()
        {
            var project = AP.Deps.Engine.Projects.PrimaryProject;
            var appId = AP.Deps.Engine.Projects.GetProjectByHandle(project.Handle).ActiveApplication;
            var cpuPointer = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, appId);
            var configuration = Configuration.FindConfigurationForTarget(cpuPointer.ProjectHandle, cpuPointer.ObjectGuid);

            // With no configuration there is nothing to inspect, and the method returns before the
            // 0xff reset at the end.
            if (configuration == null)
            {
                return;
            }

            var error = string.Empty;
            IMessage message = null;
            var masterId = Guid.Empty;
            // hasTenH becomes true only when some connector passes every filter below. It decides
            // whether the final block resets the CPU parameter.
            var hasTenH = false;
            foreach (DeviceDataBase device in configuration)
            {
                if (device.DeviceObject == null)
                {
                    continue;
                }

                // Skips devices with an empty guid, the masterId guid, the CPU itself, and
                // anything that is not a ModuleDataBase.
                if (device.MetaObject.ObjectGuid == Guid.Empty || device.MetaObject.ObjectGuid == masterId || device.MetaObject.ObjectGuid == cpuPointer.ObjectGuid || !(device is ModuleDataBase))
                    continue;

                // The empty catch swallows any exception for this device and moves on to the next
                // one. Writes already saved for the device are kept.
                try
                {
                    var module = (ModuleDataBase)configuration.GetDevice(device.MetaObject.ObjectGuid);
                    // For NX4010 modules, the IEC addresses mapped to two parameters on connector
                    // 0 are copied as text into two parameters on connector 1. A parameter is
                    // written only when its current text differs.
                    if (((IDeviceObject)module.DeviceObject).DeviceIdentification.Id == NX4010.DeviceIdentificationId)
                    {
                        var edt = new Evsatro.Utilities.Editor(module.MetaObject);
                        var rootObject = module.MetaObject.Object as IDeviceObject;

                        // Connectors are taken by position. A module with fewer than two
                        // connectors throws here, and the catch below skips it.
                        var connectorDX = rootObject.Connectors[0];
                        var connectorRX = rootObject.Connectors[1];

                        var devEvent0Param = ParameterHelper.GetConnectorParameter(16777218L, connectorDX);
                        var devEvent1Param = ParameterHelper.GetConnectorParameter(33554434L, connectorDX);

                        var evts0Param = ParameterHelper.GetConnectorParameter(3L, connectorRX);
                        var evts1Param = ParameterHelper.GetConnectorParameter(2L, connectorRX);

                        IecVariable devEvt0 = null;
                        IecVariable devEvt1 = null;

                        // device event source 0
                        if (IecVariable.TryParse(((IDataElement)devEvent0Param).IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture), out devEvt0))
                        {
                            // If TryParse fails for a mapping address, the matching parameter on
                            // connector 1 keeps its current value.
                            if (((IDataElement)evts0Param).Value != devEvt0.Address.ToString(CultureInfo.InvariantCulture))
                            {
                                ParameterHelper.SetParameter(devEvt0.Address.ToString(CultureInfo.InvariantCulture), (IEditor)edt, (IParameter)evts0Param);
                            }
                        }

                        // device event source 1
                        if (IecVariable.TryParse(((IDataElement)devEvent1Param).IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture), out devEvt1))
                        {
                            if (((IDataElement)evts1Param).Value != devEvt1.Address.ToString(CultureInfo.InvariantCulture))
                            {
                                ParameterHelper.SetParameter(devEvt1.Address.ToString(CultureInfo.InvariantCulture), (IEditor)edt, (IParameter)evts1Param);
                            }
                        }

                        // Save runs for every NX4010 module, whether or not either parameter was
                        // changed.
                        edt.Save(true);
                    }

                    // This connector pass runs for every module, NX4010 or not, after the block
                    // above.
                    foreach (IConnector connector in ((IDeviceObject)device.DeviceObject).Connectors)
                    {
                        // Only connectors with the Nexto.CYTATRO interface are checked, and only when
                        // exclusive access is TRUE and a physical mapping value exists.
                        if (connector.Interface != "Nexto.CYTATRO")
                            continue;

                        var exclusiveAccessParameter = ParameterHelper.GetConnectorParameter(2147483658L, connector);
                        if (exclusiveAccessParameter == null || ((IDataElement)exclusiveAccessParameter).Value != "TRUE")
                            continue;

                        var physicalMapping = ParameterHelper.GetConnectorParameter(2147483660L, connector);
                        if (physicalMapping == null || !((IDataElement)physicalMapping).SubElements.Contains("Value"))
                            continue;

                        // The value to push to the CPU comes from parameter 1074855936 on the
                        // device's first child connector, not on the connector being looped over.
                        var i31connector = ParameterHelper.GetConnectorParameter(1074855936L, ParameterHelper.GetFirstChlidConnector(((IDeviceObject)device.DeviceObject).Connectors));
                        if (i31connector == null)
                            continue;

                        // A physical mapping value of "0" excludes the connector, so hasTenH stays
                        // unset for it.
                        if (((IDataElement)physicalMapping).SubElements["Value"].Value == "0")
                            continue;

                        hasTenH = true;

                        // set TargetDevice with values of tenH  
                        var tenHModuleDevice = CoDeSysDeviceHelper.GetCpuDevice(device.MetaObject.ProjectHandle);
                        var cpuConnectors = tenHModuleDevice.Connectors;

                        // Each CPU connector whose parameter 2147483765 differs gets a modifiable
                        // copy of the CPU object. The write goes to the connector at the same
                        // index c in that copy, and SetObject commits it. Each mismatching
                        // connector therefore causes its own commit.
                        for (var c = 0; c < cpuConnectors.Count; c++)
                        {
                            var eventOutputParameter = ParameterHelper.GetConnectorParameter(2147483765L, cpuConnectors[c]);
                            if (eventOutputParameter != null && ((IDataElement)eventOutputParameter).Value != ((IDataElement)i31connector).Value)
                            {
                                var ecpPou = AP.Deps.ObjectMgr.GetObjectToModify(tenHModuleDevice.MetaObject);
                                ((IDataElement)((IDeviceObject)ecpPou.Object).Connectors[c].HostParameterSet.GetParameter(2147483765L)).Value = ((IDataElement)i31connector).Value;
                                AP.Deps.ObjectMgr.SetObject(ecpPou, true, null);
                            }
                        }

                        // Reads the enumeration identifiers of the eight parameters 2147483662 to
                        // 2147483669 on connector 0; for example, i = 3 reads 2147483665. Slots
                        // whose parameter or Value sub-element is missing stay null.
                        var results = new string[8];
                        for (var i = 0; i < 8; i++)
                        {
                            var con0 = ((IDeviceObject)device.DeviceObject).Connectors[0];
                            var testResult = ParameterHelper.GetConnectorParameter(2147483662L + i, con0);
                            if ((testResult != null) && ((IDataElement)testResult).SubElements.Contains("Value"))
                            {
                                var subregian = ((IDataElement)testResult).SubElements["Value"];
                                results[i] = subregian.EnumerationValue.Identifier;
                            }
                        }

                        var forBack = new string[8];
                        var sources = new string[8];
                        var idx = 0;
                        // After this assignment, forBack refers to the same array as results, so
                        // the nested loops compare the eight slots with each other.
                        forBack = results;
                        // Example: results = {A, NoEvent, A, B, B, NoEvent, NoEvent, NoEvent}.
                        // With fore 0 and back 2, IO_EVT_0 and IO_EVT_2 are recorded and reported.
                        // With fore 3 and back 4, IO_EVT_3 and IO_EVT_4 are recorded and reported.
                        // With fore 4 and back 3, the pair is skipped because IO_EVT_3 is already
                        // in sources. Because back starts at 1, slot 0 is paired only as fore.
                        for (var fore = 0; fore < results.Length; fore++)
                        {
                            for (var back = 1; back < forBack.Length; back++)
                            {
                                if (fore == back || results[fore] == "NoEvent" || results[fore] != forBack[back] || IsStringInArray(sources, "IO_EVT_" + back))
                                    continue;

                                // sources holds each slot name at most once, filled in order
                                // through idx. This stops a pair from being reported again in
                                // reverse.
                                if (!IsStringInArray(sources, "IO_EVT_" + fore))
                                {
                                    sources.SetValue("IO_EVT_" + fore, idx);
                                    idx++;
                                }

                                sources.SetValue("IO_EVT_" + back, idx);
                                idx++;

                                // The message names both slots and the module, and is raised on
                                // the CPU device's guid. SetMessageData then attaches the module
                                // to that message.
                                error = string.Format(CultureInfo.InvariantCulture, Resources.Strings.ProjectConstraintsVerifier_EqualsEventSources, "IO_EVT_" + fore, "IO_EVT_" + back, device.MetaObject.Name);
                                message = NotifyError(CoDeSysDeviceHelper.GetCpuDevice(device.MetaObject.ProjectHandle).MetaObject.ObjectGuid, error);
                                SetMessageData(message, device);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // When no connector qualified, parameter 2147483765 is written as 0xff on the CPU
            // connector selected by CPUConnectorModuleType. This is the same parameter the
            // qualifying branch overwrites with module values.
            if (!hasTenH)
            {
                var cpu = AP.NextoSystem.GetCpuDeviceFrom(cpuPointer);
                var cpuEditor = Context.Editors.GetEditorDevice(cpu);
                var cpuDevice = (ICpuDevice)configuration.GetDevice(cpuEditor.ObjectGuid);
                var connector = ParameterHelper.GetConnector(cpuEditor.GetObject(false), cpuDevice.CPUConnectorModuleType).ConnectorId;
                var editorConnector = cpuEditor.CreateEditorConnector(connector);
                editorConnector.TryUpdateValue(0xff, 2147483765L, null);
            }
        }

        /// <summary>
        /// Each call adds another subscription to both compile events, so repeated calls would run
        /// the handlers more than once.
        /// </summary>
        private void AttachToEventManager()
        {
            var mgr = AP.Deps.EventMgr;
            mgr.BeforeCompileExtended += OnBeforeCompile;
            mgr.AfterCompile += OnAfterCompile;
        }

        /// <summary>
        /// Application.Idle fires whenever the Windows Forms message loop becomes idle, so
        /// OnApplicationIdle runs again and again while the editor is open. The remaining
        /// subscriptions follow object changes and switches of the primary project.
        /// </summary>
        private void AttachToObjectMgr()
        {
            Application.Idle += this.OnApplicationIdle;
            AP.Deps.ObjectMgr.ObjectAdded += OnObjectAdded;
            AP.Deps.ObjectMgr.ObjectModified += OnObjectModified;
            AP.Deps.ObjectMgr.ObjectRemoved += OnObjectRemoved;
            AP.Deps.Engine.Projects.AfterPrimaryProjectSwitched += this.OnProjectSwitched;
        }

        private void AttachListenDeviceBinding()
        {
            // Registers ModbusServerBinding as a type in the store of listen-device bindings.
            AP.Deps.StoreListenDeviceBinding.Add(typeof(ModbusServerBinding));
        }

        /// <summary>
        /// On every idle pass, visits each sub-object of the CPU device that resolves to a
        /// ModuleDataBase placed in a rack. Depending on the module type and rack slot, it either
        /// unlocks parameters 1627394048 and 1627394049 to ReadWrite, or copies their values from a
        /// reference device and locks them to Read.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Without a primary project or a CPU device there is nothing to adjust, and the
            // handler returns quietly.
            var projectHandle = AP.Deps.Engine.Projects.PrimaryProject;
            if (projectHandle == null)
            {
                return;
            }

            var project = projectHandle.Handle;

            var targetObject = CoDeSysDeviceHelper.GetCpuDevice(project);
            if (targetObject == null)
            {
                return;
            }

            foreach (var guid in targetObject.MetaObject.SubObjectGuids)
            {
                // Modules without a rack are ignored. The same lookup is repeated below with other
                // casts to pick the branch.
                var cpuDevice = Configuration.FindDevice(guid, project) as ModuleDataBase;
                if (cpuDevice == null || cpuDevice.Rack == null)
                {
                    continue;
                }

                // One editor per module gathers every change and is saved at the end of the
                // iteration, even when nothing changed.
                var editor = new Evsatro.Utilities.Editor(cpuDevice.MetaObject);

                var navigatorContent = Configuration.FindDevice(guid, project) as NX4000Data;
                if (navigatorContent != null)
                {
                    // Navigator is on position right next to the CPU
                    if (navigatorContent.RackSlot == navigatorContent.Rack.TotalSlots - 2)
                    {
                        // Example with TotalSlots 10: a module in slot 8 only has parameters that
                        // are currently Read switched back to ReadWrite. Their values are left
                        // unchanged.
                        foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(project, navigatorContent.MetaObject.ObjectGuid).Connectors)
                        {
                            var setServer = ParameterHelper.GetConnectorParameter(1627394048L, connector);
                            if (setServer != null &&
                                ((IDataElement)setServer).SubElements.Contains("Value") &&
                                setServer.GetAccessRight(false) == AccessRight.Read)
                            {
                                ParameterHelper.SetAccessRightsParameter(false, editor, setServer, AccessRight.ReadWrite);
                            }

                            var disableTimeout = ParameterHelper.GetConnectorParameter(1627394049L, connector);
                            if (disableTimeout != null &&
                                ((IDataElement)disableTimeout).SubElements.Contains("Value") &&
                                disableTimeout.GetAccessRight(false) == AccessRight.Read)
                            {
                                ParameterHelper.SetAccessRightsParameter(false, editor, disableTimeout, AccessRight.ReadWrite);
                            }
                        }
                    }
                    else if (navigatorContent.RackSlot < navigatorContent.Rack.TotalSlots - 2)
                    {
                        // Navigator with CPU
                        var cpu = Configuration.FindDevice(navigatorContent.Rack.GetDeviceList()[navigatorContent.Rack.TotalSlots - 2], project) as NX4000Data;

                        // Example with TotalSlots 10: a module in slot 3 copies from the device at
                        // list index 8. That copy happens only if that device is an NX4000Data,
                        // since cpu is null otherwise. A module in slot 9 matches neither branch
                        // and is left as is.
                        foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(project, navigatorContent.MetaObject.ObjectGuid).Connectors)
                        {
                            var setServer = ParameterHelper.GetConnectorParameter(1627394048L, connector);
                            if (setServer != null && ((IDataElement)setServer).SubElements.Contains("Value") && cpu != null)
                            {
                                var cpuConnectors = CoDeSysDeviceHelper.GetDevice(project, cpu.MetaObject.ObjectGuid);
                                IParameter cpuParameter = null;
                                // Uses the first CPU connector that has parameter 1627394048 with
                                // a Value. If that value differs or the module's access is not
                                // Read, the value is copied, locked and the loop breaks. If it
                                // already matches and is Read, the search goes on to later
                                // connectors.
                                foreach (IConnector cpuConnector in cpuConnectors.Connectors)
                                {
                                    cpuParameter = ParameterHelper.GetConnectorParameter(1627394048L, cpuConnector);

                                    if (cpuParameter != null && ((IDataElement)cpuParameter).SubElements.Contains("Value"))
                                    {

                                        if (((IDataElement)setServer).SubElements["Value"].Value != ((IDataElement)cpuParameter).SubElements["Value"].Value ||
                                            setServer.GetAccessRight(false) != AccessRight.Read)
                                        {
                                            ParameterHelper.SetParameter(((IDataElement)cpuParameter).SubElements["Value"].Value, editor, setServer, "Value");
                                            ParameterHelper.SetAccessRightsParameter(false, editor, setServer, AccessRight.Read);
                                            break;
                                        }
                                    }
                                }

                                // The same copy-and-lock rule is applied to parameter 1627394049.
                                // It runs only inside the setServer branch, so it needs parameter
                                // 1627394048 on the same connector.
                                var disableTimeout = ParameterHelper.GetConnectorParameter(1627394049L, connector);
                                if (disableTimeout != null && ((IDataElement)disableTimeout).SubElements.Contains("Value"))
                                {
                                    foreach (IConnector cpuConnector in cpuConnectors.Connectors)
                                    {
                                        cpuParameter = ParameterHelper.GetConnectorParameter(1627394049L, cpuConnector);
                                        if (cpuParameter != null && ((IDataElement)cpuParameter).SubElements.Contains("Value"))
                                        {
                                          if (((IDataElement)disableTimeout).SubElements["Value"].Value != ((IDataElement)cpuParameter).SubElements["Value"].Value ||
                                              disableTimeout.GetAccessRight(false) != AccessRight.Read)
                                          {
                                              ParameterHelper.SetParameter(((IDataElement)cpuParameter).SubElements["Value"].Value, editor, disableTimeout, "Value");
                                              ParameterHelper.SetAccessRightsParameter(false, editor, disableTimeout, AccessRight.Read);
                                              break;
                                          }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Non-NX4000Data modules are handled only when they implement IBusExpansion.
                    var moduleContent = Configuration.FindDevice(guid, project) as IBusExpansion;
                    if (moduleContent != null)
                    {
                        // A bus-expansion module in slot 0 acts as the reference. Its locked
                        // parameters are reopened to ReadWrite, mirroring the slot-8 case above.
                        if (cpuDevice.RackSlot == 0)
                        {
                            foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(project, cpuDevice.MetaObject.ObjectGuid).Connectors)
                            {
                                var setServer = ParameterHelper.GetConnectorParameter(1627394048L, connector);
                                if (setServer != null && ((IDataElement)setServer).SubElements.Contains("Value") && setServer.GetAccessRight(false) == AccessRight.Read)
                                {
                                    ParameterHelper.SetAccessRightsParameter(false, editor, setServer, AccessRight.ReadWrite);
                                }

                                var disableTimeout = ParameterHelper.GetConnectorParameter(1627394049L, connector);
                                if (disableTimeout != null && ((IDataElement)disableTimeout).SubElements.Contains("Value") && disableTimeout.GetAccessRight(false) == AccessRight.Read)
                                {
                                    ParameterHelper.SetAccessRightsParameter(false, editor, disableTimeout, AccessRight.ReadWrite);
                                }
                            }
                        }
                        else
                        {
                            // Any other bus-expansion module copies from the device at rack list
                            // index 0. This happens once for each non-empty rack entry whose full
                            // type name contains "HX8320", so several such entries repeat the same
                            // copy.
                            foreach (Guid busTail in cpuDevice.Rack.GetDeviceList())
                            {
                                if (busTail == Guid.Empty)
                                    continue;

                                var busExtension = Configuration.FindDevice(busTail, project) as IBusExpansion;
                                if (busExtension == null || !busExtension.GetType().FullName.Contains("HX8320") || cpuDevice.RackSlot == 0)
                                    continue;

                                foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(project, cpuDevice.MetaObject.ObjectGuid).Connectors)
                                {
                                    var setServer = ParameterHelper.GetConnectorParameter(1627394048L, connector);
                                    if (setServer != null && ((IDataElement)setServer).SubElements.Contains("Value"))
                                    {
                                        // The reference device is always the one at index 0 of the
                                        // rack's device list. It is resolved again for every
                                        // connector that carries parameter 1627394048.
                                        var secondBusTail = CoDeSysDeviceHelper.GetDevice(project, cpuDevice.Rack.GetDeviceList()[0]);
                                        if (secondBusTail != null)
                                        {
                                            foreach (IConnector btConnector in secondBusTail.Connectors)
                                            {
                                                var btSetServer = ParameterHelper.GetConnectorParameter(1627394048L, btConnector);
                                                if (btSetServer != null && ((IDataElement)btSetServer).SubElements.Contains("Value"))
                                                {
                                                    if (((IDataElement)setServer).SubElements["Value"].Value != ((IDataElement)btSetServer).SubElements["Value"].Value ||
                                                        setServer.GetAccessRight(false) != AccessRight.Read)
                                                    {
                                                        ParameterHelper.SetParameter(((IDataElement)btSetServer).SubElements["Value"].Value, editor, setServer, "Value");
                                                        ParameterHelper.SetAccessRightsParameter(false, editor, setServer, AccessRight.Read);
                                                        break;
                                                    }
                                                }
                                            }

                                            // Parameter 1627394049 follows the same compare, copy
                                            // and lock-to-Read rule against the index-0 device.
                                            var disableTimeout = ParameterHelper.GetConnectorParameter(1627394049L, connector);
                                            if (disableTimeout != null && ((IDataElement)disableTimeout).SubElements.Contains("Value"))
                                            {
                                                foreach (IConnector btConnector in secondBusTail.Connectors)
                                                {
                                                    var btSetServer = ParameterHelper.GetConnectorParameter(1627394049L, btConnector);
                                                    if (btSetServer != null && ((IDataElement)btSetServer).SubElements.Contains("Value"))
                                                    {
                                                        if (((IDataElement)disableTimeout).SubElements["Value"].Value != ((IDataElement)btSetServer).SubElements["Value"].Value ||
                                                            disableTimeout.GetAccessRight(false) != AccessRight.Read)
                                                        {
                                                            ParameterHelper.SetParameter(((IDataElement)btSetServer).SubElements["Value"].Value, editor, disableTimeout, "Value");
                                                            ParameterHelper.SetAccessRightsParameter(false, editor, disableTimeout, AccessRight.Read);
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
                }

                // Saving here commits this module's access-right and value changes before the next
                // sub-object is processed.
                editor.Save(true);
            }
        }
    }
}
