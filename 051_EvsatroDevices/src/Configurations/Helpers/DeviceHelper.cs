using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using static Evsatro.Devices.AP;
using CodeBase.Extensions;
using CodeObject;

namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Provides helper methods for devices.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class DeviceHelper
    {
        /// <summary>
        /// EVSATRO vendor string.
        /// </summary>
        public const string VendorEvsatro = "EVSATRO";

        /// <summary>
        /// "Veltebex" vendor string.
        /// </summary>
        public const string VendorVeltebex = "Veltebex";

        /// <summary>
        /// "Veltebex S.A." vendor string.
        /// </summary>
        public const string VendorVeltebexSA = "Veltebex S.A.";

        /// <summary>
        /// "Weldera Electronics" vendor string.
        /// </summary>
        public const string VendorWeldera = "Weldera Electronics";

        /// <summary>
        /// Type of all slave devices.
        /// </summary>
        public const int SlaveEthercatDeviceType = 40065;

        /// <summary>
        /// Type number of a target. (Equivalent of CodeObject.Devicer.TargetCategoryId, which is not public)
        /// Meno and Codesys are using different enums here.
        /// </summary>
        public const int TargetType = 4096;

        /// <summary>
        /// The IEC variable location charater for diagostic addresses.
        /// </summary>
        public const char DefaultDiagAddressLocation = 'Q';

        /// <summary>
        /// The IEC variable size charater for diagostic addresses.
        /// </summary>
        public const char DefaultDiagAddressSize = 'B';

        /// <summary>
        /// The IEC variable location charater for retain addresses.
        /// </summary>
        public const char DefaultRetainAddressLocation = 'Q';

        /// <summary>
        /// The IEC variable size charater for retain addresses.
        /// </summary>
        public const char DefaultRetainAddressSize = 'B';

        /// <summary>
        /// The IEC variable location charater for persistent addresses.
        /// </summary>
        public const char DefaultPersistentAddressLocation = 'Q';

        /// <summary>
        /// The IEC variable size charater for persistent addresses.
        /// </summary>
        public const char DefaultPersistentAddressSize = 'B';

        /// <summary>
        /// The name of the Task Configuration Object in PLCopen layout. This name is hard coded in Codesys.
        /// </summary>
        private const string ConfigurationTaskName = "Configuration";

        /// <summary>
        /// Identifies all high performance Plc devices
        /// </summary>
        public static readonly string[] HighPerformancePlcsIds =
        {
            "160E A035",
            "160E A035",
            "160E A008"
        };

        /// <summary>
        /// The vendors list that used by plugin.
        /// </summary>
        public static readonly string[] Vendors =
        {
            VendorEvsatro,
            VendorVeltebex,
            VendorVeltebexSA,
            VendorWeldera
        };

        /// <summary>
        /// The characters allowed by IO and auxyliary symbols
        /// </summary>
        private static Regex _regex = new Regex("^[ -%'-;=?-~]*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Generates a diagnostic address in the IEC output range.
        /// </summary>
        /// <param name="startAddress">The start bit address.</param>
        /// <param name="size">The size in bits.</param>
        /// <returns>A range, or null if <paramref name="size"/> was zero or negative.</returns>
        public static IecVariableRange MakeDiagAddress(int startAddress, int size)
        {
            // Zero or negative sizes return null instead of a range, so every caller must handle a
            // missing address.
            if (size <= 0)
            {
                return null;
            }

            // The letters 'Q' and 'B' are passed as literals here; the DefaultDiagAddress
            // constants are not read by this method.
            return new IecVariableRange('Q', 'B', startAddress, size);
        }

        /// <summary>
        /// Generates a retain address in the IEC retain bits range.
        /// </summary>
        /// <param name="startAddress">The start bit address.</param>
        /// <param name="size">The size in bits.</param>
        /// <returns>A range, or null if <paramref name="size"/> was zero or negative.</returns>
        public static IecVariableRange MakeRetainAddress(int startAddress, int size)
        {
            if (size <= 0)
            {
                return null;
            }

            return new IecVariableRange('Q', 'B', startAddress, size);
        }

        /// <summary>
        /// Generates a persistent address in the IEC persistent bits range.
        /// </summary>
        /// <param name="startAddress">The start bit address.</param>
        /// <param name="size">The size in bits.</param>
        /// <returns>A range, or null if <paramref name="size"/> was zero or negative.</returns>
        public static IecVariableRange MakePersistentAddress(int startAddress, int size)
        {
            if (size <= 0)
            {
                return null;
            }

            return new IecVariableRange('Q', 'B', startAddress, size);
        }

        /// <summary>
        /// Gets the iec size of standard variables.
        /// </summary>
        /// <param name="baseType">Type of the variable.</param>
        /// <returns>The IEC variable size.</returns>
        public static char GetIecSize(string baseType)
        {
            // See From IEC 61131-3 Standard - Table 6
            switch (baseType)
            {
                // Matching is case-sensitive on the exact type name. Any other name, including
                // user or derived types, falls through to 'B'.
                case "BOOL":
                    return 'X';
                case "BYTE":
                case "SINT":
                case "USINT":
                    return 'B';
                case "WORD":
                case "UINT":
                case "INT":
                    return 'W';
                case "DINT":
                case "REAL":
                case "DWORD":
                case "UDINT":
                    return 'D';
                case "LINT":
                case "LWORD":
                case "ULINT":
                case "LREAL":
                    return 'L';
                default:
                    return 'B';
            }
        }
        
        /// <summary>
        /// Verify the I/Os and modules descriptions of a device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="verifier">The verifier.</param>
        public static void VerifyIODescriptionsOfDevices(DeviceDataBase device, IVerifier verifier)
        {
            // A null description means none is set, and the module check is skipped.
            var description = AP.NextoModuleDescriptionService.GetDescription(device.DeviceObject);

            /* Verify module description */
            if (description != null)
            {
                // The pattern accepts printable ASCII from space to '~' except '&', '<' and '>'.
                // An empty description matches.
                if (!_regex.IsMatch(description))
                {
                    verifier.NotifyError(device.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.DeviceHelper_IncorrectDescriptionOfModule, description, device.MetaObject.Name));
                }
            }

            /* Verify the I/O description */
            foreach (IParameter parameter in device.ChildConnector.HostParameterSet)
            {
                // Only input and output channels are checked. Other parameter kinds are skipped
                // together with their sub-elements.
                if (parameter.ChannelType == ChannelType.Input || parameter.ChannelType == ChannelType.Output)
                {
                    VerifyDescriptionOfElement(device.UniqueId, parameter, verifier);
                }
            }
        }

        /// <summary>
        /// Verify the Interval time of the task.
        /// </summary>
        /// <param name="redundant"> The CI5000 connector setting. </param>
        public static void VerifyIntervalTaskConfiguration(bool redundant = false)
        {
            // Without an open project, or without a Nexto PLC in the active application, there is
            // no task interval to adapt.
            if (AP.PrimaryProject == null)
            {
                return;
            }

            var app = CodeObject.Finder.GetActiveApplication(AP.PrimaryProject.Handle);
            if (!NextoDeviceHelper.HasNextoPlcDevice(app))
            {
                return;
            }

            // Counts category 41200 and 41100 devices, plus EtherCAT slaves identified as NX4000.
            var nx4000ModuleCount = CoDeSysDeviceHelper.GetDevicesByCategoryFrom(app, 41200).Count()
                                  + CoDeSysDeviceHelper.GetDevicesByCategoryFrom(app, 41100).Count()
                                  + CodeObject.Finder.GetPlcDevicesFrom(app).Count(s => CodeObject.Devicer.IsDevice(s, SlaveEthercatDeviceType, NX4000.DeviceIdentificationId));

            var negativeDelay = 0;
            // Up to 20 modules add no delay. Above that the count is cut to whole tens with
            // integer division. For 25 modules: ((2 * 10 * 5) + 20) / 28 = 4, so 4000 is added.
            // Counts from 21 to 29 all give 4000, and 30 gives 6000.
            if (nx4000ModuleCount > 20)
            {
                negativeDelay = (int)Math.Ceiling((decimal)((((int)Math.Floor((decimal)(nx4000ModuleCount / 10)) * 10 * 5) + 20) / 28)) * 1000;
            }

            var nx5000Modules = CodeObject.Finder.GetPlcDevicesFrom(app)
                .Where(stub => stub.IsMatch(s => CodeObject.Devicer.IsDevice(s, SlaveEthercatDeviceType, NX5000.DeviceIdentificationId)))
                .Select(stub => stub.To<IDeviceObject>());

            // Counts only modules whose redundant mode is "0" or "1" and whose slave address is
            // "0", so the second module of a redundant pair is left out. The lazy query is
            // evaluated here.
            var nx5000CountWithoutSecondaryDevice = nx5000Modules.Count(IsSingleNX5000OrFirstOfRedundantPair);
            
            var masterIds = new[]
            {
                NextoHeadMaster.DeviceIdentificationId,
                NextoXpMaster.DeviceIdentificationId,
                VickieBusMaster.DeviceIdentificationId
            };

            var busMaster = CodeObject.Finder.GetPlcDevicesFrom(app)
                .Where(stub => stub.IsMatch(s => CodeObject.Devicer.IsDevice(s, 40064, masterIds)))
                .Select(stub => stub.To<IDeviceObject>())
                .FirstOrDefault();

            bool IsSingleNX5000OrFirstOfRedundantPair(IDeviceObject nx5000Device)
            {
                // Both parameters are read from the first connector only.
                var nx5000Connector = nx5000Device.Connectors[0];
                var connectorRedundantModeStrParam = ParameterHelper.GetConnectorParameter(2147483654L, nx5000Connector);
                var connectorSlaveAddrParam = ParameterHelper.GetConnectorParameter(2147483658L, nx5000Connector);

                return (connectorRedundantModeStrParam.Value == "1" ||
                        connectorRedundantModeStrParam.Value == "0") &&
                       connectorSlaveAddrParam.Value == "0";
            }

            var connectorParameters = ParameterHelper.GetMasterToolConnector(NextoDeviceHelper.GetNextoCpuDeviceFrom(app).To<IDeviceObject>());
            var nx5000TaskStart = ParameterHelper.GetIntegerValue(busMaster, 40064, 805326848L, 0);
            var nx5000TaskEtherCatMasterTimeMs = ParameterHelper.GetIntegerValue(connectorParameters, 2231369735L, 0);
            var nx5000TaskEtherCatSlavePerNx5000ModuleTimeMs = ParameterHelper.GetIntegerValue(connectorParameters, 2231369737L, 0);
            var task = CodeObject.Finder.GetTaskFrom(app, ConfigurationTaskName).To<ITaskObject>();

            // The NoChangeIntervalTaskConfiguration option leaves the task interval exactly as the
            // user set it.
            if (task != null && !ConfigurationOptions.NoChangeIntervalTaskConfiguration.Value)
            {
                // A task without a cycle time is treated as 0 here.
                var defaultCycleTime = task.GetTaskCycleTime().GetValueOrDefault();
                var newCycleTime = defaultCycleTime;
                
                // With no counted NX5000, a redundant setup uses the master time alone, without
                // the NX4000 delay. Otherwise the bus master task start plus the delay is used.
                if (nx5000CountWithoutSecondaryDevice == 0)
                {
                    if (redundant)
                    {
                        if (defaultCycleTime != nx5000TaskEtherCatMasterTimeMs)
                        {
                            newCycleTime = nx5000TaskEtherCatMasterTimeMs;
                        }
                    }
                    else
                    {
                        if ((defaultCycleTime - negativeDelay) != nx5000TaskStart)
                        {
                            newCycleTime = nx5000TaskStart + negativeDelay;
                        }
                    }
                }
                else if (nx5000CountWithoutSecondaryDevice == 1 && !redundant)
                {
                    // A single non-redundant NX5000 uses the master time plus the NX4000 delay.
                    if ((defaultCycleTime - negativeDelay) != nx5000TaskEtherCatMasterTimeMs)
                    {
                        newCycleTime = nx5000TaskEtherCatMasterTimeMs + negativeDelay;
                    }
                }
                else
                {
                    // This branch is also reached with one NX5000 when redundant, which gives
                    // master time plus delay. Example: master 10, 2 per module, three counted
                    // modules and no delay give 10 + (2 * 2) = 14.
                    var finalCycleTime = nx5000TaskEtherCatMasterTimeMs + ((nx5000CountWithoutSecondaryDevice - 1) * nx5000TaskEtherCatSlavePerNx5000ModuleTimeMs);
                    if ((defaultCycleTime - negativeDelay) != finalCycleTime)
                    {
                        newCycleTime = finalCycleTime + negativeDelay;
                    }
                }
              
                
                // The task is written only when the value changes, so repeating the verification
                // does not save the task again.
                if (defaultCycleTime != newCycleTime)
                {
                    // The interval is changed on a modify copy that is then saved, not on the task
                    // object read above.
                    var copyOfTaskToAdapt = task.GetModifyCopy();
                    copyOfTaskToAdapt.Interval = string.Format("{0}", newCycleTime);
                    copyOfTaskToAdapt.MetaObject.Save(true);
                }
            }
        }

        /// <summary>
        /// Verify the Interval time of the task for High Performance Plcs.
        /// </summary>
        /// <param name="referenceStub"> A metaobject from where to start to search for the device: either the active app, or a device, or the device's host etc </param>
        /// <param name="isRedundant"> The NXF redundant connector setting. </param>
        public static void VerifyHighPerformancePlcTaskConfig(IMetaObjectStub referenceStub, bool isRedundant)
        {

            // This only applies to targets whose identification is listed in
            // HighPerformancePlcsIds.
            if (AP.PrimaryProject != null &&
                CodeObject.Devicer.IsDevice(CodeObject.Finder.GetPlcDeviceIdentificationFrom(referenceStub), TargetType, HighPerformancePlcsIds))
            {
                var task = CodeObject.Finder.GetTaskFrom(referenceStub, ConfigurationTaskName).To<ITaskObject>();

                if (task != null && !ConfigurationOptions.NoChangeIntervalTaskConfiguration.Value)
                {
                    // A non-numeric interval leaves currentCycleTimeMs at 0 and isValidInterval
                    // false. That forces the default to be written in every case.
                    var isValidInterval = int.TryParse(task.Interval, out var currentCycleTimeMs);

                    void SetDefaultInterval(ITaskObject taskObject, int defaultCycleTimeMs, int currentCycleTimeInMs)
                    {
                        if (!isValidInterval || defaultCycleTimeMs != currentCycleTimeInMs)
                        {
                            var copyOfTaskToAdapt = taskObject.GetModifyCopy();
                            copyOfTaskToAdapt.Interval = defaultCycleTimeMs.ToString(CultureInfo.InvariantCulture);
                            copyOfTaskToAdapt.MetaObject.Save(true);
                        }
                    }

                    if (isRedundant)
                    {
                        // When redundant, the master time is taken from the CPU device, read under
                        // SlaveEthercatDeviceType.
                        var nxfConnectorEtherCatMasterTimeMsParameter =
                            ParameterHelper.GetIntegerValue(
                                NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(),
                                SlaveEthercatDeviceType,
                                2231369735L,
                                0);
                        SetDefaultInterval(task, nxfConnectorEtherCatMasterTimeMsParameter, currentCycleTimeMs);
                    }
                    else
                    {
                        // When not redundant, the cycle time is taken from the bus device, read
                        // under type 40064.
                        var nxfCycleTimeMsParameter =
                            ParameterHelper.GetIntegerValue(
                                NextoDeviceHelper.GetNextoBusDeviceFrom(referenceStub).To<IDeviceObject>(),
                                40064,
                                805326848L,
                                0);
                       
                        SetDefaultInterval(task, nxfCycleTimeMsParameter, currentCycleTimeMs);
                    }
                }
            }
        }

        /// <summary>
        /// Returns all device description that have the device identification id finishing by the string id.
        /// </summary>
        /// <param name="id">Part of an id.</param>
        /// <returns>An enumerable of the device descriptions.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static IEnumerable<IDeviceDescription> GetDeviceById(string id)
        {
            // As an iterator, this resolves the repository on the first enumeration rather than at
            // the call, and each new enumeration queries it again.
            var repository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();
            foreach (IDeviceDescription desc in repository.GetAllDevices())
            {
                // An empty id matches every description, because every string ends with the empty
                // string.
                if (desc.DeviceIdentification.Id.EndsWith(id))
                {
                    yield return desc;
                }
            }
        }

        /// <summary>
        /// Gets the module consumption from a module list.
        /// </summary>
        /// <param name="moduleList">List of modules.</param>
        /// <param name="config">Configuration instance.</param>
        /// <returns>Module consumption.</returns>
        public static int GetConsumptionOfModulesList(Guid[] moduleList, Configuration config)
        {
            Guid prevId = Guid.Empty;
            int totalConsumption = 0;

            foreach (var moduleId in moduleList)
            {
                // Only consecutive repeats are skipped, and Guid.Empty does not reset the previous
                // id. So [A, A, B, A] counts A twice, while [A, Empty, A] counts A once.
                if (!prevId.Equals(moduleId) && !moduleId.Equals(Guid.Empty))
                {
                    prevId = moduleId;
                    var module = config.GetDevice(moduleId) as ModuleDataBase;
                    var isPowerSupply = module is IPowerSupply;
                    var powerSupplyData = module as IRedundantPowerSupply;
                    var isRedundantPowerSupply = (powerSupplyData != null) && powerSupplyData.IsRedundantPowerSupply;
                    // Power supplies add nothing unless they are redundant. Every other module
                    // adds its consumption.
                    if (!isPowerSupply || isRedundantPowerSupply)
                    {
                        totalConsumption += module.CurrentConsumption;
                    }
                }
            }

            return totalConsumption;
        }

        private static void VerifyDescriptionOfElement(Guid objectId, IDataElement dataElement, IVerifier verifier)
        {
            // Each failing element reports its own error under the same object id, and all
            // sub-elements are checked recursively.
            if (!_regex.IsMatch(dataElement.Description))
            {
                verifier.NotifyError(objectId, string.Format(CultureInfo.InvariantCulture, Strings.DeviceHelper_IncorrectDescriptionOfIO, dataElement.Description));
            }

            foreach (IDataElement subDataElement in dataElement.SubElements)
            {
                VerifyDescriptionOfElement(objectId, subDataElement, verifier);
            }
        }
    }
}
