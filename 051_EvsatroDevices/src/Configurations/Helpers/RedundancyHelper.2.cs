using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using CodeBase.Enuns;
using CodeObject;
using Evsatro.Utilities;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Stateless helpers that read and write redundancy settings through CODESYS device parameters.
    /// Every call reads the project again, so results always reflect the current parameter values.
    /// </summary>
    public static class RedundancyHelper
    {
        public static string RedundancyConfigurationObjectName => _redundancyConfigurationObjectName;

        private static string _redundancyConfigurationObjectName = "Redundancy Configuration";

        /// <summary>
        /// These host parameter ids must match the ids in the device description. If they differ,
        /// every lookup finds nothing and the checks below fall back to their defaults.
        /// </summary>
        private const long CpuRedundancyEnableParameterId = 2231369739L;

        private const long PrimaryCpuParameterId = 2231369740L;

        private const long EnableClusterRedundancyParameterId = 2231369733L;

        /// <summary>
        /// GetConnector uses this module type code to pick the CPU connector that carries the CPU
        /// redundancy enable parameter.
        /// </summary>
        private const int NxM340ModuleTypeCode = 40065;

        /// <summary>
        /// Determines whether the given device has a specific Cpu redundancy parameter (the device itself is not checked).
        /// </summary>
        /// <param name="metaObject">The Nexto CPU CDS MetaObject.</param>
        /// <returns>True if the device has a Cpu redundancy parameter. Otherwise, false.</returns>
        public static bool HasCpuRedundancyParameter(IMetaObject metaObject)
        {
            // Only the presence of the parameter is tested, not its value. A CPU with redundancy
            // switched off still returns true; a null meta object returns false.
            if (metaObject != null)
            {
                foreach (IConnector conn in (metaObject.Object as IDeviceObject).Connectors)
                {
                    if (conn.HostParameterSet.Contains(CpuRedundancyEnableParameterId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the PrimaryCpu parameter to the value given (if found).
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        /// <param name="objectId">The Nexto CPU CDS MetaObject object identifier.</param>
        public static void SetPrimaryCpu(int projectHandle, Guid objectId)
        {
            var cpu = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            // If no CPU is found, or no connector has the parameter, nothing is written and no
            // error is raised.
            if (cpu != null)
            {
                foreach (IConnector conn in cpu.Connectors)
                {
                    var parameter = ParameterHelper.GetConnectorParameter(PrimaryCpuParameterId, conn);
                    if (parameter != null)
                    {
                        var editor = new Evsatro.Utilities.Editor(cpu.MetaObject);
                        // The GUID is stored quoted and upper-case, as '{GUID}'. GetPrimaryCpu
                        // strips the quotes before parsing, so both sides must keep this format.
                        ParameterHelper.SetParameter(string.Format(CultureInfo.InvariantCulture, "'{0}'", objectId).ToUpperInvariant(), editor, parameter);
                        editor.Save(true);
                        // Only the first connector that carries the parameter is written and
                        // saved.
                        break;
                    }
                }
            }
        }

        [Obsolete("MULTI-TARGET. Use NextoDeviceHelper.GetNextoCpuDeviceFrom().")]
        public static IMetaObjectStub GetPrimaryCpu(int projectHandle)
        {
            var device = CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            if (device != null)
            {
                IParameter8 primaryCpuParameter = null;
                foreach (IConnector conn in device.Connectors)
                {
                    primaryCpuParameter = ParameterHelper.GetConnectorParameter(PrimaryCpuParameterId, conn);
                    if (primaryCpuParameter != null)
                    {
                        break;
                    }
                }

                if (primaryCpuParameter != null)
                {
                    // An unset parameter, or one holding only quotes, leaves an empty string and
                    // yields null.
                    string strGuid = primaryCpuParameter.Value.Replace("'", string.Empty);
                    if (!string.IsNullOrEmpty(strGuid))
                    {
                        // new Guid throws FormatException if the stored text is not a valid GUID.
                        var guid = new Guid(strGuid);
                        return AP.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the root expansion rack from which the given module is connected to.
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        /// <param name="objectId">The module CDS MetaObject object identifier.</param>
        /// <param name="configuration">The current running configuration.</param>
        /// <returns>The root expansion CDS <see cref="IMetaObjectStub" />, or null if not found.</returns>
        public static IMetaObjectStub GetMainBusExpansion(int projectHandle, Guid objectId, Configuration configuration)
        {
            // Only bus expansion modules match, so any other device with this handle and id
            // returns null.
            var module = configuration.ActiveDevices.FirstOrDefault(
                device =>
                {
                    if (device is IBusExpansion)
                    {
                        return device.MetaObject.ProjectHandle == projectHandle && device.MetaObject.ObjectGuid == objectId;
                    }
                    else
                    {
                        return false;
                    }
                }) as ModuleDataBase;
            if (module != null)
            {
                var rack = module.Rack;
                // Racks are compared by reference, so only expansions on the same rack instance
                // are collected, ordered by slot.
                var orderedList = configuration.ActiveDevices
                    .Where(device => device is IBusExpansion && (object)(device as ModuleDataBase).Rack == (object)rack)
                    .OrderBy(device => (device as ModuleDataBase).RackSlot);

                var busExDev = orderedList.FirstOrDefault() as ModuleDataBase;
                // The root is normally the lowest slot. For NX4000Data the highest slot is taken
                // instead, so the root is at the opposite end of the rack.
                if (module is NX4000Data)
                {
                    busExDev = orderedList.LastOrDefault() as ModuleDataBase;
                }

                if (busExDev != null)
                {
                    return busExDev.MetaObject as IMetaObjectStub;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether the given CPU is the primary unit.
        /// </summary>
        /// <remarks>
        /// If the device has a primary unit configuration parameter and this CPU is not it, then the CPU is the backup one.
        /// Otherwise, it is considered the primary one.
        /// </remarks>
        /// <param name="projectHandle">The current project handle.</param>
        /// <param name="objectId">The Nexto CPU CDS MetaObject object identifier.</param>
        /// <returns>True if this is the primary unit. Otherwise, false.</returns>
        public static bool IsPrimaryCpu(int projectHandle, Guid objectId)
        {
            var metaObject = AP.ObjectMgr.GetObjectToRead(projectHandle, objectId);
            if (metaObject != null)
            {
                // The default is true. A CPU without the redundancy parameter, or with no primary
                // CPU set, counts as the primary one.
                if (HasCpuRedundancyParameter(metaObject))
                {
                    var primary = GetPrimaryCpu(metaObject.ProjectHandle);
                    if (primary != null)
                    {
                        return primary.ObjectGuid == metaObject.ObjectGuid;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the given Power Supply is the one connected
        /// to the main bus expansion.
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        /// <param name="objectId">The power supply CDS MetaObject object identifier.</param>
        /// <returns>True if is the primary one. Otherwise, false.</returns>
        public static bool IsPrimaryPsu(int projectHandle, Guid objectId)
        {
            var metaObject = AP.ObjectMgr.GetObjectToRead(projectHandle, objectId);
            if (metaObject != null)
            {
                var device = Configuration.FindDevice(metaObject);
                // This returns true unless the rack has more than one power supply and a root
                // expansion is found. GetMainBusExpansion only matches bus expansions, so a supply
                // that is not also an IBusExpansion counts as primary.
                if (device is IPowerSupply)
                {
                    var psu = (IPowerSupply)device;
                    if (IsPowerSupplyRedundancyEnable(projectHandle, objectId, psu.Configuration))
                    {
                        var rootExpansion = GetMainBusExpansion(projectHandle, objectId, psu.Configuration);
                        if (rootExpansion != null)
                        {
                            return rootExpansion.ObjectGuid == metaObject.ObjectGuid;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether Cluster redundancy is enabled.
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        /// <returns>True if Cluster redundancy is enabled. Otherwise, false.</returns>
        [Obsolete("MULTI-TARGET. Use IsClusterRedundantEnabledFrom(IMetaObjectStub) or IsClusterRedundantEnalbed(IDeviceObject).")]
        public static bool IsClusterRedundantEnabled(int projectHandle)
        {
            // A missing connector or parameter gives false.
            var connector = ParameterHelper.GetCpuMasterToolConnector(projectHandle);
            if (connector == null)
            {
                return false;
            }

            var parameter = connector.HostParameterSet.GetParameter(EnableClusterRedundancyParameterId);
            if (parameter == null)
            {
                return false;
            }

            // bool.Parse accepts only "True" or "False" (case-insensitive, surrounding whitespace
            // allowed). Any other text throws FormatException.
            return bool.Parse(parameter.Value);
        }

        /// <summary>
        /// Determines whether Cluster redundancy is enabled.
        /// </summary>
        /// <param name="referenceStub">The <see cref="IMetaObjectStub"/> containing the CDS <see cref="ObjectRef"/>.</param>
        /// <returns>True if Cluster redundancy is enabled. Otherwise, false.</returns>
        public static bool IsClusterRedundantEnabledFrom(IMetaObjectStub referenceStub)
        {
            return IsClusterRedundantEnabled(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(false));
        }

        /// <summary>
        /// Determines whether Cluster redundancy is enabled.
        /// </summary>
        /// <param name="nextoCpuDevice">The Nexto CPU CDS device.</param>
        /// <returns>True if Cluster redundancy is enabled. Otherwise, false.</returns>
        public static bool IsClusterRedundantEnabled(IDeviceObject nextoCpuDevice)
        {
            return ParameterHelper.GetBoolValue
                (ParameterHelper.GetCpuMasterToolConnector(nextoCpuDevice),
                EnableClusterRedundancyParameterId, false);
        }

        /// <summary>
        /// Determines whether Cpu redundancy is enabled.
        /// </summary>
        /// <param name="metaObject">The Nexto CPU CDS MetaObject.</param>
        /// <returns>True if Cpu redundancy is enabled. Otherwise, false.</returns>
        public static bool IsCpuRedundancyEnable(IMetaObject metaObject)
        {
            // A null meta object, or one whose Object is not an IDeviceObject, ends up returning
            // false.
            if (metaObject == null)
            {
                return false;
            }

            return IsCpuRedundancyEnabled(metaObject.Object as IDeviceObject);
        }

        /// <summary>
        /// Determines whether Cpu redundancy is enabled.
        /// </summary>
        /// <param name="nextoCpuDevice">The Nexto CPU CDS device.</param>
        /// <returns>True if Cpu redundancy is enabled. Otherwise, false.</returns>
        public static bool IsCpuRedundancyEnabled(IDeviceObject nextoCpuDevice)
        {
            if (nextoCpuDevice == null)
            {
                return false;
            }

            return ParameterHelper.GetBoolValue(
                ParameterHelper.GetConnector(nextoCpuDevice, NxM340ModuleTypeCode),
                CpuRedundancyEnableParameterId, false);
        }

        /// <summary>
        /// Determines whether Redundance for three Power Supplies on a Rack is Enabled.
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        /// <param name="objectId">The Nexto CPU Power Suplly MetaObject object identifier.</param>
        /// <param name="configuration">The current running configuration.</param>
        public static bool IsPowerSupplyRedundancyEnable(int projectHandle, Guid objectId, Configuration configuration)
        {
            var module = configuration.ActiveDevices.FirstOrDefault(device =>
                device is IPowerSupply && device.MetaObject.ProjectHandle == projectHandle && device.MetaObject.ObjectGuid == objectId) as ModuleDataBase;
            if (module != null)
            {
                // Power supplies are grouped by rack number. Two supplies with RackNum 0 give
                // true, one gives false. The summary says three, but any count above one
                // qualifies; an unknown supply id returns false.
                int currentRackNumber = module.RackNum;

                return configuration.ActiveDevices.Count(device => device is IPowerSupply && (device as ModuleDataBase).RackNum == currentRackNumber) > 1;
            }

            return false;
        }

        /// <summary>
        /// Determines whether Cpu or Cluster redundancy is enabled.
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        /// <returns>True if Cpu or Cluster redundancy is enabled. Otherwise, false.</returns>
        [Obsolete("MULTI-TARGET. Don't use. A new method will be needed. RESOLVER NA HORA.")]
        public static bool IsRedundant(int projectHandle)
        {
            // Cluster redundancy is checked first. CPU redundancy is only read when cluster
            // redundancy is off.
            if (!IsClusterRedundantEnabled(projectHandle))
            {
                return IsCpuRedundancyEnable(CoDeSysDeviceHelper.GetCpuDevice(projectHandle)?.MetaObject);
            }

            return true;
        }

        /// <summary>
        /// Determines whether Cpu or Cluster redundancy is enabled.
        /// </summary>
        /// <param name="referenceStub">The <see cref="IMetaObjectStub"/> containing the CDS <see cref="ObjectRef"/>.</param>
        /// <returns>True if Cpu or Cluster redundancy is enabled. Otherwise, false.</returns>
        public static bool IsRedundantFrom(IMetaObjectStub referenceStub)
        {
            return IsRedundantEnabled(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(false));
        }

        /// <summary>
        /// Determines whether Cpu or Cluster redundancy is enabled.
        /// </summary>
        /// <param name="nextoCpuDevice">The Nexto CPU CDS device.</param>
        /// <returns>True if Cpu or Cluster redundancy is enabled. Otherwise, false.</returns>
        public static bool IsRedundantEnabled(IDeviceObject nextoCpuDevice)
        {
            if (nextoCpuDevice == null)
            {
                return false;
            }

            // The check short-circuits, so the CPU parameter is not read when cluster redundancy
            // is on.
            return IsClusterRedundantEnabled(nextoCpuDevice) || IsCpuRedundancyEnabled(nextoCpuDevice);
        }

        [Obsolete("MULTI-TARGET. Use RedundancyHelper.GetRedundancyInfoFrom()")]
        public static RedundancyInfoEnum GetRedundancyInfo(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            var hasClusterParameter = false;
            var hasCpuParameter = false;

            if (cpuDevice != null)
            {
                hasClusterParameter = IsClusterRedundantEnabled(projectHandle);
                hasCpuParameter = IsCpuRedundancyEnable(cpuDevice.MetaObject);
            }

            if (!hasClusterParameter && !hasCpuParameter)
            {
                return RedundancyInfoEnum.NoRedundancy;
            }

            // Cluster takes precedence. When both kinds are enabled, ClusterRedundancy is
            // returned.
            if (hasClusterParameter)
            {
                return RedundancyInfoEnum.ClusterRedundancy;
            }

            if (hasCpuParameter)
            {
                return RedundancyInfoEnum.CpuRedundancy;
            }
            else
            {
                return RedundancyInfoEnum.BothRedundancy;
            }
        }

        /// <summary>
        /// Provides enum info of the redundancy enabled.
        /// </summary>
        /// <param name="referenceStub">The <see cref="IMetaObjectStub"/> containing the CDS <see cref="ObjectRef"/>.</param>
        public static RedundancyInfoEnum GetRedundancyInfoFrom(IMetaObjectStub referenceStub)
        {
            return GetRedundancyInfo(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub).To<IDeviceObject>(false));
        }

        /// <summary>
        /// Provides enum info of the redundancy enabled.
        /// </summary>
        /// <param name="nextoCpuDevice">The Nexto CPU CDS device.</param>
        public static RedundancyInfoEnum GetRedundancyInfo(IDeviceObject nextoCpuDevice)
        {
            if (nextoCpuDevice == null)
            {
                // A null device yields NoRedundancy.
                return RedundancyInfoEnum.NoRedundancy;
            }

            var hasClusterParameter = IsClusterRedundantEnabled(nextoCpuDevice);
            var hasCpuParameter = IsCpuRedundancyEnabled(nextoCpuDevice);

            if (!hasClusterParameter && !hasCpuParameter)
            {
                return RedundancyInfoEnum.NoRedundancy;
            }

            // As in the project-handle overload, cluster wins when both flags are true.
            if (hasClusterParameter)
            {
                return RedundancyInfoEnum.ClusterRedundancy;
            }

            if (hasCpuParameter)
            {
                return RedundancyInfoEnum.CpuRedundancy;
            }
            else
            {
                return RedundancyInfoEnum.BothRedundancy;
            }
        }
    }
}
