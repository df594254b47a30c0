/*
 * Reads and writes redundancy settings that live as connector parameters on the project's devices.
 * SetPrimaryCpu stores a CPU's GUID in parameter 2231369740 of the cluster device as a quoted,
 * upper-case string, and GetPrimaryCpu strips the quotes and resolves it back to a stub, which
 * IsPrimaryCpu compares against. Power-supply primacy comes from rack layout instead:
 * IsPowerSupplyRedundancyEnable counts power supplies in a rack, GetMainBusExpansion picks one bus
 * expansion by slot, and IsPrimaryPsu compares against it. IsRedundant and GetRedundancyInfo
 * combine the cluster flag (2231369733 on the CPU master tool connector) with the per-CPU flag
 * (2231369739).
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.Configurations.Helpers
{
    public static class RedundancyHelper
    {
        private static string _redundancyConfigurationObjectName = "Redundancy Configuration";

        public static string RedundancyConfigurationObjectName
        {
            get { return _redundancyConfigurationObjectName; }
        }

        /// <summary>
        /// Only the presence of parameter 2231369739 on any connector matters here, not its value;
        /// IsCpuRedundancyEnable reads the same ID for its value. A null meta object gives false.
        /// </summary>
        public static bool HasCpuRedundancyParameter(IMetaObject metaObject)
        {
            if (metaObject != null)
            {
                foreach (IConnector connector in (metaObject.Object as IDeviceObject).Connectors)
                {
                    if (connector.HostParameterSet.Contains(2231369739L))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static void SetPrimaryCpu(int projectHandle, Guid obj)
        {
            var cluster = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);

            if (cluster != null)
            {
                foreach (IConnector connector in cluster.Connectors)
                {
                    // Only the first connector that carries 2231369740 is written; the method
                    // returns right after saving, so later connectors are never looked at.
                    var parameter = ParameterHelper.GetConnectorParameter(2231369740L, connector);

                    if (parameter != null)
                    {
                        var editor = new Editor(cluster.MetaObject);
                        // A GUID is formatted with hyphens inside single quotes and upper-cased,
                        // e.g. '0F8FAD5B-D9CB-469F-A165-70867728950E'; GetPrimaryCpu removes the
                        // quotes before parsing.
                        var value = string.Format(CultureInfo.InvariantCulture, "'{0}'", obj).ToUpperInvariant();

                        ParameterHelper.SetParameter(value, editor, parameter);
                        editor.Save(true);

                        return;
                    }
                }
            }
        }

        public static IMetaObjectStub GetPrimaryCpu(int projectHandle)
        {
            var cluster = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);

            if (cluster != null)
            {
                IParameter8 parameter = null;

                foreach (IConnector connector in cluster.Connectors)
                {
                    // The variable is overwritten on each pass, so after the loop it holds the
                    // first connector's parameter found, or null if no connector has one.
                    parameter = ParameterHelper.GetConnectorParameter(2231369740L, connector);

                    if (parameter != null)
                    {
                        break;
                    }
                }

                if (parameter != null)
                {
                    // An empty stored value means no primary is set and gives null; a non-GUID
                    // value makes the Guid constructor throw FormatException.
                    var primaryCpuId = parameter.Value.Replace("'", string.Empty);

                    if (!string.IsNullOrEmpty(primaryCpuId))
                    {
                        var primaryCpu = new Guid(primaryCpuId);
                        return _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, primaryCpu);
                    }
                }
            }

            return null;
        }

        public static IMetaObjectStub GetMainBusExpansion(int projectHandle, Guid obj, Configuration configuration)
        {
            // Finds the bus expansion whose project handle and GUID match; a match that is not a
            // ModuleDataBase becomes null through the cast.
            var busExpansion = configuration.ActiveDevices.FirstOrDefault(
                device => device is IBusExpansion && device.MetaObject.ProjectHandle == projectHandle && device.MetaObject.ObjectGuid == obj) as ModuleDataBase;

            if (busExpansion != null)
            {
                var currentRack = busExpansion.Rack;
                // The query is lazy and runs again for FirstOrDefault and LastOrDefault. Example:
                // bus expansions in slots 2 and 5 of the same rack give slot 2, or slot 5 when the
                // given device is NX4000Data.
                var ordered = configuration.ActiveDevices.Where(device => device is IBusExpansion && (device as ModuleDataBase).Rack == currentRack).
                    OrderBy(device => (device as ModuleDataBase).RackSlot);

                // Default behavior, the main bus is in first position
                var mainBusExpansion = ordered.FirstOrDefault() as ModuleDataBase;

                // NX4000, the main bus is in the last position
                if (busExpansion is DeviceData.Modules.NX4000Data)
                {
                    mainBusExpansion = ordered.LastOrDefault() as ModuleDataBase;
                }

                if (mainBusExpansion != null)
                {
                    return mainBusExpansion.MetaObject as IMetaObjectStub;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true by default: when the object is missing, has no redundancy parameter, or no
        /// primary is stored; false only when a different CPU is stored as primary.
        /// </summary>
        public static bool IsPrimaryCpu(int projectHandle, Guid obj)
        {
            var cpu = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, obj);

            if (cpu != null && HasCpuRedundancyParameter(cpu))
            {
                var primaryCpu = GetPrimaryCpu(cpu.ProjectHandle);

                if (primaryCpu != null)
                {
                    return primaryCpu.ObjectGuid == cpu.ObjectGuid;
                }
            }

            return true;
        }

        public static bool IsPrimaryPsu(int projectHandle, Guid obj)
        {
            var psu = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, obj);

            if (psu != null)
            {
                var psuDevice = Configuration.FindDevice(psu);

                if (psuDevice is IPowerSupply)
                {
                    var powerSupplyDevice = psuDevice as DeviceDataBase;

                    // Primacy is only decided when more than one power supply shares the rack;
                    // otherwise the method falls through to true.
                    if (IsPowerSupplyRedundancyEnable(projectHandle, obj, powerSupplyDevice.Configuration))
                    {
                        var busExpansion = GetMainBusExpansion(projectHandle, obj, powerSupplyDevice.Configuration);

                        if (busExpansion != null)
                        {
                            // True only when the bus expansion chosen as main is this same device.
                            return busExpansion.ObjectGuid == psu.ObjectGuid;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A missing master tool connector or missing parameter reads as not enabled.
        /// </summary>
        public static bool IsClusterRedundantEnabled(int projectHandle)
        {
            var cpuMasterTool = ParameterHelper.GetCpuMasterToolConnector(projectHandle);

            if (cpuMasterTool == null)
            {
                return false;
            }

            var queryUseCluster = cpuMasterTool.HostParameterSet.GetParameter(2231369733L);

            if (queryUseCluster == null)
            {
                return false;
            }

            // bool.Parse accepts only "True" or "False" (any case, with surrounding whitespace)
            // and throws FormatException otherwise.
            return bool.Parse(queryUseCluster.Value);
        }

        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1000:KeywordsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public static bool IsCpuRedundancyEnable(IMetaObject metaObject)
        {
            if (metaObject != null)
            {
                foreach (IConnector connector in (metaObject.Object as IDeviceObject).Connectors)
                {
                    var query = ParameterHelper.GetConnectorParameter(2231369739L, connector);

                    if (query != null)
                    {
                        // The first connector that has the parameter decides the result; later
                        // connectors are ignored.
                        return bool.Parse(query.Value);
                    }
                }
            }

            return false;
        }

        public static bool IsPowerSupplyRedundancyEnable(int projectHandle, Guid obj, Configuration configuration)
        {
            var powerSupplyDevice = configuration.ActiveDevices.FirstOrDefault(
                device => device is IPowerSupply && device.MetaObject.ProjectHandle == projectHandle && device.MetaObject.ObjectGuid == obj) as ModuleDataBase;

            if (powerSupplyDevice != null)
            {
                // If the power supplier device can be found, the two power supplier exists in the same bus expansion.
                var currentRackNumber = powerSupplyDevice.RackNum;

                // Example: two power supplies with RackNum 3 give a count of 2 and true; a lone
                // supply gives false.
                return configuration.ActiveDevices.Count(device => device is IPowerSupply && (device as ModuleDataBase).RackNum == currentRackNumber) > 1;
            }

            return false;
        }

        public static bool IsRedundant(int projectHandle)
        {
            if (!IsClusterRedundantEnabled(projectHandle))
            {
                // The null-conditional passes a null meta object when no CPU device is found,
                // which IsCpuRedundancyEnable turns into false.
                return IsCpuRedundancyEnable(CoDeSysDeviceHelper.GetCpuDevice(projectHandle)?.MetaObject);
            }
            else
            {
                return true;
            }
        }

        public static CodeBase.Enuns.RedundancyInfoEnum GetRedundancyInfo(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            bool HotStandbyConfiguration = false;
            bool RedundantCPU = false;
            // With no CPU device neither flag is read, so the result is Off even if the cluster
            // flag is set.
            if (cpuDevice != null)
            {
                HotStandbyConfiguration = IsClusterRedundantEnabled(projectHandle);
                RedundantCPU = IsCpuRedundancyEnable(cpuDevice.MetaObject);
            }

            if (HotStandbyConfiguration == false && RedundantCPU == false)
            {
                return CodeBase.Enuns.RedundancyInfoEnum.Off;
            }
            else if (HotStandbyConfiguration)
            {
                return CodeBase.Enuns.RedundancyInfoEnum.HotStandbyConfiguration;
            }
            else if (RedundantCPU)
            {
                return CodeBase.Enuns.RedundancyInfoEnum.RedundantCPU;
            }
            else
            {
                return CodeBase.Enuns.RedundancyInfoEnum.InvalidConfiguration;
            }
        }
    }
}
