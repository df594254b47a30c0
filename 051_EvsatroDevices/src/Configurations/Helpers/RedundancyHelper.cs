/*
 * Answers redundancy questions about a project: whether CPU or cluster redundancy is switched on,
 * which CPU is the primary, and whether a power supply is the main one in its rack. The CPU
 * answers read boolean or GUID parameters from connectors of the CPU device. The power-supply
 * answers scan the active devices of a Configuration and compare rack numbers and slots.
 * SetPrimaryCpu and GetPrimaryCpu share one connector parameter that holds the primary CPU's
 * object GUID as quoted upper-case text, and IsPrimaryCpu builds on that pair. When a device or
 * parameter is missing, most enabled checks fall back to false and the IsPrimary checks fall back
 * to true.
 */
using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Enuns;
using CodeObject;
using static Evsatro.Devices.AP;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Utilities;

namespace Evsatro.Devices.Configurations.Helpers
{
    public static class RedundancyHelper
    {
        /// <summary>
        /// Returns the static field declared at the end of the class, which is initialised to the
        /// text Redundancy Configuration.
        /// </summary>
        public static string RedundancyConfigurationObjectName
        {
            get { return _redundancyConfigurationObjectName; }
        }

        /// <summary>
        /// True when any connector of the object's device carries the same parameter id that
        /// IsCpuRedundancyEnabled reads as the CPU redundancy flag; only its presence is tested,
        /// not its value. A null meta object gives false.
        /// </summary>
        public static bool HasCpuRedundancyParameter(IMetaObject metaObject)
        {
            if (metaObject != null)
            {
                var parent = metaObject.Object as IDeviceObject;
                foreach (IConnector iconnector in parent.Connectors)
                {
                    if (iconnector.HostParameterSet.Contains(2231369739L))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Records objectId as the primary CPU on the first connector of the project's PLC device
        /// that has the primary-CPU parameter. The value is the GUID in single quotes and
        /// upper-cased, e.g. '0F8FAD5B-D9CB-469F-A165-70867728950E', which GetPrimaryCpu later
        /// strips and parses. Nothing is written when there is no PLC device or no connector has
        /// the parameter.
        /// </summary>
        public static void SetPrimaryCpu(int projectHandle, Guid objectId)
        {
            var projectNxOptimum = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            if (projectNxOptimum != null)
            {
                foreach (IConnector iconnector in projectNxOptimum.Connectors)
                {
                    var primaryCpuParameter = ParameterHelper.GetConnectorParameter(2231369740L, iconnector);
                    if (primaryCpuParameter != null)
                    {
                        // The Editor is created only after a matching connector is found, and the
                        // break after Save means only that first connector is written.
                        Editor iEditor = new Editor(projectNxOptimum.MetaObject);
                        ParameterHelper.SetParameter(string.Format(CultureInfo.InvariantCulture, "'{0}'", objectId).ToUpperInvariant(), iEditor, primaryCpuParameter);
                        iEditor.Save(true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads back the GUID that SetPrimaryCpu wrote, from the first connector that has the
        /// parameter, and resolves it to a stub in the same project. Returns null when there is no
        /// PLC device, no such parameter, or the text is empty once the quotes are removed.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use NextoDeviceHelper.GetNextoCpuDeviceFrom().")]
        public static IMetaObjectStub GetPrimaryCpu(int projectHandle)
        {
            var projectNxOptimum = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            if (projectNxOptimum != null)
            {
                IParameter8 iParameter = null;
                foreach (IConnector iconnector in projectNxOptimum.Connectors)
                {
                    iParameter = ParameterHelper.GetConnectorParameter(2231369740L, iconnector);
                    if (iParameter != null)
                    {
                        break;
                    }
                }
                if (iParameter != null)
                {
                    // Removing the single quotes leaves text the Guid constructor can parse; Guid
                    // parsing ignores letter case, so the upper-casing done by SetPrimaryCpu does
                    // not matter. Text that is not a GUID makes the constructor throw
                    // FormatException.
                    string objectGuid = iParameter.Value.Replace("'", string.Empty);
                    if (!string.IsNullOrEmpty(objectGuid))
                    {
                        Guid guid = new Guid(objectGuid);
                        return AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the main bus expansion of the rack that holds the given bus expansion. All active
        /// bus expansions with the same Rack are ordered by RackSlot, and the lowest slot is
        /// chosen; when the given module is NX4000Data, the highest slot is chosen instead.
        /// Example: expansions in slots 1 and 5 give slot 1, or slot 5 for an NX4000Data module.
        /// Returns null when objectId is not an active bus expansion of that project.
        /// </summary>
        public static IMetaObjectStub GetMainBusExpansion(int projectHandle, Guid objectId, Configuration configuration)
        {
            var currentBusExpansion =
                configuration.ActiveDevices.FirstOrDefault(device => device is IBusExpansion
                                                                                        && device.MetaObject.ProjectHandle == projectHandle
                                                                                        && device.MetaObject.ObjectGuid == objectId) as ModuleDataBase;
            if (currentBusExpansion != null)
            {
                var currentRack = currentBusExpansion.Rack;
                // The ordering uses only the slot; OrderBy is stable, so modules with equal slots
                // keep their ActiveDevices order.
                var mainBusExpansions = configuration.ActiveDevices.Where(device => device is IBusExpansion && (device as ModuleDataBase).Rack == currentRack)
                                                                    .OrderBy(device => (device as ModuleDataBase).RackSlot);
                var firstBusExpansion = mainBusExpansions.FirstOrDefault() as ModuleDataBase;
                if (currentBusExpansion is NX4000Data)
                {
                    firstBusExpansion = mainBusExpansions.LastOrDefault() as ModuleDataBase;
                }
                if (firstBusExpansion != null)
                {
                    return firstBusExpansion.MetaObject as IMetaObjectStub;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the object is the recorded primary CPU. It is also true when the object cannot
        /// be read, when its device lacks the CPU redundancy parameter, or when no primary has been
        /// recorded, so a CPU outside a redundant setup counts as primary.
        /// </summary>
        public static bool IsPrimaryCpu(int projectHandle, Guid objectId)
        {
            var metaObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId);
            if (metaObject != null)
            {
                if (HasCpuRedundancyParameter(metaObject))
                {
                    var primaryCpu = RedundancyHelper.GetPrimaryCpu(metaObject.ProjectHandle);
                    if (primaryCpu != null)
                    {
                        return primaryCpu.ObjectGuid == metaObject.ObjectGuid;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when the power supply's object is the one GetMainBusExpansion picks for its rack.
        /// Every other path also returns true: the object cannot be read, it is not an
        /// IPowerSupply, it is the only supply in its rack, or GetMainBusExpansion returns null
        /// (that method matches only devices that are IBusExpansion).
        /// </summary>
        public static bool IsPrimaryPsu(int projectHandle, Guid objectId)
        {
            var currentMetaObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectId);
            if (currentMetaObject != null)
            {
                var currentPowerSupply = Configuration.FindDevice(currentMetaObject);
                if (currentPowerSupply is IPowerSupply)
                {
                    var configuration = currentPowerSupply.Configuration;
                    if (RedundancyHelper.IsPowerSupplyRedundancyEnable(projectHandle, objectId, configuration))
                    {
                        var mainBusExpansion = GetMainBusExpansion(projectHandle, objectId, configuration);
                        if (mainBusExpansion != null)
                        {
                            return mainBusExpansion.ObjectGuid == currentMetaObject.ObjectGuid;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the cluster redundancy flag from the master-tool connector of the project's CPU,
        /// and gives false when that connector or the parameter is missing. The value goes through
        /// bool.Parse, which accepts only True or False in any letter case with surrounding
        /// whitespace, and throws FormatException on any other text.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use NextoSystem.RedundancyHelper.IsClusterRedundancyEnabledFrom(IMetaObjectStub).")]
        public static bool IsClusterRedundantEnabled(int projectHandle)
        {

            IConnector connector = ParameterHelper.GetCpuMasterToolConnector(projectHandle);
            if (connector == null)
            {

                return false;
            }

            IParameter iParameter = connector.HostParameterSet.GetParameter(2231369733L);
            if (iParameter == null)
            {
                return false;
            }
            return bool.Parse(iParameter.Value);
        }

        [Obsolete("Use NextoSystem.RedundancyHelper.IsClusterRedundancyEnabledFrom(IMetaObjectStub).")]
        public static bool IsClusterRedundantEnabledFrom(IMetaObjectStub referenceStub)
        {
            return IsClusterRedundantEnabled(GetCpuDeviceObject(referenceStub));
        }

        /// <summary>
        /// A null stub becomes a null device through GetCpuDeviceObject, and IsCpuRedundancyEnabled
        /// returns false for it.
        /// </summary>
        [Obsolete("Use NextoSystem.RedundancyHelper.IsCpuRedundancyEnabledFrom(IMetaObjectStub).")]
        public static bool IsCpuRedundancyEnabledFrom(IMetaObjectStub referenceStub)
        {
            return IsCpuRedundancyEnabled(GetCpuDeviceObject(referenceStub));
        }

        /// <summary>
        /// Reads the same cluster parameter id as the project-handle overload, but through
        /// GetBoolValue with false given as the default instead of bool.Parse.
        /// </summary>
        [Obsolete("Use NextoSystem.RedundancyHelper.IsClusterRedundancyEnabledFrom(IMetaObjectStub).")]
        public static bool IsClusterRedundantEnabled(IDeviceObject nextoCpuDevice)
        {
            return ParameterHelper.GetBoolValue(ParameterHelper.GetCpuMasterToolConnector(nextoCpuDevice),
                                                2231369733L,
                                                false /* DEFAULT = Nao Redundante */);
        }

        /// <summary>
        /// A null meta object gives false. Otherwise its object is cast with as, so an object that
        /// is not an IDeviceObject reaches IsCpuRedundancyEnabled as null and also gives false.
        /// </summary>
        [Obsolete("Use NextoSystem.RedundancyHelper.IsCpuRedundancyEnabledFrom(IMetaObjectStub).")]
        public static bool IsCpuRedundancyEnable(IMetaObject metaObject)
        {
            if (metaObject == null)
            {
                return false;
            }

            return IsCpuRedundancyEnabled(metaObject.Object as IDeviceObject);
        }

        /// <summary>
        /// Reads the CPU redundancy flag from the commander-module connector, with false as the
        /// default. This is the parameter id whose presence alone HasCpuRedundancyParameter tests.
        /// </summary>
        [Obsolete("Use NextoSystem.RedundancyHelper.IsCpuRedundancyEnabledFrom(IMetaObjectStub).")]
        public static bool IsCpuRedundancyEnabled(IDeviceObject nextoCpuDevice)
        {
            if (nextoCpuDevice == null)
            {
                return false;
            }

            return ParameterHelper.GetBoolValue(ParameterHelper.GetConnector(nextoCpuDevice, CodeDeviceInfoEnum.CH_COMMANDER_MODULE),
                                                2231369739L,
                                                false /* DEFAULT = Nao Redundante */);
        }

        /// <summary>
        /// Power-supply redundancy means more than one active IPowerSupply shares the given
        /// supply's RackNum. Two supplies with RackNum 0 give a count of 2 and true, while a lone
        /// supply gives 1 and false. The result is also false when objectId is not an active power
        /// supply of that project.
        /// </summary>
        public static bool IsPowerSupplyRedundancyEnable(int projectHandle, Guid objectId, Configuration configuration)
        {
            var currentPowerSupply = configuration.ActiveDevices.FirstOrDefault(device => device is IPowerSupply
                                                                                                            && device.MetaObject.ProjectHandle == projectHandle
                                                                                                            && device.MetaObject.ObjectGuid == objectId) as ModuleDataBase;
            if (currentPowerSupply != null)
            {
                var currentRackNumber = currentPowerSupply.RackNum;
                return configuration.ActiveDevices.Count(device => device is IPowerSupply && (device as ModuleDataBase).RackNum == currentRackNumber) > 1;
            }
            return false;
        }

        /// <summary>
        /// True when either the cluster flag or the CPU redundancy flag is set. A missing CPU
        /// device passes null to IsCpuRedundancyEnable, which returns false.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use NextoSystem.RedundancyHelper")]
        public static bool IsRedundant(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            return IsClusterRedundantEnabled(projectHandle) || IsCpuRedundancyEnable(cpuDevice?.MetaObject);
        }

        /// <summary>
        /// Extension on a stub that finds the CPU with NextoDeviceHelper; IsRedundantEnabled
        /// returns false when no device results.
        /// </summary>
        [Obsolete("Use NextoSystem.RedundancyHelper")]
        public static bool IsRedundantFrom(this IMetaObjectStub referenceStub)
        {
            return IsRedundantEnabled(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(false));
        }

        [Obsolete("Use NextoSystem.RedundancyHelper")]
        public static bool IsRedundantEnabled(IDeviceObject nextoCpuDevice)
        {
            if (nextoCpuDevice == null)
            {
                return false;
            }

            return IsClusterRedundantEnabled(nextoCpuDevice) || IsCpuRedundancyEnabled(nextoCpuDevice);
        }

        /// <summary>
        /// Without a CPU device both flags stay false and NoRedundancy is returned. The cluster
        /// flag is tested before the CPU flag, so when both are set the result is
        /// ClusterRedundancy.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use RedundancyHelper.GetRedundancyInfoFrom()")]
        public static RedundancyInfoEnum GetRedundancyInfo(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            var clusterRredundancyEnabled = false;
            var nxosRedundancyEnabled = false;

            if (cpuDevice != null)
            {
                clusterRredundancyEnabled = IsClusterRedundantEnabled(projectHandle);
                nxosRedundancyEnabled = IsCpuRedundancyEnable(cpuDevice.MetaObject);
            }

            if (!clusterRredundancyEnabled && !nxosRedundancyEnabled)
            {
                return RedundancyInfoEnum.NoRedundancy;
            }

            if (clusterRredundancyEnabled)
            {
                return RedundancyInfoEnum.ClusterRedundancy;
            }

            if (nxosRedundancyEnabled)
            {
                return RedundancyInfoEnum.NxosRedundancy;
            }

            return RedundancyInfoEnum.Both;
        }

        /// <summary>
        /// Extension on a stub that resolves the CPU with NextoDeviceHelper and hands it to the
        /// IDeviceObject overload.
        /// </summary>
        public static RedundancyInfoEnum GetRedundancyInfoFrom(this IMetaObjectStub referenceStub)
        {
            return GetRedundancyInfo(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(false));
        }

        /// <summary>
        /// Uses the same decision order as the project-handle overload, reading both flags directly
        /// from the given CPU device. A null device is handled on its own rather than as
        /// NoRedundancy.
        /// </summary>
        public static RedundancyInfoEnum GetRedundancyInfo(IDeviceObject nextoCpuDevice)
        {
            if (nextoCpuDevice == null)
            {
                return RedundancyInfoEnum.Both; // Credit the best-case (never savages anything that shouldn't)
            }

            var clusterRredundancyEnabled = IsClusterRedundantEnabled(nextoCpuDevice);
            var nxosRedundancyEnabled = IsCpuRedundancyEnabled(nextoCpuDevice);

            if (!clusterRredundancyEnabled && !nxosRedundancyEnabled)
            {
                return RedundancyInfoEnum.NoRedundancy;
            }

            if (clusterRredundancyEnabled)
            {
                return RedundancyInfoEnum.ClusterRedundancy;
            }

            if (nxosRedundancyEnabled)
            {
                return RedundancyInfoEnum.NxosRedundancy;
            }

            return RedundancyInfoEnum.Both;
        }

        /// <summary>
        /// Resolves the CPU of the stub's project through AP.NextoSystem; a null stub returns null
        /// before that call is reached.
        /// </summary>
        private static IDeviceObject GetCpuDeviceObject(IMetaObjectStub referenceStub)
        {
            if (referenceStub == null)
            {
                return null;
            }

            return AP.NextoSystem.GetCpuDeviceFrom(referenceStub).To<IDeviceObject>(false);
        }

        private static string _redundancyConfigurationObjectName = "Redundancy Configuration";
    }
}
