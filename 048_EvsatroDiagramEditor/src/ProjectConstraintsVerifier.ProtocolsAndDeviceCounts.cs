using System;
using System.Linq;
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.RecipeManObject;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Utilities;
using CodeBase.Enuns;
using CodeBase.Extensions;
using CodeObject;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// <para>Project Constraints Verifier</para>
    /// <remarks>
    /// <para>
    /// A verifier where all checks that a project <b>must</b> comply with are implemented.
    /// This checker also register itself to CoDeSys core to be loaded at application start.
    /// </para>
    /// </remarks>
    /// </summary>
    public partial class ProjectConstraintsVerifier : ISystemInstanceRequiresInitialization, IVerifier
    {
        #region Static Methods

        /// <summary>
        /// Verify if the a primary rep cpu was not defined in a redundancy project
        /// </summary>
        /// <param name="projectHandle">
        /// the current projecty to verify
        /// </param>
        /// <returns>
        /// true if a compilation error was found, false otherwise.
        /// </returns>
        private static bool VerifyPrimaryRedundantCpu(int projectHandle)
        {
            // Only the LonelyPrimary state is an error, and only when no primary CPU can be
            // resolved; every other redundancy state passes this check.
            var redundancy = RedundancyHelper.GetRedundancyInfo(projectHandle);

            if (redundancy == RedundancyInfoEnum.LonelyPrimary && RedundancyHelper.GetPrimaryCpu(projectHandle) == null) {
                // The error is reported with an empty object guid and -1, so it points at no
                // object in the tree.
                NotifyError(Guid.Empty, -1, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DoUpdateProject);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Verify if the number of variables per RecipeDefinition from each
        /// recipe manager does not exceds the maximum allowed.
        /// </summary>
        /// <param name="projectHandle">
        /// The current project to verify.
        /// </param>
        /// <remarks>
        /// For now, application doesn't have parameters yet, so only the
        /// default value <see cref="OemFeatures.LimitOfVariablesPerRecipeDefinitionsDefault" /> is used.
        /// </remarks>
        private static void VerifyRecipeManager(int projectHandle)
        {
            // The declared type is IRecipeManObject, so only members of that interface are used
            // below even though FindRecipeManager returns the richer interface.
            IRecipeManObject recipeMan = FindRecipeManager(projectHandle);

            if (recipeMan == null)
                return;

            // The limit is one project-wide value applied equally to every recipe definition under
            // the manager.
            int maxVariablesPerRecipeDef = AP.Deps.OemFeatures.LimitOfVariablesPerRecipeDefinitionsDefault;

            // Only direct children of the recipe manager are checked; children that are not recipe
            // definitions cast to null and are skipped.
            foreach (Guid recipeDefId in recipeMan.MetaObject.SubObjectGuids)
            {
                IRecipeDefinitionObject recipeDef = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, recipeDefId).Object as IRecipeDefinitionObject;
                // The comparison is strict, so a definition holding exactly the limit passes; one
                // error is raised per offending definition.
                if (recipeDef != null && recipeDef.Variables.Count > maxVariablesPerRecipeDef)
                {
                    NotifyError(recipeDef.MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxVariablesPerRecipeDefValue, maxVariablesPerRecipeDef);
                }
            }
        }

        /// <summary>
        /// Selects by the IRecipeManObject3 interface rather than by name, so with several matches
        /// which one is returned depends on FindObject; null when the project has no recipe
        /// manager.
        /// </summary>
        private static IRecipeManObject3 FindRecipeManager(int projectHandle)
        {
            return ObjectMgrHelper.FindObject<IObject>(projectHandle, recipeManager => recipeManager is IRecipeManObject3) as IRecipeManObject3;
        }

        /// <summary>
        /// Verify if the number of simultaneous devices, per type,
        /// within a specific communication interface or related to
        /// the device CPU (in device tree) does not exceed its
        /// limit value in a specific communication interface or device CPU (from CDS device data).
        /// </summary>
        /// <param name="referenceStub">
        /// The meta object stub of any object in current project.
        /// </param>
        private static void VerifyNumberOfInstances(IMetaObjectStub referenceStub)
        {
            // All device lookups below use this handle, but the NX5000 test builds its stub from
            // AP.PrimaryProject, so both must refer to the same project for the test to be
            // meaningful.
            int projectHandle = referenceStub.ProjectHandle;
            IMetaObjectStub cpuStub = AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
            var deviceIdentification = CodeObject.Devicer.GetDeviceIdentification(AP.NextoSystem.GetTargetDeviceFrom(referenceStub));
            var engine = AP.Deps.Engine;

            // Without a CPU, a target identification or the engine no limit can be read, so the
            // whole check is skipped rather than reported.
            if (cpuStub == null || deviceIdentification == null || engine == null)
                return;

            // Each limit is an optional target setting; a missing, non-numeric or negative value
            // disables that particular limit in the comparisons below.
            var maxInstancesEth = TargetDevice.GetTargetSetting(deviceIdentification, "mastertool_configuration", "max_instances_per_ethernet");
            var maxInstancesSerial = TargetDevice.GetTargetSetting(deviceIdentification, "mastertool_configuration", "max_instances_per_serial");
            var maxInstancesPerCpu = TargetDevice.GetTargetSetting(deviceIdentification, "mastertool_configuration", "max_instances_cpu");
            var maxEth = TargetDevice.GetTargetSetting(deviceIdentification, "mastertool_configuration", "max_instances_ethernet");
            var maxSerial = TargetDevice.GetTargetSetting(deviceIdentification, "mastertool_configuration", "max_instances_serial");

            // Connectors are classified only by matching their Interface text against these OEM
            // names; when a name is not configured no connector falls into that group and its
            // totals stay zero.
            object ethInterfaceVisibleName = engine.OEMCustomization.HasValue("Connectors", "EthernetInterfaceName") ?
                engine.OEMCustomization.GetValue("Connectors", "EthernetInterfaceName") : null;
            object serialInterfaceVisibleName = engine.OEMCustomization.HasValue("Connectors", "SerialInterfaceName") ?
                engine.OEMCustomization.GetValue("Connectors", "SerialInterfaceName") : null;

            int deviceCountInEth = 0;
            int deviceCountInSerial = 0;

            // Only direct children of the CPU are visited, so connectors deeper in the tree are
            // not counted.
            foreach (Guid id in cpuStub.SubObjectGuids)
            {
                IMetaObject metaDevice = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, id);
                if (metaDevice != null)
                {
                    // An NX5000 module holds its connector one level down, so for it the first
                    // sub-object is inspected instead; First() throws if that module has no
                    // children.
                    bool isNx5000 = CodeObject.Devicer.IsDevice(CodeObject.Stubber.ToStub(AP.PrimaryProject, id), 40065, Evsatro.Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId);
                    metaDevice = isNx5000 ? AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, metaDevice.SubObjectGuids.First()) : metaDevice;
                    IExplicitConnector connector = metaDevice.Object as IExplicitConnector;
                    if (connector != null)
                    {
                        // Each child of the connector counts as one instance, whatever its device
                        // type.
                        int devicesCount = metaDevice.SubObjectGuids.Length;
                        if (ethInterfaceVisibleName != null && connector.Interface == ethInterfaceVisibleName.ToString())
                        {
                            int maxInstances = 0;
                            bool hasValue = maxInstancesEth != null && int.TryParse(maxInstancesEth.ToString(), out maxInstances);
                            // The Ethernet count is recalculated by the helper before the
                            // comparison, so the per-interface limit and the Ethernet total both
                            // use the adjusted number.
                            devicesCount = EthernetIPHelper.UpdateEthernetInterfaceSubObjectsCount(projectHandle, devicesCount, connector.MetaObject.SubObjectGuids);

                            // NX5000 connectors are exempt from the per-interface limit but still
                            // add to the Ethernet and CPU totals.
                            if (hasValue && maxInstances > -1 && devicesCount > maxInstances && !isNx5000)
                                NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxDevicesInInterface, connector.VisibleInterfaceName, maxInstances);

                            // Totals accumulate across every connector of the same kind, e.g. two
                            // Ethernet interfaces with 3 and 4 devices give 7 against
                            // max_instances_ethernet.
                            deviceCountInEth += devicesCount;
                        }
                        else if (serialInterfaceVisibleName != null && connector.Interface == serialInterfaceVisibleName.ToString())
                        {
                            int maxInstances = 0;
                            if (maxInstancesSerial != null && int.TryParse(maxInstancesSerial.ToString(), out maxInstances) && maxInstances > -1 && devicesCount > maxInstances)
                                NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxDevicesInInterface, connector.VisibleInterfaceName, maxInstances);

                            deviceCountInSerial += devicesCount;
                        }
                    }
                }
            }

            // maxValue is reset before each parse; TryParse writes 0 on failure anyway, and the
            // short-circuit stops a failed parse from reaching the comparison.
            int maxValue = 0;
            if (maxEth != null && int.TryParse(maxEth.ToString(), out maxValue) && maxValue > -1 && deviceCountInEth > maxValue)
                NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxDevicesInEthernet, maxValue);

            maxValue = 0;
            if (maxSerial != null && int.TryParse(maxSerial.ToString(), out maxValue) && maxValue > -1 && deviceCountInSerial > maxValue)
                NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxDevicesInSerial, maxValue);

            // The CPU limit applies to the sum of both kinds; with 7 Ethernet and 2 serial
            // devices, 9 is compared with max_instances_cpu.
            int dependentDeviceCountInCPU = deviceCountInEth + deviceCountInSerial;
            maxValue = 0;
            if (maxInstancesPerCpu != null && int.TryParse(maxInstancesPerCpu.ToString(), out maxValue) && maxValue > -1 && dependentDeviceCountInCPU > maxValue)
                NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxDevicesInCpu, maxValue);
        }

        /// <summary>
        /// Verify if the number of control centers within
        /// the device tree does not exceed its limit
        /// value for the device CPU (from CDS device data).
        /// </summary>
        /// <param name="referenceStub">
        /// The meta object stub of any object in current project.
        /// </param>
        private static void VerifyNumberOfCentralControls(IMetaObjectStub referenceStub)
        {
            int projectHandle = referenceStub.ProjectHandle;
            // Matching is case-insensitive and uses the form "deviceId/moduleId"; when no OEM
            // entry exists the check ends before reading any target setting.
            HashSet<string> cpusWithControlCenter = AP.Deps.OemFeatures.ControlCenter.ToHashSet(StringComparer.OrdinalIgnoreCase);
            var deviceIdentification = CodeObject.Devicer.GetDeviceIdentification(AP.NextoSystem.GetTargetDeviceFrom(referenceStub));

            if (!cpusWithControlCenter.Any())
                return;

            var maxControlCentersInCpu = TargetDevice.GetTargetSetting(deviceIdentification, "mastertool_configuration", "max_control_centers");

            // A missing or non-numeric max_control_centers disables the check; -1 or any other
            // negative value disables it as well.
            if (!int.TryParse(maxControlCentersInCpu?.ToString(), out var controlCenterValue))
                return;

            if (controlCenterValue > -1)
            {
                int controlCenterInCpu = 0;
                // Every object in the project is scanned, not just the CPU subtree, so control
                // centers anywhere count toward the CPU limit.
                var ids = AP.Deps.ObjectMgr.GetAllObjects(projectHandle);
                foreach (Guid id in ids)
                {
                    IMetaObject metaDevice = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, id);
                    if (metaDevice != null)
                    {
                        IDeviceObject deviceObject = metaDevice.Object as IDeviceObject;
                        if (deviceObject != null)
                        {
                            IModuleIdentification moduleIdentification = deviceObject.DeviceIdentification as IModuleIdentification;

                            string deviceId = deviceObject.DeviceIdentification.Id;

                            // Devices without a module identification produce "deviceId/" with an
                            // empty module part, so the OEM list must contain that form to match
                            // them.
                            string moduleId = moduleIdentification != null ? moduleIdentification.ModuleId : string.Empty;

                            string deviceIdentifier = deviceId + "/" + moduleId;

                            if (cpusWithControlCenter.Contains(deviceIdentifier))
                                controlCenterInCpu++;
                        }
                    }
                }

                if (controlCenterInCpu > controlCenterValue)
                    NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxControlCentersInCpu, controlCenterValue);
            }
        }

        /// <summary>
        /// Verify if the EtherNetIP protocol is valid in the
        /// reference <see cref="IMetaObjectStub"/>.
        /// </summary>
        /// <param name="referenceStub">
        /// The meta object stub of any object in current project.
        /// </param>
        private static void VerifyEtherNetIPProtocol(IMetaObjectStub referenceStub)
        {
            IMetaObjectStub cpuSutb = referenceStub.GetNextoCpuDeviceFrom();
            // Ethernet/IP rules only run when the CPU tree holds a device of type 120 or 100.
            if (CodeObject.Devicer.HasDevice(cpuSutb, 120, 100))
            {
                VerifyEtherNetIPConfigurationRules(cpuSutb);
            }
        }

        /// <summary>
        /// Verify if the Profinet protocol is valid in the
        /// reference <see cref="IMetaObjectStub"/>.
        /// </summary>
        /// <param name="appStub"></param>
        private static void VerifyProfinetProtocol(IMetaObjectStub appStub)
        {
            var cpuStub = appStub.GetNextoCpuDeviceFrom();
            // Profinet rules only run when the CPU tree holds a device of type 80.
            if (CodeObject.Devicer.HasDevice(cpuStub, 80))
            {
                VerifyProfinetConfigurationRules(cpuStub);
            }
        }

        /// <summary>
        /// Verify if there are any ethernet connectors with a Ethernet
        /// device with more than one child.
        /// </summary>
        /// <param name="appStub">
        /// The meta object stub of any application.
        /// </param>
        private static void VerifyEthernetDevice(IMetaObjectStub appStub)
        {
            foreach (var netConnStub in appStub.GetEthConnectorsFrom())
            {
                // At most one device of type 110 is allowed per Ethernet net.
                CheckMaxNumberNetChildren(netConnStub, 1, 110);
            }
        }

        /// <summary>
        /// Verify if a project has more IEC 61850 servers than allowed.
        /// </summary>
        /// <param name="projectHandle">
        /// The current project to verify.
        /// </param>
        /// <remarks>
        /// The maximum IEC 61850 servers value is retrieved from CDS device parameter.
        /// </remarks>
        private static void VerifyNumberOfIec61850Servers(int projectHandle)
        {
            string iec61850DeviceId = AP.Deps.OemFeatures.IEC61850DeviceId;
            if (!string.IsNullOrEmpty(iec61850DeviceId))
            {
                // When the CPU, engine, device data or configuration is missing, maxIec61850 stays
                // 0, so any single IEC 61850 server is then reported as over the limit.
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                var engine = AP.Deps.Engine;
                int maxIec61850 = 0;
                if (cpu != null && engine != null)
                {
                    DeviceDataBase deviceData = Configuration.FindDevice(cpu.MetaObject);
                    if (deviceData != null)
                    {
                        Configuration configuration = Configuration.FindConfigurationsForDevice(deviceData, true).FirstOrDefault();
                        if (configuration != null)
                        {
                            var maxIec61850Device = TargetDevice.GetTargetSetting(((DeviceDataBase)configuration.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_iec_61850");
                            if (maxIec61850Device != null)
                            {
                                // A setting that is present but not numeric, or absent, skips the
                                // check entirely instead of falling back to 0.
                                if (!int.TryParse(maxIec61850Device.ToString(), out maxIec61850))
                                    return;
                            }
                            else
                                return;
                        }
                    }
                }

                if (maxIec61850 > -1)
                {
                    // Servers are counted across the whole project by device id, not per CPU.
                    var iec61850Servers = AP.Deps.ObjectMgr.GetAllDevices(projectHandle, iec61850DeviceId).Count();
                    if (iec61850Servers > maxIec61850)
                        NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxIec61850ServersInCpu, maxIec61850);
                }
            }
        }

        /// <summary>
        /// Checks if the project is redundant and refuses with a message the non-supported devices for redundant projects <br/>
        /// (e.g. Ethernet IP, Profinet).
        /// </summary>
        /// <param name="cpuStub">Cpu device that contains the Ethernet connectors.</param>
        /// <param name="hasProtocol">Callback to check if the device of a specific Ethernet connector has the protocol wanted.</param>
        /// <param name="deviceName">Device name used in the error message.</param>
        /// <returns>
        /// True if the project is redundant, false if the project is not redundant.
        /// </returns>
        private static bool RefuseDevicesInRedundancy(IMetaObjectStub cpuStub, Func<IDeviceIdentification, bool> hasProtocol, string deviceName)
        {
            // Projects whose CPU data is not CpuDataBase are treated as non-redundant and pass.
            var cpu = Configuration.FindDevice(cpuStub) as CpuDataBase;
            bool isRedundantProject = cpu?.IsRedundant ?? false;
            if (!isRedundantProject)
                return false;

            // Each connector is reported at most once, however many matching devices sit in its
            // subtree.
            var result = (from connStub in cpuStub.GetChildren()
                          // Get the full tree of each connector.
                          from devStub in connStub.GetDescendants(ParentOptions.SelectObjectChildren | ParentOptions.SelectApplicationChildren)
                          // Get the identification from the devices.
                          let devIdent = CodeObject.Devicer.GetDeviceIdentification(devStub)
                          // Select only the connector trees that contain a device with the wanted protocol.
                          where devIdent != null && hasProtocol(devIdent)
                          select connStub)
                         .Distinct()
                         .ToList();

            result.ForEach(s => NotifyError(s.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_NotAllowedOnRedundantProjects, deviceName));

            // True means the project is redundant even when nothing was reported, so callers skip
            // their remaining protocol rules for any redundant project.
            return true;
        }

        /// <summary>
        /// Verify if the devices connected to an ethernet share the device.
        /// </summary>
        /// <param name="cpuStub">
        /// The meta object stub of the CPU device.
        /// </param>
        private static void VerifyEtherNetIPConfigurationRules(IMetaObjectStub cpuStub)
        {
            if (RefuseDevicesInRedundancy(cpuStub, EthernetIPHelper.IsEthernetIP, "Ethernet/IP"))
                return;

            foreach (var ethCon in EthernetHelper.GetEthernetConnectors(cpuStub))
            {
                // Connectors rejected for DHCP get no further per-net checks, so only one error is
                // shown for them.
                if (!VerifyProtocolAndObtainIpAutomatically(ethCon, "Ethernet/IP", 110, 100))
                    continue;

                // Each of these device types (100, 120, 43510) is limited to one per Ethernet
                // connector.
                int maxProcessGateway = 1;
                CheckMaxNumberNetChildren(ethCon, maxProcessGateway, 100);

                int maxControlCenter = 1;
                CheckMaxNumberNetChildren(ethCon, maxControlCenter, 120);

                int maxOpcUa = 1;
                CheckMaxNumberNetChildren(ethCon, maxOpcUa, 43510);
            }
        }

        /// <summary>
        /// Generic method to verify named network (eth) with <paramref name="maxDevices"/> of device of type <paramref name="deviceType"/>.
        /// </summary>
        /// <param name="netConnStub"></param>
        /// <param name="maxDevices"></param>
        /// <param name="deviceType"></param>
        private static void CheckMaxNumberNetChildren(IMetaObjectStub netConnStub, int maxDevices, int deviceType)
        {
            // The count includes only devices of the given type under this connector; exactly
            // maxDevices is still allowed.
            var deviceCount = netConnStub.CountDeviceInParent(deviceType);

            if (deviceCount > maxDevices)
                NotifyErrorMaxPerNet(netConnStub, deviceType, maxDevices, deviceCount);
        }

        /// <summary>
        /// Gets first device name from MetaStub hierarchy.
        /// </summary>
        /// <param name="parentStub">Parent stub.</param>
        /// <param name="types">Device types to check with search hierarchy range [0,1).</param>
        /// <returns>First device name from MetaStub hierarchy.</returns>
        private static string GetDeviceNameByParent(IMetaObjectStub parentStub, params int[] types)
        {
            // Only the first match is named in the message, even when several devices of the
            // listed types exist; null when there is none.
            var deviceMetaStub = parentStub.GetDescendants(ParentOptions.All).Where(s => CodeObject.Devicer.IsDevice(s, types)).FirstOrDefault(); // stub is in range [0, 1)
            if (deviceMetaStub == null)
                return null;

            // Assumes the matched stub converts to a device object; a failed conversion would
            // throw on the next line.
            var device = deviceMetaStub.To<IDeviceObject>();
            return device.DeviceInfo.Name;
        }

        /// <summary>
        /// Notifies error about max per net error.
        /// </summary>
        /// <param name="netConnStub">Net connector</param>
        /// <param name="deviceType">Device type.</param>
        /// <param name="maxPerNet">Max allowed number of devices of type <paramref name="deviceType"/>.</param>
        /// <param name="deviceCount">Number of devices of type <paramref name="deviceType"/>.</param>
        private static void NotifyErrorMaxPerNet(IMetaObjectStub netConnStub, int deviceType, int maxPerNet, int deviceCount)
        {
            var deviceName = GetDeviceNameByParent(netConnStub, deviceType);
            NotifyError(netConnStub.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxPerNet, netConnStub.Name, maxPerNet, deviceName, deviceCount);
        }

        /// <summary>
        /// Verify if conflicting devices are not used at the same time on the same ethernet net.
        /// </summary>
        /// <param name="referenceStub">
        /// The meta object stub of any object in current project.
        /// </param>
        private static void VerifySimultaneousDevicesUnderSameNetFrom(IMetaObjectStub referenceStub)
        {
            foreach (var netConnStub in referenceStub.GetEthConnectorsFrom())
            {
                // Devices of types 43610, 110 and 43510 must not appear together under one
                // Ethernet connector; several devices of a single type do not conflict.
                VerifySimultaneousDevicesNotAllowedUnderSameParentDevice(
                    netConnStub,
                    43610,
                    110,
                    43510
                );
            }
        }

        /// <summary>
        /// Verify if 2 or more conflicting types of devices occurs in a single parent device.
        /// </summary>
        /// <param name="parentStub">
        /// The meta object stub of any object in current project
        /// to use its parent project handle.
        /// </param>
        private static void VerifySimultaneousDevicesNotAllowedUnderSameParentDevice(IMetaObjectStub parentStub, params int[] types)
        {
            // Only direct children are examined, and devices are compared by name, so two devices
            // of different types that share a name count as one.
            var conflicting = parentStub
                .GetChildren()
                .Where(stub => CodeObject.Devicer.IsDevice(stub, types))
                .Select(ToDevice)
                .Select(GetDeviceName)
                .Distinct()
                .ToList();

            IDeviceObject ToDevice(IMetaObjectStub stub) => stub.To<IDeviceObject>();
            string GetDeviceName(IDeviceObject deviceObject) => deviceObject.DeviceInfo.Name;

            // Sorting keeps the message order stable, e.g. ["A","C","B"] becomes "A, B" and "C".
            conflicting.Sort();
            // There are conflicting devices.
            if (conflicting.Count > 1)
            {
                // conflicting devices: ..., device a, device b (so the string can be written leaving the "and" in middle of last 2).
                var conflictingConcat = string.Join(", ", conflicting.Take(conflicting.Count - 1));
                var lastConflicting = conflicting.Last();
                NotifyError(parentStub.ObjectGuid, StringsLocal.ProjectConstraintsVerifier_CannotHaveSimultaneousDevicesUnderSameNet, conflictingConcat, lastConflicting);
            }
        }

        private static void VerifyProfinetHeadsMixedModules(int projectHandle)
        {
            foreach (var device in ProfinetHelper.GetNextoHeads(projectHandle))
            {
                if (ProfinetHelper.HasMixedModules(device))
                    NotifyError(device.MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_CannotMixModuleFamilyProfinetHead, device.DeviceInfo.Name);
            }
        }

        /// <summary>
        /// Verify if the Profinet device is valid.
        /// </summary>
        /// <param name="cpuStub">
        /// The meta object stub of the CPU device.
        /// </param>
        /// <remarks>
        /// The following errors will be notified if the below rules are not met:
        /// <para>
        /// It's not allowed to use Profinet devices in a redundant project.
        /// </para>
        /// </remarks>
        private static void VerifyProfinetConfigurationRules(IMetaObjectStub cpuStub)
        {
            if (RefuseDevicesInRedundancy(cpuStub, ProfinetHelper.IsProfinet, "Profinet"))
                return;

            foreach (var ethCon in EthernetHelper.GetEthernetConnectors(cpuStub))
            {
                // Connectors with DHCP enabled and a type-80 device are rejected before the
                // per-net limits run.
                if (!VerifyProtocolAndObtainIpAutomatically(ethCon, "Profinet", 80))
                    continue;

                // At most one type-80 and one type-43610 device are allowed per Ethernet
                // connector.
                int maxPnOController = 1;
                CheckMaxNumberNetChildren(ethCon, maxPnOController, 80);

                int maxDeviceTools = 1;
                CheckMaxNumberNetChildren(ethCon, maxDeviceTools, 43610);

                VerifyProfinetDualPortController(ethCon);
            }
            // Head and slot checks use the primary project, not the handle of the CPU stub passed
            // in.
            var projectHandle = AP.PrimaryProject.Handle;
            VerifyProfinetHeadsMixedModules(projectHandle);
            ProfinetSlots.ProfinetSlotsVerifier.VerifyAllProfinetSlots(projectHandle, CompilationMessages);
        }

        private static void VerifyProfinetDualPortController(IMetaObjectStub ethConnectorStub)
        {
            var binding = Components.Ethernet.Bindings.EthConnectorHelper.LoadBinding(ethConnectorStub);
            // Without a binding, or with a switch in the binding, dual-port controllers are
            // permitted.
            if (binding is null)
                return;

            if (binding.HasSwitch)
                return;

            // Every dual-port controller anywhere in the flattened connector subtree is reported
            // separately.
            foreach (var pnoDeviceStub in ethConnectorStub.GetEthernetFlattenChildren().Where(IsProfinetDualPortController))
            {
                NotifyError(pnoDeviceStub.ObjectGuid, StringsLocal.ProjectConstraintsVerifier_NetDoesnotSupportProfinetDualPortController, ethConnectorStub.Name, pnoDeviceStub.Name);
            }

            bool IsProfinetDualPortController(IMetaObjectStub stub) => CodeBus.Profinet.PNControllerDualPort.DeviceLook.IsDevice(stub);
        }

        /// <summary>
        /// Returns false only when DHCP is enabled and the connector holds one of the invalid
        /// types; callers then skip their other checks for that connector.
        /// </summary>
        private static bool VerifyProtocolAndObtainIpAutomatically(IMetaObjectStub ethCon, string protocolName, params int[] invalidTypes)
        {
            const int eth_DHCPSupport = 20;
            IExplicitConnector connector = ethCon.To<IExplicitConnector>();

            IParameter8 dhcpParameter = ParameterHelper.GetConnectorParameter(eth_DHCPSupport, connector);// Enable Get IP Automatically

            // When connector doesnot have associated device, it has no parameter.
            if (dhcpParameter == null || !CodeObject.Devicer.HasDevice(ethCon, invalidTypes))
            {
                return true;
            }

            // bool.Parse throws when the parameter text is not "True" or "False"
            // (case-insensitive).
            var isObtainingIPAutomatically = bool.Parse(dhcpParameter.Value);

            if (isObtainingIPAutomatically)
            {
                NotifyError(ethCon.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_NotAllowedWithObtainIpAutomatically, protocolName, connector.VisibleInterfaceName);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Runs dependencies verification code for all devices.
        /// </summary>
        /// <param name="projectHandle">Project handle whose dependencies are checked.</param>
        private static void VerifyDependencies(int projectHandle)
        {
            // Throws when the project has no CPU device; only direct children of the CPU are
            // checked.
            var devices = CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject.SubObjectGuids;
            foreach (var device in devices)
            {
                var deviceObj = CoDeSysDeviceHelper.GetDevice(projectHandle, device);
                if (deviceObj == null) continue;

                foreach (IConnector connector in deviceObj.Connectors)
                {
                    foreach (IParameter hostParameter in connector.HostParameterSet)//Gets all host parameters
                    {
                        if (hostParameter != null)
                        {
                            foreach (ICustomItem customitem in hostParameter.CustomItems)//Gets all the custom items inside the parameter
                            {
                                if (CustomTagUtil.IsDependencyTag(customitem)) //Verify if the custom item is a dependency tag
                                {
                                    // Dependency tags that are neither relative nor constant
                                    // comparisons are ignored.
                                    if (CustomTagUtil.IsRelativeComparison(customitem))
                                        CompareRelativeValues(deviceObj, hostParameter, customitem);
                                    else if (CustomTagUtil.IsConstantComparison(customitem))
                                        CompareConstantValues(deviceObj, hostParameter, customitem);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifies if a relation between the parameter value and the dependency parameter value is being respected.
        /// Note, when <paramref name="cmd"/> is invalid, the result will be <code>false</code>.
        /// </summary>
        /// <param name="cmd">Parameter Command.</param>
        /// <param name="parameterValue">Parameter Value.</param>
        /// <param name="dependencyValue">Parameter Dependency Value.</param>
        /// <param name="relation">"Readable" Relation.</param>
        /// <returns><code>true</code> if relation not respected. If not, <code>false</code>. On failure, relation will be respected.</returns>
        private static bool VerifyRelations(string cmd, int parameterValue, int dependencyValue, out string relation)
        {
            // Returns true when the relation is violated; for example "LT" with values 5 and 5
            // returns true because 5 is not lower than 5.
            switch (cmd)
            {
                case "EQUAL":
                    relation = Evsatro.Resources.Strings.EqualThan;
                    return parameterValue != dependencyValue;
                case "NE":
                    relation = Evsatro.Resources.Strings.NotEqualThan;
                    return parameterValue == dependencyValue;
                case "LT":
                    relation = Evsatro.Resources.Strings.LowerThan;
                    return parameterValue >= dependencyValue;
                case "LE":
                    relation = Evsatro.Resources.Strings.LowerOrEqualThan;
                    return parameterValue > dependencyValue;
                case "GT":
                    relation = Evsatro.Resources.Strings.GreaterThan;
                    return parameterValue <= dependencyValue;
                case "GE":
                    relation = Evsatro.Resources.Strings.GreaterOrEqualThan;
                    return parameterValue < dependencyValue;
                // An unknown command is never reported as a violation and leaves the relation text
                // empty.
                default:
                    relation = string.Empty;
                    return false;
            }
        }
        #endregion Static Methods
    }
}
