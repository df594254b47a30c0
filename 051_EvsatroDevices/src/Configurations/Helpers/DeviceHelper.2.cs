/*
 * Provides static checks and project adjustments used while a device configuration is being
 * verified. The address builders turn a start address and size into a range with location 'Q' and
 * size 'B', or null when the size is not positive. GetIecSize maps IEC 61131-3 base type names to
 * the size letter used in such addresses. The description checks walk a device's host parameters,
 * test the device information string and every input or output element (with its sub-elements)
 * against one shared regular expression, and report each mismatch to the verifier. The task checks
 * find the task named Configuration in the primary project; when its priority or interval differs
 * from the value computed from device counts and connector parameter defaults, they write a
 * modified copy back through the object manager.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Evsatro.Devices.Configurations.Connection;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.DevicePanels;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Constants;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Verification helpers for devices to use. Used by IVerificationDevice
    /// and Configurator.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class DeviceHelper
    {
        /// <summary>
        /// Vendor EVSATRO.
        /// </summary>
        public const string VendorEvsatro = "EVSATRO";

        /// <summary>
        /// Vendor Veltebex.
        /// </summary>
        public const string VendorVeltebex = "Veltebex";

        /// <summary>
        /// Vendor Veltebex S.A.
        /// </summary>
        public const string VendorVeltebexSA = "Veltebex S.A.";

        /// <summary>
        /// Vendor Weldera Electronics.
        /// </summary>
        public const string VendorWeldera = "Weldera Electronics";

        /// <summary>
        /// Vendors.
        /// </summary>
        public static readonly string[] Vendors = new[]
                                                      {
                                                          VendorEvsatro,
                                                          VendorVeltebex,
                                                          VendorVeltebexSA,
                                                          VendorWeldera
                                                      };

        /// <summary>
        /// Device type of a slave PPS_CONFIG devices.
        /// </summary>
        public const int SlaveEthercatDeviceType = 40065;

        /// <summary>
        /// Device type of a target PPS_CONFIG device.
        /// </summary>
        public const int TargetType = 0x1000;

        /// <summary>
        /// Location of the diagnostic address, used for Master Diagnostic.
        /// </summary>
        public const char DefaultDiagAddressLocation = 'Q';

        /// <summary>
        /// Size of the diagnostic address, used for Master Diagnostic.
        /// </summary>
        public const char DefaultDiagAddressSize = 'B';

        /// <summary>
        /// Location of the retain address.
        /// </summary>
        public const char DefaultRetainAddressLocation = 'Q';

        /// <summary>
        /// Size of the retain address.
        /// </summary>
        public const char DefaultRetainAddressSize = 'B';

        /// <summary>
        /// Location of the persistent address.
        /// </summary>
        public const char DefaultPersistentAddressLocation = 'Q';

        /// <summary>
        /// Size of the persistent address.
        /// </summary>
        public const char DefaultPersistentAddressSize = 'B';

        /// <summary>
        /// Both task checks look the task up by comparing its Name with this exact string, so a
        /// task with any other name is left untouched.
        /// </summary>
        private const string ConfigurationTaskName = "Configuration";
        /// <summary>
        /// Used only by VerifyPriorityTaskConfiguration as the lowest accepted priority, and
        /// written back as the text "4" when the current priority is lower.
        /// </summary>
        private const int MinIntervalConfigurationTask = 4;

        /// <summary>
        /// These connector parameter identifiers are read by VerifyIODescriptionsOfDevices (the
        /// first) and VerifyIntervalTaskConfiguration (the rest).
        /// </summary>
        private const long DeviceInformationStringParameterId = 2231369732L;
        private const long ConfigurationModeParameterId = 2147483654L;
        private const long MainStandbyParameterId = 2147483658L;
        private const long CycleTimeParameterId = 805326848L;
        private const long CycleTimeInMsParameterId = 2231369735L;
        private const long CycleTimeExtentParameterId = 2231369737L;

        /// <summary>
        /// The pattern accepts a string only if every character lies in space through '%',
        /// apostrophe through ';', '=', or '?' through '~'. So '&amp;', '&lt;', '&gt;', control
        /// characters and non-ASCII characters fail, and an empty string passes.
        /// </summary>
        private static Regex _regex = new Regex("^[ -%'-;=?-~]*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Makes the diagnostic address.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="size">The size.</param>
        /// <returns>
        /// the diagnostic address.
        /// </returns>
        public static IecVariableRange MakeDiagAddress(int startAddress, int size)
        {
            // Callers get null instead of an empty range; ModbusCommonData.DiagInfo relies on this
            // by passing (0, 0) when its parameter is missing.
            if (size <= 0)
            {
                return null;
            }

            // The literal letters are the same as DefaultDiagAddressLocation and
            // DefaultDiagAddressSize; the retain and persistent builders below produce identical
            // ranges and differ only by name.
            return new IecVariableRange('Q', 'B', startAddress, size);
        }

        /// <summary>
        /// Makes the retain address.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="size">The size.</param>
        /// <returns>
        /// the retain address.
        /// </returns>
        public static IecVariableRange MakeRetainAddress(int startAddress, int size)
        {
            if (size <= 0)
            {
                return null;
            }

            return new IecVariableRange('Q', 'B', startAddress, size);
        }

        /// <summary>
        /// Makes the persistent address.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="size">The size.</param>
        /// <returns>
        /// the persistent address.
        /// </returns>
        public static IecVariableRange MakePersistentAddress(int startAddress, int size)
        {
            if (size <= 0)
            {
                return null;
            }

            return new IecVariableRange('Q', 'B', startAddress, size);
        }

        /// <summary>
        /// Converts from base type to IEC size.
        /// </summary>
        /// <param name="baseType">The base type.</param>
        /// <returns>
        /// The size.
        /// </returns>
        public static char GetIecSize(string baseType)
        {
            // The match is exact and case-sensitive, so "int" or a null string falls to the
            // default case and yields 'B'.
            switch (baseType)
            {
                case "BOOL":
                    // 'X' marks a single-bit address.
                    return 'X';

                case "BYTE":
                case "SINT":
                case "USINT":
                    return 'B';

                case "WORD":
                case "INT":
                case "UINT":
                    // 16-bit types map to word size.
                    return 'W';

                case "DWORD":
                case "DINT":
                case "UDINT":
                case "REAL":
                    // REAL is grouped with the other 32-bit types because the letter reflects
                    // storage width, not whether the value is an integer.
                    return 'D';

                case "LWORD":
                case "LINT":
                case "ULINT":
                case "LREAL":
                    // 64-bit types, including LREAL, map to 'L'.
                    return 'L';

                // Any unlisted type, such as TIME or STRING, is treated as byte-sized.
                default:
                    return 'B';
            }
        }

        /// <summary>
        /// Verifies the description of I/O of devices.
        /// </summary>
        /// <param name="device">The module/device.</param>
        /// <param name="verifier">The verifier.</param>
        public static void VerifyIODescriptionsOfDevices(DeviceDataBase device, IVerifier verifier)
        {
            // Each host parameter of the child connector is checked, and the loop keeps going
            // after an error, so every bad description is reported in a single pass.
            foreach (IParameter parameter in device.ChildConnector.HostParameterSet)
            {
                // Only the device information string is checked here; its error message names the
                // module through its meta object.
                if (parameter.Id == DeviceInformationStringParameterId)
                {
                    if (!_regex.IsMatch(((IDataElement)parameter).Value))
                    {
                        verifier.NotifyError(device.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.DeviceHelper_IncorrectDescriptionOfModule, ((IDataElement)parameter).Value, device.MetaObject.Name));
                    }
                }

                // Input and output channels are checked recursively through
                // VerifyDescriptionOfElement, which reports under the device's UniqueId.
                if (parameter.ChannelType == ChannelType.Input ||
                    parameter.ChannelType == ChannelType.Output)
                {
                    VerifyDescriptionOfElement(device.UniqueId, parameter, verifier);
                }
            }
        }

        /// <summary>
        /// Verifies the Configuration Task has a priority value of at least 4 and corrects it otherwise.
        /// </summary>
        public static void VerifyPriorityTaskConfiguration()
        {
            // Without a primary project the method does nothing.
            IProject activeProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (activeProject != null)
            {
                int projectHandle = activeProject.Handle;

                ITaskObject tasks = ObjectMgrHelper.FindObject<ITaskObject>(projectHandle, task => task.Name == ConfigurationTaskName);

                // Priority is stored as text and parsed with the invariant culture. For example,
                // "2" is raised to "4", while "4" or "7" are left as they are.
                if (tasks != null && Convert.ToInt32(tasks.Priority, CultureInfo.InvariantCulture) < MinIntervalConfigurationTask)
                {
                    // The task found above is only read; a modifiable copy must be requested and
                    // then handed back to SetObject for the change to be stored.
                    ITaskObject configTask = ObjectMgrHelper.GetObjectToModify(tasks.MetaObject) as ITaskObject;
                    configTask.Priority = MinIntervalConfigurationTask.ToString(CultureInfo.InvariantCulture);

                    SystemInstances.ObjectMgr.SetObject(configTask.MetaObject, true, null);
                }
            }
        }

        /// <summary>
        /// Verifies the Configuration Task has an appropriate interval.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="redundant">Verify as Redundant.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public static void VerifyIntervalTaskConfiguration(IVerifier verifier, bool redundant)
        {
            IProject activeProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (activeProject != null)
            {
                var projectHandle = activeProject.Handle;

                // nbChildEthercat counts qualifying NX5000 devices, nbEvsatroDevices counts
                // devices that add to the constant extra time, and the three offsets stay 0 when
                // their parameter is not found.
                var nbChildEthercat = 0;
                var nbEvsatroDevices = 0;
                var childEthercatOffset = 0;
                var deviceModulesOffset = 0;
                var cycleTimesOffset = 0;

                // Each of the three loops only counts items, so devices from both categories and
                // all NX4000 devices add up into one total.
                var childEthercatDevices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 41200);
                foreach (var paramsByChildEthercat in childEthercatDevices)
                {
                    nbEvsatroDevices += 1;
                }

                var modbusMasterDevices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 41100);
                foreach (var paramsByModbusMaster in modbusMasterDevices)
                {
                    nbEvsatroDevices += 1;
                }

                var devicesListOfNX4000 = CoDeSysDeviceHelper.GetDevicesById(projectHandle, NX4000.DeviceIdentificationId);
                foreach (var paramsByChildEthercat in devicesListOfNX4000)
                {
                    nbEvsatroDevices += 1;
                }

                int constCycleTimeByNbEthercatDevices = 0;
                // Below 21 counted devices, no extra time is added to the interval.
                if (nbEvsatroDevices > 20)
                {
                    // The division is integer division before the cast, so Floor and Ceiling
                    // receive whole numbers. For 25 devices: 25/10 = 2, then (2*10*5 + 20)/28 =
                    // 120/28 = 4, giving 4000. For 35 devices the result is 6000.
                    var nbDevicesDivisibleByTen = (int)Math.Floor((decimal)(nbEvsatroDevices / 10));
                    constCycleTimeByNbEthercatDevices = (int)Math.Ceiling((decimal)((((nbDevicesDivisibleByTen * 10 * 5) + 20) / 28))) * 1000;
                }

                var devicesListOfNX5000 = new List<IDeviceObject>(CoDeSysDeviceHelper.GetDevicesById(projectHandle, NX5000.DeviceIdentificationId));
                foreach (var paramsNX5000 in devicesListOfNX5000)
                {
                    var paramConfigMode = ParameterHelper.GetConnectorParameter(ConfigurationModeParameterId, paramsNX5000.Connectors[0]);
                    var paramMainStandby = ParameterHelper.GetConnectorParameter(MainStandbyParameterId, paramsNX5000.Connectors[0]);

                    // An NX5000 is counted only when its configuration mode is "0" or "1" and its
                    // main/standby value is "0". Both are read from its first connector.
                    if (paramConfigMode.Value == "1" || paramConfigMode.Value == "0")
                    {
                        if (paramMainStandby.Value.Equals("0"))
                        {
                            nbChildEthercat += 1;
                        }
                    }
                }

                // If no VickieBusMaster device exists, the NextoXpMaster device is used instead.
                var cpuConnector = CoDeSysDeviceHelper.GetFirstDeviceById(projectHandle, VickieBusMaster.DeviceIdentificationId) ?? CoDeSysDeviceHelper.GetFirstDeviceById(projectHandle, NextoXpMaster.DeviceIdentificationId);
                var childEthercatConnector = ParameterHelper.GetConnector(cpuConnector, 40064);
                var cycleTimeChildEthercat = ParameterHelper.GetConnectorParameter(CycleTimeParameterId, childEthercatConnector);
                // Offsets use the parameter's DefaultValue, not its current Value, so the target
                // interval follows the device description rather than user edits.
                if (cycleTimeChildEthercat != null)
                {
                    childEthercatOffset = Convert.ToInt32(cycleTimeChildEthercat.DefaultValue, CultureInfo.InvariantCulture);
                }

                var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                // The base time and the per-device extent both come from the CPU's master tool
                // connector.
                var cycleTimeDeviceModules = ParameterHelper.GetConnectorParameter(CycleTimeInMsParameterId, ParameterHelper.GetMasterToolConnector(cpu));
                if (cycleTimeDeviceModules != null)
                {
                    deviceModulesOffset = Convert.ToInt32(cycleTimeDeviceModules.DefaultValue, CultureInfo.InvariantCulture);
                }

                var cycleDelayByDevices = ParameterHelper.GetConnectorParameter(CycleTimeExtentParameterId, ParameterHelper.GetMasterToolConnector(cpu));
                if (cycleDelayByDevices != null)
                {
                    cycleTimesOffset = Convert.ToInt32(cycleDelayByDevices.DefaultValue, CultureInfo.InvariantCulture);
                }

                var configurationTask = ObjectMgrHelper.FindObject<ITaskObject>(projectHandle, task => task.Name == ConfigurationTaskName);

                // Interval changes are skipped entirely when the configuration option says the
                // interval must not be changed.
                if (configurationTask != null && !ConfigurationOptions.NoChangeIntervalTaskConfiguration.Value)
                {
                    // An empty or whitespace interval counts as 0; any other text must parse as an
                    // integer.
                    var taskInterval = string.IsNullOrWhiteSpace(configurationTask.Interval) ? 0 : Convert.ToInt32(configurationTask.Interval, CultureInfo.InvariantCulture);

                    // Each branch compares the interval minus the extra device time with a target,
                    // and writes target plus extra time only on a mismatch, so an already matching
                    // task is not rewritten.
                    if (nbChildEthercat == 0)
                    {
                        // With no qualifying NX5000, a redundant project targets the CPU base time
                        // exactly and adds no extra device time.
                        if (redundant)
                        {
                            if (taskInterval != deviceModulesOffset)
                            {
                                ITaskObject configTask = ObjectMgrHelper.GetObjectToModify(configurationTask.MetaObject) as ITaskObject;
                                configTask.Interval = Convert.ToString(deviceModulesOffset, CultureInfo.InvariantCulture);
                                SystemInstances.ObjectMgr.SetObject(configTask.MetaObject, true, null);
                            }
                        }
                        else
                        {
                            // For example, with childEthercatOffset 10000, a constant of 4000 and
                            // a current interval of 12000, 12000 - 4000 differs from 10000, so the
                            // interval is set to 14000.
                            if ((taskInterval - constCycleTimeByNbEthercatDevices) != childEthercatOffset)
                            {
                                ITaskObject configTask = ObjectMgrHelper.GetObjectToModify(configurationTask.MetaObject) as ITaskObject;
                                configTask.Interval = Convert.ToString(childEthercatOffset + constCycleTimeByNbEthercatDevices, CultureInfo.InvariantCulture);
                                SystemInstances.ObjectMgr.SetObject(configTask.MetaObject, true, null);
                            }
                        }
                    }
                    else if (nbChildEthercat == 1 && redundant == false)
                    {
                        // A single qualifying NX5000 in a non-redundant project targets the CPU
                        // base time plus the extra device time.
                        if ((taskInterval - constCycleTimeByNbEthercatDevices) != deviceModulesOffset)
                        {
                            ITaskObject configTask = ObjectMgrHelper.GetObjectToModify(configurationTask.MetaObject) as ITaskObject;
                            configTask.Interval = Convert.ToString(deviceModulesOffset + constCycleTimeByNbEthercatDevices, CultureInfo.InvariantCulture);
                            SystemInstances.ObjectMgr.SetObject(configTask.MetaObject, true, null);
                        }
                    }
                    else
                    {
                        // This branch covers two or more qualifying NX5000 devices, or exactly one
                        // in a redundant project. For example, with base 10, extent 2 and three
                        // devices, the target is 10 + 2*2 = 14; with one device the extent term is
                        // 0.
                        var taskIntervalWithDevices = deviceModulesOffset + ((nbChildEthercat - 1) * cycleTimesOffset);
                        // Reads the interval again from a fresh read copy instead of the
                        // taskInterval parsed above; an empty interval is taken as 0.
                        var originInterval = (ObjectMgrHelper.GetObjectToRead(configurationTask.MetaObject) as ITaskObject).Interval;
                        var originCycleTime = (string.IsNullOrWhiteSpace(originInterval) ? 0 : Convert.ToInt32(originInterval, CultureInfo.InvariantCulture)) - constCycleTimeByNbEthercatDevices;
                        // originCycleTime already has the extra device time removed, so it is
                        // compared directly with the target without that time.
                        if (originCycleTime != taskIntervalWithDevices)
                        {
                            ITaskObject configTask = ObjectMgrHelper.GetObjectToModify(configurationTask.MetaObject) as ITaskObject;
                            configTask.Interval = Convert.ToString(taskIntervalWithDevices + constCycleTimeByNbEthercatDevices, CultureInfo.InvariantCulture);
                            SystemInstances.ObjectMgr.SetObject(configTask.MetaObject, true, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifies the description of the data element.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <param name="dataElement">The data element.</param>
        /// <param name="verifier">The verifier.</param>
        private static void VerifyDescriptionOfElement(Guid objectId, IDataElement dataElement, IVerifier verifier)
        {
            // The same expression as for the information string is used; the error message shows
            // only the offending description.
            if (!_regex.IsMatch(dataElement.Description))
            {
                verifier.NotifyError(objectId, string.Format(CultureInfo.InvariantCulture, Strings.DeviceHelper_IncorrectDescriptionOfIO, dataElement.Description));
            }

            // Sub-elements are checked depth-first, and every level is reported under the same
            // object id passed in from the device.
            foreach (IDataElement subElement in dataElement.SubElements)
            {
                VerifyDescriptionOfElement(objectId, subElement, verifier);
            }
        }

        /// <summary>
        /// Gets a device from the Device Repository by ID.
        /// </summary>
        public static IEnumerable<IDeviceDescription> GetDeviceById(string id)
        {
            // The method is an iterator, so the repository is fetched and scanned only when the
            // result is enumerated, and again on each new enumeration.
            IDeviceRepository deviceRepository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();
            foreach (IDeviceDescription desc in deviceRepository.GetAllDevices())
            {
                // The identifier is matched as a suffix, so several descriptions can be yielded
                // for one id.
                if (desc.DeviceIdentification.Id.EndsWith(id))
                {
                    {
                        yield return desc;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the consumption of modules list.
        /// </summary>
        /// <param name="moduleList">Modules list of a bus.</param>
        /// <param name="config">Configuration.</param>
        /// <returns>Consumption of the modules list.</returns>
        public static int GetConsumptionOfModulesList(Guid[] moduleList, Configuration config)
        {
            // previousId lets the loop skip a module id that repeats, such as a module listed over
            // several consecutive slots.
            Guid previousId = Guid.Empty;
            int currentConsumption = 0;
            foreach (Guid moduleId in moduleList)
            {
                // Empty ids neither count nor reset previousId. For example, [A, Empty, A, B, A]
                // counts A, skips Empty and the second A, counts B, and then counts A again,
                // because only the last counted id is remembered.
                if (!previousId.Equals(moduleId) && !moduleId.Equals(Guid.Empty))
                {
                    previousId = moduleId;

                    ModuleDataBase module = config.GetDevice(moduleId) as ModuleDataBase;
                    bool isPowerSupply = module is IPowerSupply;
                    IRedundantPowerSupply redundant = module as IRedundantPowerSupply;
                    bool isRedundant = redundant != null && redundant.IsRedundantPowerSupply;

                    // Ordinary modules always add their consumption; a power supply adds it only
                    // when it reports itself as a redundant power supply.
                    if (!isPowerSupply || isRedundant)
                    {
                        currentConsumption += module.CurrentConsumption;
                    }
                }
            }

            return currentConsumption;
        }
    }
}
