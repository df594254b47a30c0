/*
 * Keeps I/O module parameters of the primary project consistent with each other and reports
 * conflicts. VerifyIOModulesInterruptSources walks the active application's configuration. It
 * copies NX4010 I/O mapping addresses into their status parameters, aligns the CPU connectors'
 * BUS_ID with a CYTATRO module's bus address, and reports interrupt sources that one module uses
 * twice. AttachToEventManager and AttachToObjectMgr subscribe this class to compile, object and
 * idle events, storing the event manager in _eventManager. On each idle, OnApplicationIdle copies
 * bus address status values from a rack's reference module into the other modules, locking the
 * copies read-only and unlocking the reference.
 */
namespace Evsatro.DiagramEditor.Plugin
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using CodeBase.CommonInterfaces;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.DeviceObject.DeviceData.Interfaces;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// The <see cref="ProjectConstraintsVerifier"/> is used to verify contraints on project
    /// elements in every compile process.
    /// </summary>
    public partial class ProjectConstraintsVerifier : IVerifier
    {
        #region | Methods |

        #region | Methods - Verify IO Modules Interrupt Sources |

        /// <summary>
        /// Runs at compile time. It keeps the I/O mapping status parameters of NX4010 modules in
        /// step with their I/O mappings. It reports I/O modules on a CYTATRO bus that use the same
        /// interrupt event source. It also keeps the CPU bus ID in line with the bus address, or
        /// resets it to "255" when no module uses bus mode.
        /// </summary>
        private void VerifyIOModulesInterruptSources()
        {
            // Only the primary project is examined; its handle locates the active application,
            // whose target device owns the configuration searched below.
            var project = SystemInstances.Engine.Projects.PrimaryProject;

            var singleProject = SystemInstances.Engine.Projects.GetProjectByHandle(project.Handle);
            Guid activeApp = singleProject.ActiveApplication;
            // The target device is also used to skip itself in the loop and supplies the project
            // handle for the final reset.
            var device = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId( project.Handle,activeApp );
            var configuration = Configuration.FindConfigurationForTarget(device.ProjectHandle,device.ObjectGuid);
            // Without a configuration there is no module to check, so nothing is verified and no
            // bus ID is reset.
            if (configuration == null)
            {
                return;
            }


            string strErrorMsg;
            IMessage message;
            Guid iolinkInterfaceGuid = Guid.Empty;
            // Set once any module passes every CYTATRO bus-mode check; if it is still false after
            // the loop, the CPU bus ID reset at the end runs.
            bool isWHB242ModulePresent = false;
            // Value written to a CPU BUS_ID when no module uses bus mode, and the value the reset
            // step treats as already reset.
            string evtNoEvent = "255";

            // Each entry is filtered in turn: one with no device object, an empty object GUID, the
            // target device itself, or a type other than ModuleDataBase is skipped before any
            // parameter is read.
            foreach (DeviceDataBase device1 in configuration)
            {
                if(device1.DeviceObject == null)
                {
                    continue;
                }

                Guid guid = device1.MetaObject.ObjectGuid;
                if(guid.Equals( Guid.Empty ))
                {
                    continue;
                }

                guid = device1.MetaObject.ObjectGuid;
                if (guid.Equals(iolinkInterfaceGuid))
                {
                    continue;
                }

                guid = device1.MetaObject.ObjectGuid;
                // The target device is a configuration entry too; skipping it keeps the controller
                // from being checked as one of its own modules.
                if (guid.Equals(device.ObjectGuid))
                {
                    continue;
                }

                if(!(device1 is ModuleDataBase))
                {
                    continue;
                }

                // All parameter reads and writes for one module sit in this try, so a failure
                // drops the rest of that module's checks and the loop moves on to the next entry.
                try
                {
                    // The module is fetched again from the configuration by its GUID, and its
                    // device identification decides whether the NX4010 status sync runs.
                    ModuleDataBase moduleBase = ((ModuleDataBase)configuration.GetDevice( device1.MetaObject.ObjectGuid ));
                    if(((IDeviceObject) moduleBase.DeviceObject).DeviceIdentification.Id == NX4010.DeviceIdentificationId )
                    {
                        // One editor collects both status writes for this module, and the single
                        // Save after the two checks commits them.
                        Editor editor = new Editor(moduleBase.MetaObject);
                        IDeviceObject deviceObject = moduleBase.MetaObject.Object as IDeviceObject;
                        // The module needs at least two connectors: mapping parameters are read
                        // from the first and status parameters from the second; with fewer, the
                        // indexer throws and the catch ends this module's checks.
                        IConnector connector0 = deviceObject.Connectors[0];
                        IConnector connector1 = deviceObject.Connectors[1];
                        IParameter8 digitalInParameter = ParameterHelper.GetConnectorParameter((uint)IoParameter.IO_MAPPING_INPUT, connector0);
                        IParameter8 digitalOutParameter = ParameterHelper.GetConnectorParameter((uint)IoParameter.IO_MAPPING_OUTPUT, connector0);
                        IParameter8 digitalInputIOMappingStatus = ParameterHelper.GetConnectorParameter((uint)IoParameter.IO_MAPPING_STATUS_IN, connector1);
                        IParameter8 digitalOutputIOMappingIOMappingStatus = ParameterHelper.GetConnectorParameter((uint)IoParameter.IO_MAPPING_STATUS_OUT, connector1);

                        IecVariable variableIn;
                        IecVariable variableOut;
                        // The input mapping's IEC address is turned into text and parsed; when it
                        // parses, its Address part in invariant text becomes the expected status
                        // value, and a status that already matches is left alone so nothing is
                        // written.
                        string strIoMappingForDigIn = digitalInParameter.IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture);
                        if (IecVariable.TryParse(strIoMappingForDigIn, out variableIn)  &&  digitalInputIOMappingStatus.Value != variableIn.Address.ToString(CultureInfo.InvariantCulture))
                        {
                            ParameterHelper.SetParameter(variableIn.Address.ToString(CultureInfo.InvariantCulture), editor, digitalInputIOMappingStatus);
                        }

                        // The output mapping is handled the same way and feeds the output status
                        // parameter.
                        string strIoMappingForDigOut = digitalOutParameter.IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture);
                        if (IecVariable.TryParse(strIoMappingForDigOut, out variableOut) && digitalOutputIOMappingIOMappingStatus.Value != variableOut.Address.ToString(CultureInfo.InvariantCulture))
                        {
                            ParameterHelper.SetParameter(variableOut.Address.ToString(CultureInfo.InvariantCulture), editor, digitalOutputIOMappingIOMappingStatus);
                        }

                        // Save is called for every NX4010 module, even when neither status
                        // parameter changed.
                        editor.Save(true);
                    }

                    // The bus and interrupt checks run for every module, NX4010 or not, once per
                    // matching connector.
                    foreach(IConnector connector in ((IDeviceObject)device1.DeviceObject).Connectors)
                    {
                        // Only connectors with the "Nexto.CYTATRO" interface take part in the bus and
                        // interrupt checks.
                        if( !(connector.Interface == "Nexto.CYTATRO") )
                        {
                            continue;
                        }

                        // A connector takes part only when its BUS_MODE parameter exists and holds
                        // exactly the text "TRUE"; any other text counts as off.
                        var cytaTro242BusId = ParameterHelper.GetConnectorParameter((uint)CYTATROParameter.BUS_MODE, connector);
                        if((cytaTro242BusId == null ||  cytaTro242BusId.Value != "TRUE"))
                        {
                            continue;
                        }

                        // The BUS_ID parameter must exist and carry a Value sub-element, because
                        // that value is read below.
                        var cytaTro242BusIdId = ParameterHelper.GetConnectorParameter((uint)CYTATROParameter.BUS_ID, connector);
                        if (cytaTro242BusIdId == null || !cytaTro242BusIdId.SubElements.Contains("Value"))
                        {
                            continue;
                        }

                        // The bus address comes from the module's first child connector, not from
                        // the CYTATRO connector being checked, and it is the value pushed into the
                        // CPU's BUS_ID parameters.
                        var cpuBusId = ParameterHelper.GetConnectorParameter((uint)CpuBusParameter.BUS_ADDRESS, ParameterHelper.GetFirstChlidConnector(((IDeviceObject)device1.DeviceObject).Connectors));
                        // A bus ID of "0" is skipped like a missing one. Such a module does not
                        // count as a CYTATRO module in bus mode, so the reset step at the end can
                        // still run.
                        if(cpuBusId==null ||  cytaTro242BusIdId.SubElements["Value"].Value==@"0")
                        {
                            continue;
                        }

                        // Reaching here means a module is in bus mode with a non-zero bus ID, so
                        // the reset after the loop is skipped.
                        isWHB242ModulePresent = true;
                        // Each CPU connector that has a BUS_ID parameter is compared with the
                        // module's bus address. Any that differs is rewritten through a modifiable
                        // copy of the CPU object and stored with SetObject.
                        IDeviceObject cpudeviceObject    = CoDeSysDeviceHelper.GetCpuDevice( device1.MetaObject.ProjectHandle );
                        var cpuConnectorParameters = cpudeviceObject.Connectors;
                        for (int i=0;i<cpuConnectorParameters.Count;i++)
                        {
                            var busId = ParameterHelper.GetConnectorParameter((uint)CpuBusParameter.BUS_ID, cpuConnectorParameters[i]);
                            if (busId != null && busId.Value != cpuBusId.Value)
                            {
                                // Index i is reused on the modifiable copy, so the change lands on
                                // the connector that matches the one just read.
                                IMetaObject metaobject = SystemInstances.ObjectMgr.GetObjectToModify(cpudeviceObject.MetaObject);
                                (metaobject.Object as IDeviceObject).Connectors[i].HostParameterSet.GetParameter((uint)CpuBusParameter.BUS_ID).Value = cpuBusId.Value;
                                SystemInstances.ObjectMgr.SetObject(metaobject, true);
                            }
                        }
                        // Verify EVT1 and EVT2 events of IOModules: Interrupt sources
                        string[] source = new string[8]; //ie0-ie7
                        // Slot position holds the visible name of the enumeration value of
                        // parameter IO_MODULES_IE0 + position on the module's first connector; a
                        // missing parameter or Value sub-element leaves that slot null.
                        for (int position = 0; position < 8; position++)
                        {
                            IConnector CPUConnector = ((IDeviceObject)device1.DeviceObject).Connectors[0];
                            IParameter8 ioModulesIE = ParameterHelper.GetConnectorParameter((uint)CpuBusParameter.IO_MODULES_IE0 + (uint)position, CPUConnector);
                            if(ioModulesIE != null && ioModulesIE.SubElements.Contains("Value"))
                            {
                                IDataElement valueSubElement = ioModulesIE.SubElements["Value"];
                                source[position] = valueSubElement.EnumerationValue.VisibleName;
                            }

                        }

                        // sources is then pointed at the same array as source, so both loops
                        // compare entries of one list of eight.
                        string[] sources = new string[8];
                        // errOriginList records each IO_EVT name already reported; a name is added
                        // only when absent, so at most eight names go in and errOriginCount stays
                        // within the array.
                        string[] errOriginList = new string[8];
                        int errOriginCount = 0;
                        sources = source;
                        // Each clash is reported once. If positions 2 and 5 name the same event,
                        // ierr=2, jerr=5 adds IO_EVT_2 and IO_EVT_5 and reports them, and later
                        // ierr=5, jerr=2 is skipped because IO_EVT_2 is listed. If 1, 3 and 4 are
                        // equal, only the pairs (1,3) and (1,4) are reported.
                        for(int ierr = 0; ierr < source.Length; ierr++)
                        {
                            // jerr starts at 1 because position 0 is already compared with every
                            // other position while it is ierr.
                            for (int jerr = 1; jerr < sources.Length; jerr++)
                            {
                                // An entry that shows the no-event name never counts as a clash,
                                // however many positions share it.
                                if (ierr != jerr &&
                                    (source[ierr] != Strings.CpuBusEventConfiguration_NoEvent) &&
                                    source[ierr] == sources[jerr] &&
                                    !IsStringInArray(errOriginList, "IO_EVT_" + jerr.ToString( CultureInfo.InvariantCulture )))
                                {
                                    if (!IsStringInArray(errOriginList, "IO_EVT_" + ierr.ToString( CultureInfo.InvariantCulture )))
                                    {
                                        errOriginList.SetValue("IO_EVT_" + ierr.ToString( CultureInfo.InvariantCulture ), errOriginCount);
                                        errOriginCount++;
                                    }
                                    errOriginList.SetValue("IO_EVT_" + jerr.ToString( CultureInfo.InvariantCulture ), errOriginCount);
                                    errOriginCount++;
                                    // The message names both positions and the module. It is
                                    // raised against the CPU device's GUID, and SetMessageData is
                                    // also given the module.
                                    strErrorMsg = String.Format(CultureInfo.InvariantCulture,Strings.ProjectConstraintsVerifier_EqualsEventSources, "IO_EVT_" + ierr.ToString( CultureInfo.InvariantCulture ), "IO_EVT_" + jerr.ToString( CultureInfo.InvariantCulture ), device1.MetaObject.Name);
                                    message = NotifyError(CoDeSysDeviceHelper.GetCpuDevice(device1.MetaObject.ProjectHandle).MetaObject.ObjectGuid, strErrorMsg);
                                    SetMessageData(message, device1);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // This code has been written to avoid potential crashes that can happen because of switching between reference and managed modules  
                }
            }

            // Runs only when no module passed the bus-mode checks, which includes modules whose
            // checks threw before reaching that point.
            if(!isWHB242ModulePresent)
            {
                IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice( device.ProjectHandle );
                int moduleType = 0;
                bool flag = false;
                // Finds only the first CPU connector whose BUS_ID exists and is not already
                // evtNoEvent; its ModuleType identifies the connector to reset.
                foreach(IConnector connector in (IEnumerable)cpuDevice.Connectors)
                {
                    IParameter8 connectorParameter = ParameterHelper.GetConnectorParameter((uint)CpuBusParameter.BUS_ID, connector);
                    if( connectorParameter == null || connectorParameter.Value == evtNoEvent)
                    {
                        continue;
                    }
                    moduleType = connector.ModuleType;
                    flag = true;
                    break;
                }
                // If every BUS_ID is missing or already evtNoEvent, nothing is written.
                if(!flag)
                {
                    return;
                }

                // The connector is looked up again by module type on a modifiable copy, reset to
                // evtNoEvent and stored; any other connectors with a non-reset BUS_ID are not
                // touched in this call.
                IDeviceObject hostDevice = ObjectMgrHelper.GetObjectToModify(cpuDevice.MetaObject) as IDeviceObject;
                IConnector connector1 = ParameterHelper.GetConnector(hostDevice, moduleType);
                ParameterHelper.GetConnectorParameter((uint)CpuBusParameter.BUS_ID, connector1).Value = evtNoEvent;
                SystemInstances.ObjectMgr.SetObject(hostDevice.MetaObject, true);
            }
        }
        #endregion

        #region | Methods - Attach To Event Manager |

        /// <summary>
        /// Stores the event manager in _eventManager and hooks the compile handlers; each call adds
        /// the handlers once more.
        /// </summary>
        private void AttachToEventManager()
        {
            _eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();
            _eventManager.OnBeforeCompile += OnBeforeCompile;
            _eventManager.OnAfterCompile += OnAfterCompile;
        }

        #endregion

        #region | Attach To ObjectMgr |

        /// <summary>
        /// Subscribes to WinForms idle time, to object additions, changes and removals, and to
        /// primary project switches; each call adds the handlers again.
        /// </summary>
        private void AttachToObjectMgr()
        {
            Application.Idle += OnApplicationIdle;
            SystemInstances.ObjectMgr.ObjectAdded += OnObjectAdded;
            SystemInstances.ObjectMgr.ObjectModified += OnObjectModified;
            SystemInstances.ObjectMgr.ObjectRemoved += OnObjectRemoved;
            SystemInstances.Engine.Projects.AfterPrimaryProjectSwitched += OnProjectSwitched;
        }

        #endregion

        #region | Method In Core Operation |

        /// <summary>
        /// Runs on every Application.Idle. A parameter is written only when its value or access
        /// right is not yet what the rules below need, though Save is still called for each racked
        /// module.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            // With no primary project or no CPU device there is nothing to align.
            if(project == null)
            {
                return;
            }

            int handle = project.Handle;
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(handle);
            if(cpu == null)
            {
                return;
            }
            // Each direct sub-object of the CPU is checked, and only modules found in the
            // configuration that sit in a rack go on.
            foreach (Guid device1 in ((IObject)cpu).MetaObject.SubObjectGuids)
            {
                ModuleDataBase masterModule = Configuration.FindDevice(device1, handle) as ModuleDataBase;
                if (masterModule == null)
                {
                    continue;
                }

                if (masterModule.Rack == null)
                {
                    continue;
                }

                // One editor per module gathers all value and access-right writes below and is
                // saved at the end of its pass.
                Editor editor = new Editor(masterModule.MetaObject);
                // The same GUID is looked up again as NX4000Data; when that fails, the bus
                // expansion branch is tried.
                NX4000Data topModule = Configuration.FindDevice(device1, handle) as NX4000Data;
                if (topModule != null)
                {
                    // The module in slot TotalSlots - 2 is the reference whose bus address status
                    // values are copied to the others, so it is made editable if locked. With
                    // TotalSlots 10, that is slot 8.
                    if (topModule.RackSlot == topModule.Rack.TotalSlots - 2)
                    {
                        foreach (IConnector conn in CoDeSysDeviceHelper.GetDevice(handle, ((DeviceDataBase)topModule).MetaObject.ObjectGuid).Connectors)
                        {
                            IParameter8 onConnectorParameter = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoTopLdtBus.BUS_ADDRESS_STATUS1, conn);
                            if (onConnectorParameter != null &&
                                 onConnectorParameter.SubElements.Contains("Value") && ((IParameter)onConnectorParameter).GetAccessRight(false) == AccessRight.Readonly )
                            {
                                ParameterHelper.SetAccessRightsParameter(false, editor, (IParameter)onConnectorParameter, AccessRight.ReadWrite);
                            }

                            onConnectorParameter = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoTopLdtBus.BUS_ADDRESS_STATUS2, conn);
                            if (onConnectorParameter != null &&
                                 onConnectorParameter.SubElements.Contains("Value") && ((IParameter)onConnectorParameter).GetAccessRight(false) == AccessRight.Readonly )
                            {
                                ParameterHelper.SetAccessRightsParameter(false, editor, (IParameter)onConnectorParameter, AccessRight.ReadWrite);
                            }
                        }
                    }
                    else if (topModule.RackSlot < topModule.Rack.TotalSlots - 2)
                    {
                        // If that slot holds no NX4000Data module, bottomModule is null and
                        // nothing is copied.
                        NX4000Data bottomModule = Configuration.FindDevice(topModule.Rack.GetDeviceList()[topModule.Rack.TotalSlots - 2], handle) as NX4000Data;
                        foreach (IConnector connector in CoDeSysDeviceHelper.GetDevice(handle, ((DeviceDataBase)topModule).MetaObject.ObjectGuid).Connectors)
                        {
                            IParameter8 topModuleConnectorParameter1 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoTopLdtBus.BUS_ADDRESS_STATUS1, connector);
                            // STATUS2 is synced inside this block, so it is copied only when
                            // STATUS1 also exists on the connector and the reference module is
                            // present.
                            if( topModuleConnectorParameter1 != null &&
                                 topModuleConnectorParameter1.SubElements.Contains("Value") && bottomModule != null )
                            {
                                IDeviceObject bottomModuleDeviceObject = CoDeSysDeviceHelper.GetDevice(handle, ((DeviceDataBase)bottomModule).MetaObject.ObjectGuid);
                                foreach (IConnector childConnector in bottomModuleDeviceObject.Connectors)
                                {
                                    IParameter bottomModuleConnectorParameter1 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoTopLdtBus.BUS_ADDRESS_STATUS1, childConnector);
                                    if( bottomModuleConnectorParameter1 != null &&
                                         bottomModuleConnectorParameter1.SubElements.Contains("Value") )
                                    {
                                        // A write happens when the value differs or the copy has
                                        // been left editable. The copy is then locked read-only
                                        // and the search stops; if it already matches and is
                                        // locked, later reference connectors are still compared.
                                        if((topModuleConnectorParameter1.SubElements["Value"].Value != bottomModuleConnectorParameter1.SubElements["Value"].Value) ||
                                            ((IParameter)topModuleConnectorParameter1).GetAccessRight(false) != AccessRight.Readonly)
                                        {
                                            ParameterHelper.SetParameter(bottomModuleConnectorParameter1.SubElements["Value"].Value, editor, (IParameter)topModuleConnectorParameter1, "Value");
                                            ParameterHelper.SetAccessRightsParameter(false, editor, (IParameter)topModuleConnectorParameter1, AccessRight.Readonly);
                                            break;
                                        }
                                    }
                                }

                                // STATUS2 follows the same rule and is taken from the reference
                                // module's connectors.
                                IParameter topModuleConnectorParameter2 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoTopLdtBus.BUS_ADDRESS_STATUS2, connector);
                                if( topModuleConnectorParameter2 != null &&
                                     topModuleConnectorParameter2.SubElements.Contains("Value") )
                                {
                                    foreach (IConnector connector1 in bottomModuleDeviceObject.Connectors)
                                    {
                                        IParameter bottomModuleConnectorParameter2 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoTopLdtBus.BUS_ADDRESS_STATUS2, connector1);
                                        if( bottomModuleConnectorParameter2 != null &&
                                             bottomModuleConnectorParameter2.SubElements.Contains("Value") )
                                        {
                                            if((topModuleConnectorParameter2.SubElements["Value"].Value != bottomModuleConnectorParameter2.SubElements["Value"].Value) ||
                                                topModuleConnectorParameter2.GetAccessRight(false) != AccessRight.Readonly)
                                            {
                                                ParameterHelper.SetParameter(bottomModuleConnectorParameter2.SubElements["Value"].Value, editor, topModuleConnectorParameter2, "Value");
                                                ParameterHelper.SetAccessRightsParameter(false, editor, topModuleConnectorParameter2, AccessRight.Readonly);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if( Configuration.FindDevice(device1, handle) is IBusExpansion )
                {
                    // For a bus expansion module in slot 0, which is the source of the values,
                    // STATUS1 and STATUS2 are unlocked for editing.
                    if (masterModule.RackSlot == 0)
                    {
                        foreach (IConnector connector1 in CoDeSysDeviceHelper.GetDevice(handle, ((DeviceDataBase)masterModule).MetaObject.ObjectGuid).Connectors)
                        {
                            IParameter8 expansionBusConnectorParameter1 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoExpansionBus.BUS_ADDRESS_STATUS1, connector1);
                            if( expansionBusConnectorParameter1 != null &&
                                 expansionBusConnectorParameter1.SubElements.Contains("Value") && ((IParameter)expansionBusConnectorParameter1).GetAccessRight(false) == AccessRight.Readonly )
                            {
                                ParameterHelper.SetAccessRightsParameter(false, editor, (IParameter)expansionBusConnectorParameter1, AccessRight.ReadWrite);
                            }

                            IParameter8 expansionBusConnectorParameter2 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoExpansionBus.BUS_ADDRESS_STATUS2, connector1);
                            if( expansionBusConnectorParameter2 != null &&
                                 expansionBusConnectorParameter2.SubElements.Contains("Value") && ((IParameter)expansionBusConnectorParameter2).GetAccessRight(false) == AccessRight.Readonly )
                            {
                                ParameterHelper.SetAccessRightsParameter(false, editor, (IParameter)expansionBusConnectorParameter2, AccessRight.ReadWrite);
                            }
                        }
                    }
                    else
                    {
                        // Other slots copy from the slot-0 device only when the rack holds an
                        // expansion module whose runtime type name contains "HX8320". The copy
                        // repeats once per such module, but after the first pass the values match
                        // and are read-only, so later passes write nothing.
                        foreach (Guid expansionModuleGuid in masterModule.Rack.GetDeviceList())
                        {
                            if (expansionModuleGuid != Guid.Empty)
                            {
                                var expansionModule = Configuration.FindDevice(expansionModuleGuid, handle) as IBusExpansion;
                                if (expansionModule != null &&
                                    expansionModule.GetType().FullName.Contains("HX8320") &&
                                    masterModule.RackSlot != 0)
                                {
                                    foreach (IConnector expansionConnector1 in CoDeSysDeviceHelper.GetDevice(handle, ((DeviceDataBase)masterModule).MetaObject.ObjectGuid).Connectors)
                                    {
                                        IParameter8 expansionConnectorParameter1 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoExpansionBus.BUS_ADDRESS_STATUS1, expansionConnector1);
                                        if( expansionConnectorParameter1 != null &&
                                             expansionConnectorParameter1.SubElements.Contains("Value") )
                                        {
                                            // The source is the device at index 0 of the rack's
                                            // device list; if it is not found, nothing is copied
                                            // for this connector.
                                            IDeviceObject busController = CoDeSysDeviceHelper.GetDevice(handle, masterModule.Rack.GetDeviceList()[0]);
                                            if (busController != null)
                                            {
                                                foreach (IConnector busControllerConnector in busController.Connectors)
                                                {
                                                    IParameter busControllerConnectorParameter1 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoExpansionBus.BUS_ADDRESS_STATUS1, busControllerConnector);
                                                    if( busControllerConnectorParameter1 != null &&
                                                         busControllerConnectorParameter1.SubElements.Contains("Value") )
                                                    {
                                                        // Same rule as the rack sync above: copy and lock
                                                        // when the value differs or the copy is editable,
                                                        // then stop at the first match.
                                                        if (expansionConnectorParameter1.SubElements["Value"].Value != busControllerConnectorParameter1.SubElements["Value"].Value ||
                                                            expansionConnectorParameter1.GetAccessRight(false) != AccessRight.Readonly)
                                                        {
                                                            ParameterHelper.SetParameter(busControllerConnectorParameter1.SubElements["Value"].Value, editor, expansionConnectorParameter1, "Value");
                                                            ParameterHelper.SetAccessRightsParameter(false, editor, expansionConnectorParameter1, AccessRight.Readonly);
                                                            break;
                                                        }
                                                    }
                                                }

                                                // The STATUS1 variable is reused for STATUS2 on the
                                                // same connector, so the loop below works on the
                                                // second parameter.
                                                expansionConnectorParameter1 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoExpansionBus.BUS_ADDRESS_STATUS2, expansionConnector1);
                                                if( expansionConnectorParameter1 != null &&
                                                     expansionConnectorParameter1.SubElements.Contains("Value") )
                                                {
                                                    foreach (IConnector busControllerConnector in busController.Connectors)
                                                    {
                                                        IParameter busControllerConnectorParameter2 = ParameterHelper.GetConnectorParameter( (uint)ParameterHelper.Base + (uint)NxIoExpansionBus.BUS_ADDRESS_STATUS2, busControllerConnector);
                                                        if( busControllerConnectorParameter2 != null &&
                                                             busControllerConnectorParameter2.SubElements.Contains("Value") )
                                                        {
                                                            if (expansionConnectorParameter1.SubElements["Value"].Value != busControllerConnectorParameter2.SubElements["Value"].Value ||
                                                                expansionConnectorParameter1.GetAccessRight(false) != AccessRight.Readonly)
                                                            {
                                                                ParameterHelper.SetParameter(busControllerConnectorParameter2.SubElements["Value"].Value, editor, expansionConnectorParameter1, "Value");
                                                                ParameterHelper.SetAccessRightsParameter(false, editor, expansionConnectorParameter1, AccessRight.Readonly);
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
                }
                // Saved for every racked module, whichever branch ran, and also when no branch
                // matched.
                editor.Save(true);
            }
        }

        #endregion

        #endregion
    }
}
