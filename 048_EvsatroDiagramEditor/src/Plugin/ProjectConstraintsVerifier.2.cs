/*
 * Runs project checks that read device trees, connector parameters and CPU target settings, count
 * matching objects, and report exceeded limits through NotifyError or NotifyWarning. Each check
 * works only from the project handle and its own local counters. Limits parsed from target
 * settings are switched off by a negative value, and a setting that is read but absent or not an
 * integer skips its check. VerifyIec104Server hands its server list to
 * VerifySupportedParentDevices. VerifyEtherNetIPProtocol runs VerifyEtherNetIPConfigurationRules,
 * which gates its per-connector counts on the obtain-IP-automatically and NIC teaming checks. The
 * Profibus rack check is the most involved, keeping several counters while walking the modules in
 * rack order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evsatro.Utilities.Verification;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using System.Security.Policy;
using System.Reflection;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Device;
using System.Globalization;
using Evsatro.Devices.Products;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices;
using Evsatro.Core;
using Evsatro.MessagingFramework.Messaging;
using CodeBase.Extensions;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.Core.Commands;
using Evsatro.Resources;
using _3S.ElreVia.DeviceObject.Implementations;
using Evsatro.Devices.DeviceData.Modules;
using CodeBase.Customization.Oem;
using _3S.ElreVia.RecipeManObject;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Check if project doesn't violate with some constraints. Generally this verifier is invoked after logic verification is done.
    /// </summary>
    public partial class ProjectConstraintsVerifier : IVerifier
    {
        /// <summary>
        /// Verify ponto contraints violations.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyPontoRules(int projectHandle)
        {
            // Each Profibus device is checked on its own. Its limits and allow flags are reset per
            // device, and the rack counters below are reset per slave, so no count carries over
            // between devices.
            foreach (IDeviceObject dev in CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, DevicesCategory.Profibus))
            {
                // Module names, cut at the first underscore, that appear here are kept out of all
                // module counters. They fall into the reset branch below, together with modules
                // whose slot text is not an integer.
                string[] supplyDevices = new string[] { "PO9097", "PO9098", "PO9999" };

                // Each allow flag stays true while its limit comes from the built-in default,
                // which makes an overrun a warning. Once the matching connector parameter is
                // found, the flag turns false and the same overrun becomes an error.
                bool allow5Segments = true;
                bool allow21Modules = true;
                bool allow14ModulesWithoutPowerSupplyAfterSecondModule = true;
                bool allow11ModulesPerSegment = true;
                bool allow3SegmentsWithoutPowerSupply = true;

                // Built-in limits used when a parameter is absent. Each also serves as the
                // fallback inside the TryParse ternaries below.
                int defaultModPowerSup = 4;
                int defaultMods = 20;
                int defaultModWithoutPowerSup = 12;
                int defaultModulesPerSegment = 10;
                int defaultSegmentWithoutPowerSupply = 2;

                IParameter powerModSlots = null;
                IParameter modSlots = null;
                IParameter powerModWithoutPowerPodSlots = null;
                IParameter modWithoutPowerPodSlots = null;
                IParameter maxSegmentWithoutPowerPod = null;

                // Each parameter is taken from the first connector that carries it. A later
                // connector cannot overwrite it because every lookup is guarded by a null check.
                foreach (IConnector connector in dev.Connectors)
                {
                    if (powerModSlots == null)
                    {
                        powerModSlots = ParameterHelper.GetConnectorParameter(2231369800L, connector);
                        if (powerModSlots != null)
                        {
                            allow5Segments = false;
                            // On failure TryParse writes 0 into the out variable, so the ternary
                            // restores the default. For example, a value of "abc" leaves 4, while
                            // "6" gives 6.
                            defaultModPowerSup = Int32.TryParse(powerModSlots.Value, out defaultModPowerSup) ? defaultModPowerSup : 4;
                        }
                    }

                    if (modSlots == null)
                    {
                        modSlots = ParameterHelper.GetConnectorParameter(2231369801L, connector);
                        if (modSlots != null)
                        {
                            allow21Modules = false;
                            defaultMods = Int32.TryParse(modSlots.Value, out defaultMods) ? defaultMods : 20;
                        }
                    }

                    if (powerModWithoutPowerPodSlots == null)
                    {
                        powerModWithoutPowerPodSlots = ParameterHelper.GetConnectorParameter(
                           2231369802L,
                           connector);

                        if (powerModWithoutPowerPodSlots != null)
                        {
                            allow14ModulesWithoutPowerSupplyAfterSecondModule = false;
                            defaultModWithoutPowerSup = Int32.TryParse(powerModWithoutPowerPodSlots.Value, out defaultModWithoutPowerSup) ? defaultModWithoutPowerSup : 12;
                        }
                    }

                    if (modWithoutPowerPodSlots == null)
                    {
                        modWithoutPowerPodSlots =
                           ParameterHelper.GetConnectorParameter(2231369804L, connector);

                        if (modWithoutPowerPodSlots != null)
                        {
                            allow11ModulesPerSegment = false;
                            defaultModulesPerSegment = Int32.TryParse(modWithoutPowerPodSlots.Value, out defaultModulesPerSegment) ? defaultModulesPerSegment : 10;
                        }
                    }

                    if (maxSegmentWithoutPowerPod == null)
                    {
                        maxSegmentWithoutPowerPod =
                           ParameterHelper.GetConnectorParameter(2231369803L, connector);

                        if (maxSegmentWithoutPowerPod != null)
                        {
                            allow3SegmentsWithoutPowerSupply = false;
                            defaultSegmentWithoutPowerSupply = Int32.TryParse(maxSegmentWithoutPowerPod.Value, out defaultSegmentWithoutPowerSupply) ? defaultSegmentWithoutPowerSupply : 2;

                        }
                    }

                    // Stops scanning connectors once all five parameters have been found;
                    // otherwise every connector is visited.
                    if (!allow5Segments && !allow21Modules && !allow14ModulesWithoutPowerSupplyAfterSecondModule && !allow11ModulesPerSegment && !allow3SegmentsWithoutPowerSupply)
                    {
                        break;
                    }
                }

                // Sub-objects that are not devices, devices for which IsProfibusPonto is false,
                // and slaves without a rack configuration are all skipped without a message.
                foreach (var subObject in dev.MetaObject.SubObjectGuids)
                {
                    var device = CoDeSysDeviceHelper.GetDevice(projectHandle, subObject);
                    if (device != null)
                    {

                        if (ProfibusHelper.IsProfibusPonto(device.DeviceIdentification.Id))
                        {
                            Rack rack = ProfibusHelper.ProfibusSlaveRackConfiguration(device);
                            if (rack != null)
                            {
                                // The two segment counters start at 1, so with a limit of 4 the
                                // fourth PO8500/PO8501 pushes the count to 5 and raises the
                                // message. The module counters start at 0, so with the default of
                                // 20 the 21st counted module is the first over the limit.
                                int segmentCount = 1;
                                int modulesWithoutPowerCount = 1;
                                int moduleCounter = 0;
                                int moduleCounterEachSegment = 0;
                                int modulesWithoutPowerEachSegment = 0;

                                foreach (Product product in rack.Modules)
                                {

                                    // Only PO8500 and PO8501 advance the two segment counters.
                                    // They may also be counted below as modules when their slot
                                    // parses.
                                    if (product.Name == "PO8500" || product.Name == "PO8501")
                                    {
                                        // Each counter is incremented only while it is at or below
                                        // its limit. It therefore stops at limit + 1, and its
                                        // message fires once per rack rather than for every
                                        // further module.
                                        if (segmentCount <= defaultModPowerSup)
                                        {
                                            segmentCount++;
                                            if (segmentCount > defaultModPowerSup)
                                            {
                                                if (allow5Segments)
                                                {
                                                    NotifyWarning(subObject, Strings.PontoProfibus_MaxNumberOfSegments, defaultModPowerSup);
                                                }
                                                else
                                                {
                                                    NotifyError(subObject, Strings.PontoProfibus_MaxNumberOfSegments, defaultModPowerSup);
                                                }
                                            }
                                        }

                                        // PO8085 resets this counter only while it has not yet
                                        // passed its limit. Once reported, it stays above the
                                        // limit for the rest of the rack.
                                        if (modulesWithoutPowerCount <= defaultSegmentWithoutPowerSupply)
                                        {
                                            modulesWithoutPowerCount++;
                                            if (modulesWithoutPowerCount > defaultSegmentWithoutPowerSupply)
                                            {
                                                if (allow3SegmentsWithoutPowerSupply)
                                                {
                                                    NotifyWarning(subObject, Strings.PontoProfibus_MaxNumberOfSegmentsWithoutPS, defaultSegmentWithoutPowerSupply);
                                                }
                                                else
                                                {
                                                    NotifyError(subObject, Strings.PontoProfibus_MaxNumberOfSegmentsWithoutPS, defaultSegmentWithoutPowerSupply);
                                                }
                                            }
                                        }
                                    }

                                    var module = product as Evsatro.Devices.Products.Module;
                                    int slot;
                                    // The name is cut at the first underscore before the
                                    // supplyDevices lookup, so a name such as X_1 is matched as X.
                                    // The PO7078 and PO8085 checks below compare the full name
                                    // instead.
                                    var productName = module.Name.Split('_')[0];
                                    // A module counts only when its slot text parses as an
                                    // invariant-culture integer and its base name is not in
                                    // supplyDevices.
                                    if (Int32.TryParse(module.SlotText, NumberStyles.Integer, CultureInfo.InvariantCulture, out slot)
                                        && !supplyDevices.Contains(productName))
                                    {
                                        // Total module count for the whole rack, which is never
                                        // reset. With the default of 20, the 21st counted module
                                        // is reported.
                                        if (moduleCounter <= defaultMods)
                                        {
                                            moduleCounter++;
                                            if (moduleCounter > defaultMods)
                                            {
                                                if (allow21Modules)
                                                {
                                                    NotifyWarning(subObject, Strings.PontoProfibus_MaxNumberOfModules, defaultMods);
                                                }
                                                else
                                                {
                                                    NotifyError(subObject, Strings.PontoProfibus_MaxNumberOfModules, defaultMods);
                                                }
                                            }
                                        }


                                        // Per-segment count that PO7078 resets. With the default
                                        // of 10, the 11th counted module after the last reset is
                                        // reported.
                                        if (moduleCounterEachSegment <= defaultModulesPerSegment)
                                        {
                                            moduleCounterEachSegment++;
                                            if (moduleCounterEachSegment > defaultModulesPerSegment)
                                            {
                                                if (allow11ModulesPerSegment)
                                                {
                                                    NotifyWarning(subObject, Strings.PontoProfibus_MaxNumberOfModulesPerSegment, defaultModulesPerSegment);
                                                }
                                                else
                                                {
                                                    NotifyError(subObject, Strings.PontoProfibus_MaxNumberOfModulesPerSegment, defaultModulesPerSegment);
                                                }
                                            }
                                        }


                                        // Count of modules since the last PO8085, compared with
                                        // the limit for modules without a power supply. With the
                                        // default of 12, the 13th is reported.
                                        if (modulesWithoutPowerEachSegment <= defaultModWithoutPowerSup)
                                        {
                                            modulesWithoutPowerEachSegment++;
                                            if (modulesWithoutPowerEachSegment > defaultModWithoutPowerSup)
                                            {
                                                if (allow14ModulesWithoutPowerSupplyAfterSecondModule)
                                                {
                                                    NotifyWarning(subObject, Strings.PontoProfibus_MaxNumberOfModulesWithoutPS, defaultModWithoutPowerSup);
                                                }
                                                else
                                                {
                                                    NotifyError(subObject, Strings.PontoProfibus_MaxNumberOfModulesWithoutPS, defaultModWithoutPowerSup);
                                                }
                                            }
                                        }


                                    }
                                    else
                                    {
                                        // Resets happen only for modules taking this else branch,
                                        // and only while the counter has not yet passed its limit.
                                        // After an overrun the counter stays above the limit, so
                                        // no second message follows.
                                        if (module.Name == "PO7078"
                                            && moduleCounterEachSegment <= defaultModulesPerSegment)
                                        {
                                            moduleCounterEachSegment = 0;
                                        }

                                        if (module.Name == "PO8085")
                                        {
                                            if (modulesWithoutPowerEachSegment <= defaultModWithoutPowerSup)
                                            {
                                                modulesWithoutPowerEachSegment = 0;
                                            }
                                            // PO8085 resets the segment-without-power count to 0
                                            // rather than 1. With a limit of 2, it therefore takes
                                            // three PO8500/PO8501 modules after a PO8085 to raise
                                            // the message, against two at the start of the rack.
                                            if (modulesWithoutPowerCount <= defaultSegmentWithoutPowerSupply)
                                            {
                                                modulesWithoutPowerCount = 0;
                                            }
                                        }


                                    }
                                }
                                //ultimo modulo nao pode ser repeater

                                var lastSlotProduct = rack.Modules.Cast<Evsatro.Devices.Products.Module>().LastOrDefault();
                                // Only the last entry of rack.Modules is examined. An empty rack
                                // gives null and no message.
                                if (lastSlotProduct != null)
                                {
                                    if (lastSlotProduct.Name == "PO7078")
                                    {
                                        NotifyError(subObject, Strings.PontoProfibus_BusLastModule, lastSlotProduct.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the key is contained in the array.
        /// </summary>
        /// <param name="strArray">array</param>
        /// <param name="key">key</param>
        /// <returns>bool</returns>
        private static bool IsStringInArray(string[] strArray, string key)
        {
            // Walks the array in order and returns at the first match. Null entries are skipped,
            // and the comparison is ordinal and case-sensitive. An empty array returns false, and
            // a null key matches nothing.
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i] != null)
                {
                    if (strArray[i].ToString(CultureInfo.InvariantCulture) == key)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Verify whether redundant CPU is configured as primary.
        /// </summary>
        /// <param name="projectHandle">project handle</param>
        /// <returns>true if error, false otherwise</returns>
        private static bool VerifyPrimaryRedundantCpu(int projectHandle)
        {
            // Only a project marked Primary with no primary CPU found counts as a failure, and
            // true is returned after reporting it. Any other redundancy state returns false
            // without a message.
            if ((RedundancyHelper.GetRedundancyInfo(projectHandle) == CodeBase.Enuns.RedundancyInfoEnum.Primary)
                && (RedundancyHelper.GetPrimaryCpu(projectHandle) == null))
            {
                // Reported with Guid.Empty, so the message is not attached to any one object.
                NotifyError(Guid.Empty, -1, Strings.ProjectConstraintsVerifier_DoUpdateProject);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Verify VisiWinRecipeManager contraints violations.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyRecipeManager(int projectHandle)
        {
            var recipeManager = FindRecipeManager(projectHandle);
            if (recipeManager != null)
            {
                // One limit from the OEM configuration applies to every recipe definition. A
                // definition with exactly that many variables passes; with a limit of 50, a
                // definition holding 51 is reported.
                var parameters = CodeBase.Customization.Oem.Configurations.LimitOfVariablesPerRecipeDefinitionsDefault;

                foreach (var recipeDefGuid in recipeManager.MetaObject.SubObjectGuids)
                {
                    var recipeDefinitionMetaObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, recipeDefGuid);

                    // Sub-objects of the recipe manager that are not IRecipeDefinitionObject are
                    // skipped by the pattern match.
                    if (recipeDefinitionMetaObject.Object is IRecipeDefinitionObject recipeDefObject)
                    {
                        if (recipeDefObject.Variables.Count > parameters)
                        {
                            NotifyError(recipeDefObject.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_MaxVariablesPerRecipeDefValue, parameters);
                        }
                    }
                }
            }
        }//end verify recipeManager
        /// <summary>
        /// Finds the recipe manager object in the project.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static IRecipeManObject3 FindRecipeManager(int projectHandle)
        {
            // The as cast yields null when FindObject returns nothing of type IRecipeManObject3,
            // and VerifyRecipeManager then checks nothing.
            return ObjectMgrHelper.FindObject<IObject>(projectHandle, (recipeManager) => recipeManager is IRecipeManObject3) as IRecipeManObject3;
        }
        /// <summary>
        /// Verify Logic contraints violations.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyNumberOfInstances(int projectHandle)
        {
            // Needs both a CPU device and an IEngine3 engine. Without either, or without device
            // data or a configuration for the CPU, no limit is checked.
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            var engine = SystemInstances.Engine as IEngine3;
            if (cpu != null && engine != null)
            {
                var cpuDevice = DeviceData.Configuration.FindDevice(cpu.MetaObject);
                if (cpuDevice != null)
                {
                    // Only the first configuration found for the CPU supplies the target settings
                    // read below.
                    var config = DeviceData.Configuration.FindConfigurationsForDevice(cpuDevice).FirstOrDefault();
                    if (config != null)
                    {
                        //obter configurações da cpu (EtherNet): numero de instâncias permitidas no EtherNet/IP e numero de instâncias permitidas.
                        var cpuMaxEthernetInstancesObj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_instances_per_ethernet");
                        var cpuMaxSerialInstancesObj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_instances_per_serial");
                        var cpuMaxInstancesObj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_instances_cpu");
                        // cpuMaxEthernetInstancesObj (key max_instances_per_ethernet) and
                        // cpuMaxEtherNetInstancesObj (key max_instances_ethernet) differ only in
                        // letter case. Mixing them up swaps the per-interface and CPU-wide
                        // Ethernet limits.
                        var cpuMaxEtherNetInstancesObj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_instances_ethernet");
                        var cpuMaxSerialInstancesFromCpuObj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_instances_serial");

                        // Connectors are sorted into Ethernet or serial by comparing their
                        // Interface with these OEM names. When a name is not configured, the
                        // variable is null and no connector is counted for that kind.
                        var ethInterface = engine.OEMCustomization.HasValue("Connectors", "EthernetInterfaceName") ? engine.OEMCustomization.GetValue("Connectors", "EthernetInterfaceName") : null;
                        var serInterface = engine.OEMCustomization.HasValue("Connectors", "SerialInterfaceName") ? engine.OEMCustomization.GetValue("Connectors", "SerialInterfaceName") : null;

                        //Count total of connections per interface for the CPU
                        int connectionCountEthernet = 0;
                        int connectionCountSerial = 0;
                        // Each explicit connector under the CPU contributes its sub-object count.
                        // Connectors whose interface matches neither OEM name are left out of
                        // every total.
                        foreach (var connectorGuid in cpu.MetaObject.SubObjectGuids)
                        {
                            var connector = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, connectorGuid);
                            if (connector != null)
                            {
                                var eCon = connector.Object as IExplicitConnector;
                                if (eCon != null)
                                {
                                    int connections = eCon.MetaObject.SubObjectGuids.Length;
                                    //EtherNet
                                    if (ethInterface != null && ((IConnector)eCon).Interface == ethInterface.ToString())
                                    {
                                        int maxEthernetInstances = 0;
                                        bool hasEthernetMaxInstances = cpuMaxEthernetInstancesObj != null && Int32.TryParse(cpuMaxEthernetInstancesObj.ToString(), out maxEthernetInstances);

                                        // For Ethernet, the count is replaced by the value
                                        // EthernetIPHelper returns, and that value feeds both the
                                        // per-interface check and the CPU totals. Serial
                                        // connectors use the raw sub-object count.
                                        connections = EthernetIPHelper.UpdateEthernetInterfaceSubObjectsCount(projectHandle, connections, eCon.MetaObject.SubObjectGuids);

                                        //evaluate restrictions applied to EtherNet adapters in the CPU
                                        if (hasEthernetMaxInstances && maxEthernetInstances > -1 && connections > maxEthernetInstances)
                                        {
                                            NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxDevicesInInterface, ((IConnector)eCon).VisibleInterfaceName, maxEthernetInstances);
                                        }
                                        // The Ethernet total includes every matching connector
                                        // even when that connector exceeded its own limit. One
                                        // overfull interface can therefore also raise the CPU-wide
                                        // messages below.
                                        connectionCountEthernet += connections;
                                    }
                                    //Serial
                                    else if (serInterface != null && ((IConnector)eCon).Interface == serInterface.ToString())
                                    {
                                        int maxSerialInstances = 0;
                                        if (cpuMaxSerialInstancesObj != null && Int32.TryParse(cpuMaxSerialInstancesObj.ToString(), out maxSerialInstances))
                                        {
                                            if (maxSerialInstances > -1 && connections > maxSerialInstances)
                                            {
                                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxDevicesInInterface, ((IConnector)eCon).VisibleInterfaceName, maxSerialInstances);
                                            }
                                        }
                                        connectionCountSerial += connections;
                                    }
                                }
                            }
                        }

                        //evaluate restrictions applied to ethernet adapters in the CPU
                        var maxEthernetInstanCpu = 0;
                        // With max_instances_ethernet of 4 and Ethernet connectors holding 3 and
                        // 2, the total of 5 exceeds 4 and one error is raised.
                        if (cpuMaxEtherNetInstancesObj != null && Int32.TryParse(cpuMaxEtherNetInstancesObj.ToString(), out maxEthernetInstanCpu) && maxEthernetInstanCpu > -1)
                        {
                            if (connectionCountEthernet > maxEthernetInstanCpu)
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxDevicesInEthernet, maxEthernetInstanCpu);
                            }
                        }

                        // evaluate restrictions applied to serial adapters in the CPU
                        var maxSerialInstancesForEthernet = 0;

                        // maxSerialInstancesForEthernet holds the max_instances_serial value and
                        // is compared with the serial total only.
                        if (cpuMaxSerialInstancesFromCpuObj != null && Int32.TryParse(cpuMaxSerialInstancesFromCpuObj.ToString(), out maxSerialInstancesForEthernet) && maxSerialInstancesForEthernet > -1)
                        {
                            if (connectionCountSerial > maxSerialInstancesForEthernet)
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxDevicesInSerial, maxSerialInstancesForEthernet);
                            }
                        }

                        //evaluate restrictions applied to de CPU general adapters
                        var connectionCountNum = connectionCountEthernet + connectionCountSerial;

                        int maxAmountInstancesCpu = 0;
                        // Compares the Ethernet plus serial totals with the overall limit. For
                        // example, 5 Ethernet and 4 serial give 9, which is reported when
                        // max_instances_cpu is 8 even if both per-kind limits pass.
                        if (cpuMaxInstancesObj != null && Int32.TryParse(cpuMaxInstancesObj.ToString(), out maxAmountInstancesCpu) && maxAmountInstancesCpu > -1)
                        {
                            if (connectionCountNum > maxAmountInstancesCpu)
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxDevicesInCpu, maxAmountInstancesCpu);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify Logic contraints violations.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyNumberOfCentralControls(int projectHandle)
        {
            // Nothing is checked when the OEM control-center list is empty.
            var controlCentesCPUList = OEMCustomization.ControlCenter;
            if (controlCentesCPUList.Any())
            {
                int maxControlCenters = 0;
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                var engine = SystemInstances.Engine as IEngine3;
                //obter configurações da cpu: numero de instancias permitidas.
                if (cpu != null && engine != null)
                {
                    var cpuDevice = DeviceData.Configuration.FindDevice(cpu.MetaObject);
                    if (cpuDevice != null)
                    {
                        var config = DeviceData.Configuration.FindConfigurationsForDevice(cpuDevice).FirstOrDefault();
                        if (config != null)
                        {
                            var targetMaxCenterControlsObj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_control_centers");
                            // An absent or non-integer max_control_centers setting ends the check
                            // silently. When no CPU, engine or configuration is found, the setting
                            // is never read and the limit stays 0, so a single matching device is
                            // reported.
                            if (targetMaxCenterControlsObj != null)
                            {
                                if (!Int32.TryParse(targetMaxCenterControlsObj.ToString(), out maxControlCenters))
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }

                // A negative limit switches the count off.
                if (maxControlCenters > -1)
                {
                    //verificar equipamento no projecto actual pertencente à lista OEMCustomization.ControlCenter;
                    int numberInstances = 0;
                    // Every object in the project is read, not only those under the CPU, so
                    // matching devices anywhere count toward the limit.
                    var projectObjects = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);

                    foreach (var guid in projectObjects)
                    {
                        var objToRead = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, guid);
                        if (objToRead != null)
                        {
                            var device = objToRead.Object as IDeviceObject;
                            if (device != null)
                            {
                                var modulId = device.DeviceIdentification as IModuleIdentification;
                                var deviceId = device.DeviceIdentification.Id;
                                // Devices without a module identification use an empty module id.
                                // They match only list entries whose ModuleId is an empty string,
                                // and both Id and ModuleId must be equal.
                                var moduleId = (modulId != null) ? modulId.ModuleId : string.Empty;

                                if (controlCentesCPUList.Exists(cc => cc.DeviceId == deviceId && cc.ModuleId == moduleId))
                                {
                                    numberInstances = numberInstances + 1;
                                }
                            }
                        }
                    }

                    // Exceeding means more than the limit: with a maximum of 2, a third match is
                    // reported. The error is raised once for the whole project.
                    if (numberInstances > maxControlCenters)
                    {
                        NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxControlCentersInCpu, maxControlCenters);
                    }
                }
            }
        }
        /// <summary>
        /// Verify IEC104 server existance with MasterToolIecXe.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyIec104Server(int projectHandle)
        {
            // Runs only when IsMasterToolIecXeOem is true; otherwise no IEC104 server is checked.
            if (MasterToolOEMCustomization.IsMasterToolIecXeOem)
            {
                var iec104ServerDevices = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetAllDevicesAsStub(projectHandle, "160E 1041", null).ToArray();
                // Level 2 makes the ancestor two steps up the project tree from each server the
                // one whose device id must be in ValidCpusForIec104Server.
                VerifySupportedParentDevices(projectHandle, ValidCpusForIec104Server, iec104ServerDevices, 2);
            }
        }

        /// <summary>
        /// Verify the EtherNetIP protocol.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyEtherNetIPProtocol(int projectHandle)
        {
            //verifica EtherNetIP
            if (MasterToolOEMCustomization.IsMasterToolIecXeOem
                && EthernetIPHelper.HasEtherNetIP(projectHandle))
            {
                VerifyEtherNetIPConfigurationRules(projectHandle);
            }
        }

        /// <summary>
        /// Verify if devices of group has all relevant devices supported.
        /// </summary>
        /// <param name="projectHandle">handle for the project.</param>
        /// <param name="parentDevicesIdsSupported">parent devices valid.</param>
        /// <param name="childrenDevices">one or more devices by group controlling.</param>
        /// <param name="level">level controlling(for now 1 till 3)</param>
        private static void VerifySupportedParentDevices(int projectHandle, IList<string> parentDevicesIdsSupported, IEnumerable<IMetaObjectStub> childrenDevices, int level)
        {
            // Uses the project structure tree so the walk can follow ParentNode links upward from
            // each child device.
            var project = CodeBase.Extensions.ObjectManagerExtension.GetProjectStructure(_3S.ElreVia.Core.SystemInstances.ObjectMgr, projectHandle);
            foreach (var iec104Server in childrenDevices)
            {
                var node = project.FindNode(iec104Server.ObjectGuid, true);
                // This empty-bodied loop only moves node up level parents, stopping early if a
                // parent is null. For example, level 2 from a server reaches its grandparent.
                for (int i = 0; i < level && node != null; node = node.ParentNode, i++)
                {
                }

                // A child with fewer than level ancestors ends with a null node and is skipped
                // without a message.
                if (node != null)
                {
                    var metaObject = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, node.ObjectGuid);
                    // Only the first IDeviceProperty of the ancestor is used, and an ancestor
                    // without one is not reported.
                    var deviceProperty = metaObject.Properties.OfType<IDeviceProperty>().FirstOrDefault();
                    if (deviceProperty != null
                        && !parentDevicesIdsSupported.Contains(deviceProperty.DeviceIdentification.Id))
                    {
                        var objReferenced = metaObject.ToObject<IDeviceObject>();
                        var objReference = iec104Server.ToObject<IDeviceObject>();

                        // The error is attached to the child device and names both the ancestor
                        // device and the child.
                        NotifyError(iec104Server.ObjectGuid, Strings.ProjectConstraintsVerifier_DeviceDoesntSupportDevice, objReferenced.DeviceInfo.Name, objReference.DeviceInfo.Name);
                    }
                }
            } //foreach 
        }

        /// <summary>
        /// Verify if cpus are valid for supported devices.
        /// </summary>
        /// <param name="projectHandle">handle for the project.</param>
        /// <param name="cpusIdentificationIds">cpus valid.</param>
        /// <param name="devices">devices controlling for cpu.</param>
        private static void VerifyCpuSupportDevices(int projectHandle, IList<string> cpusIdentificationIds, IEnumerable<IDeviceObject> devices)
        {
            // Without a CPU nothing is checked. Otherwise, when the CPU's identification id is not
            // in the list, each given device gets its own error; an empty device sequence gives
            // none.
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            if (cpu != null && !cpusIdentificationIds.Contains(cpu.DeviceIdentification.Id))
            {
                foreach (var device in devices)
                {
                    NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_CpuDoesntSupportDevice, cpu.DeviceInfo.Name, device.DeviceInfo.Name);
                }
            }
        }

        /// <summary>
        /// Caps the number of devices carrying the OEM IEC 61850 id at the CPU's max_iec_61850
        /// target setting, and nothing runs when that id is null or empty. An absent or non-integer
        /// setting returns silently. A missing CPU, engine or configuration leaves the limit at 0,
        /// so any single such device is reported.
        /// </summary>
        private static void VerifyNumberOfIec61850Servers(int projectHandle)
        {
            var iec61850ServerId = OEMCustomization.Iec61850Id;
            if (!string.IsNullOrEmpty(iec61850ServerId))
            {
                var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                var engine = SystemInstances.Engine as IEngine3;

                //obter o numero máximo de componentes Iec61850 na cpu
                int maxIec61850 = 0;
                if (cpu != null && engine != null)
                {
                    var cpuDevice = DeviceData.Configuration.FindDevice(cpu.MetaObject);
                    if (cpuDevice != null)
                    {
                        var config = DeviceData.Configuration.FindConfigurationsForDevice(cpuDevice).FirstOrDefault();
                        if (config != null)
                        {
                            var targetMaxIec61850Obj = DeviceData.TargetDevice.GetTargetSetting(((DeviceData.DevicesBase.DeviceDataBase)config.Target).DeviceObject.DeviceIdentification, "mastertool_configuration", "max_iec_61850");
                            if (targetMaxIec61850Obj != null)
                            {
                                if (!Int32.TryParse(targetMaxIec61850Obj.ToString(), out maxIec61850))
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }

                // A negative limit switches the count off.
                if (maxIec61850 > -1)
                {
                    //contar o númerocomponentes Iec61850 no projecto
                    var iec61850sServers = SystemInstances.ObjectMgr.GetAllDevices(projectHandle, iec61850ServerId);
                    // Exceeding means more than the limit: with a limit of 1, two servers give one
                    // error for the whole project.
                    if (iec61850sServers.Count() > maxIec61850)
                    {
                        NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_MaxIec61850ServersInCpu, maxIec61850);
                    }
                }
            }
        }

        /// <summary>
        /// Verify EtherNet/IP instance contextual restrictions.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        private static void VerifyEtherNetIPConfigurationRules(int projectHandle)
        {
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            var nx3030cdevice = DeviceData.Configuration.FindDevice(cpu.MetaObject.ObjectGuid, projectHandle) as NX3030Data;
            // The as cast yields null for CPUs that are not NX3030Data, so only a redundant
            // NX3030Data takes this branch; every other CPU follows the normal rules below.
            if (nx3030cdevice != null && nx3030cdevice.IsRedundant)
            {
                // In a redundant project, each Ethernet connector carrying EtherNet/IP is
                // reported. The method then returns before the per-connector counts and the task
                // update run.
                var ethernetConnectors = EthernetHelper.EthernetConnectors(cpu);
                foreach (var connector in ethernetConnectors)
                {
                    if (EthernetIPHelper.ExistEthernetIpInConnector(projectHandle, connector.MetaObject))
                    {
                        NotifyError(connector.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_EtherNetIpNotAllowedOnRedundantProjects);
                    }
                }
                return; 
            }
            


            var ethernetConnectorsDevices = EthernetHelper.EthernetConnectors(cpu);
            foreach (var connector in ethernetConnectorsDevices)
            {
                // Because && short-circuits, the NIC teaming check runs only when the obtain-IP
                // check passed. A connector failing the first check gets no NIC teaming message
                // and no count checks.
                if (VerifyEthernetIpAndObtainIpAutomatically(projectHandle, connector)
                    && VerifyExistsEthenetIpAndNICTeaming(projectHandle, connector))
                {
                    int maxScanners = 1;
                    int maxAdapters = 1;
                    int maxInterfaces = 1;
                    int maxInstances = 1;
                    if ((maxScanners > -1 || maxAdapters > -1))
                    {
                        //conta os slaves e master no atual modelo lógico
                        int counterAdapters = EthernetIPHelper.CountAdaptersInConnector(projectHandle, connector.MetaObject);
                        int counterInterfaces = EthernetIPHelper.CountInterfacesInConnector(projectHandle, connector.MetaObject);
                        int counterScanners = EthernetIPHelper.CountScannersInConnector(projectHandle, connector.MetaObject);
                        EthernetIPHelper.AddapterIsFirstDeviceInInterface(projectHandle, connector.MetaObject);

                        var visibleInterfaceName = ((IConnector)connector).VisibleInterfaceName;
                        // Each limit is one per connector, so two scanners, two adapters or two
                        // interfaces on one connector each give an error carrying the limit and
                        // the actual count.
                        if (counterScanners > maxScanners)
                        {
                            NotifyError(connector.MetaObject.ObjectGuid,
                                Evsatro.Resources.Strings.ProjectConstraintsVerifier_EtherNetIpMaxScannersPerNet,
                                 visibleInterfaceName, maxScanners, counterScanners);
                        }
                        if (counterAdapters > maxAdapters)
                        {
                            NotifyError(connector.MetaObject.ObjectGuid,
                                 Evsatro.Resources.Strings.ProjectConstraintsVerifier_EtherNetIpMaxAdaptersPerNet,
                                 visibleInterfaceName, maxAdapters, counterAdapters);
                        }
                        if (counterInterfaces > maxInterfaces)
                        {
                            NotifyError(connector.MetaObject.ObjectGuid,
                                 Evsatro.Resources.Strings.ProjectConstraintsVerifier_EtherNetIpMaxInterfacesPerNet,
                                 visibleInterfaceName, maxInterfaces, counterInterfaces);
                        }
                        // With maxInstances of 1, this fires when a connector holds at least one
                        // adapter and at least one scanner. A connector may host either role, but
                        // not both.
                        if (counterAdapters >= maxInstances && counterScanners >= maxInstances)
                        {
                            NotifyError(connector.MetaObject.ObjectGuid,
                               Evsatro.Resources.Strings.ProjectConstraintsVerifier_MaxENIPInstancesPerENIPInterface,
                               visibleInterfaceName);
                        }
                    }
                }

                VerifyEthernetIpAndObtainIpAutomatically(projectHandle, connector);
            }

            // Runs after all connector checks. An empty returned message means nothing to report;
            // any other text is raised as a project-level error.
            var msg = EthernetIPHelper.VerifyAndUpdateEtherNetIPTasks(projectHandle);
            if (!string.Empty.Equals(msg))
            {
                NotifyError(Guid.Empty, -1, msg);
            }
        }

        /// <summary>
        /// Returns false after reporting when the connector carries EtherNet/IP and the connector
        /// parameter looked up here, read as IParameter6, is true. A missing parameter, or one of
        /// another type, leaves the connector valid.
        /// </summary>
        private static bool VerifyEthernetIpAndObtainIpAutomatically(int projectHandle, IExplicitConnector ethCon)
        {
            var valid = true;
            var paramProfile = ParameterHelper.GetConnectorParameter(20L, ethCon) as IParameter6;
            if (paramProfile != null)
            {
                // bool.Parse accepts only True or False, in any case and with surrounding white
                // space, and throws FormatException on other text. The parameter value must
                // therefore be one of those.
                var paramEnabled = bool.Parse(paramProfile.Value);
                // The single & evaluates both sides, so ExistEthernetIpInConnector runs even when
                // the parameter is false; the result matches that of &&.
                if (EthernetIPHelper.ExistEthernetIpInConnector(projectHandle, ethCon.MetaObject) & paramEnabled)
                {
                    var visibleInterfaceName = ((IConnector)ethCon).VisibleInterfaceName;
                    NotifyError(ethCon.MetaObject.ObjectGuid,
                        Evsatro.Resources.Strings.ProjectConstraintsVerifier_EtherNetIpNotAllowedWithObtainIpAutomatically,
                        visibleInterfaceName);
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Follows the same steps as the obtain-IP check, but reads a different connector parameter
        /// as IParameter8. It returns false after reporting when EtherNet/IP exists on the
        /// connector and that parameter is true.
        /// </summary>
        private static bool VerifyExistsEthenetIpAndNICTeaming(int projectHandle, IExplicitConnector ethCon)
        {
            var valid = true;
            var paramProfile = ParameterHelper.GetConnectorParameter(6L, ethCon) as IParameter8;
            if (paramProfile != null)
            {
                // The same bool.Parse rule applies: the parameter value must read True or False.
                var paramEnabled = bool.Parse(paramProfile.Value);
                if (EthernetIPHelper.ExistEthernetIpInConnector(projectHandle, ethCon.MetaObject) & paramEnabled)
                {
                    var visibleInterfaceName = ((IConnector)ethCon).VisibleInterfaceName;
                    NotifyError(ethCon.MetaObject.ObjectGuid,
                        Evsatro.Resources.Strings.ProjectConstraintsVerifier_EtherNetIpNotAllowedWithNICTeaming,
                        visibleInterfaceName);
                    valid = false;
                }
            }
            return valid;
        }
    }
}
