/*
 * Runs Modbus mapping checks during project verification and reports each failure to the verifier
 * as an error. The entry point gathers the non-symbolic Modbus items under the PLC and checks them
 * for duplicate mapping indexes. It then runs a chain of size limits in which each later check
 * runs only if the one before it passed. Last, it updates the Modbus tasks for the same items,
 * whatever errors were reported.
 */
namespace Evsatro.DiagramEditor
{
    using CodeBase.Verifiers;
    using CodeObject;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Evsatro.Utilities;
    using Verifications;
    using Evsatro.Devices.DeviceData.Modules.Modbus;

    public static class MappingPointsVerifier
    {
        /// <summary>
        /// Applies only to the two device IDs tested in VerifyDirectMappingsPerIstanceLimit: a
        /// device with 129 mappings gets an error, one with 128 does not.
        /// </summary>
        private const int MaximumPermitedMappingsPerInstance = 128;

        public static void PerformMappingPointsVerifications(Verifications.IVerifier verifier)
        {
            var plc = verifier.Context.GetNextoPlcDeviceStub();

            var modbus = ModbusHelper.GetAllModbusNonSymbolicFrom(plc).ToArray();
            var devices = modbus.ToObjects<IDeviceObject>().ToArray();

            // The duplicate-index check always runs, while a configuration option can switch off
            // every check inside VerifyMaxMappings.
            VerifySameMappingIndex(devices, verifier);
            VerifyMaxMappings(devices, verifier);
            ModbusHelper.UpdateModbusTasks(modbus, plc);
        }

        private static void VerifySameMappingIndex(IEnumerable<IDeviceObject> devices, Verifications.IVerifier verifier)
        {
            foreach (var device in devices)
            {
                // Holds the keys seen so far for this device across all of its configurations, so
                // a repeat in a second configuration is also flagged.
                var mappingIdxs = new List<string>();
                var configurations = Evsatro.Devices.DeviceData.Configuration.FindConfigurationsForDevice(device.MetaObject.ObjectGuid,
                    device.MetaObject.ProjectHandle);

                foreach (var configuration in configurations)
                {
                    var modbusDeviceMapping = configuration.GetDevice(device.MetaObject.ObjectGuid) as Evsatro.Devices.DeviceData.DevicesBase.ModbusDataBase;
                    var mappings = modbusDeviceMapping.GetMappings(false);

                    foreach (var mapping in mappings)
                    {
                        // The key joins the parent unique ID and the mapping index, e.g. parent 7
                        // and index 3 give "7_3", so the same index under different parents does
                        // not clash.
                        string identifierIdx = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}_{1}",
                            mapping.ParentUniqueId, mapping.MappingIndex);
                        // Each repeat after the first occurrence raises its own error, so three
                        // mappings with the same key give two errors.
                        if (mappingIdxs.Contains(identifierIdx))
                        {
                            var msgSameIdx = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Evsatro.Resources.Strings.ModuleDataBase_ValidationEqualIndex, mapping.MappingIndex, device.DeviceInfo.Name);
                            verifier.NotifyError(device.MetaObject.ObjectGuid, msgSameIdx);
                        }
                        else
                        {
                            mappingIdxs.Add(identifierIdx);
                        }
                    }
                }
            }
        }

        private static void VerifyMaxMappings(IEnumerable<IDeviceObject> devices, Verifications.IVerifier verifier)
        {
            if (ConfigurationOptions.NotVerifyModbusMappings.Value)
            {
                return;
            }

            // Sizes are summed even when the per-instance check reports nothing, and the sum feeds
            // the points limit.
            var directMappings = VerifyDirectMappingsPerIstanceLimit(verifier, devices);
            // If the points limit fails, the mapping-table capacity is not checked, so at most one
            // of these two errors appears.
            if (VerifyMappedPointsLimit(verifier, directMappings))
            {
                VerifyMappingsLimit(verifier);
            }
        }

        private static int VerifyDirectMappingsPerIstanceLimit(Verifications.IVerifier verifier, IEnumerable<IDeviceObject> devices)
        {
            // Holds the sum of the Size of every mapping of each device found, not the number of
            // mappings: two mappings of sizes 4 and 2 add 6.
            var directMappings = 0;
            foreach (var device in devices)
            {
                var modbusDeviceMapping = Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject) as Evsatro.Devices.DeviceData.DevicesBase.ModbusDataBase;
                // Devices with no Modbus data base found are skipped and add nothing to the total.
                if (modbusDeviceMapping is not null)
                {
                    var mappings = modbusDeviceMapping.GetMappings(false);
                    directMappings += mappings.Sum(m => m.Size);
                    if (modbusDeviceMapping.DeviceId == "1026 F004" || modbusDeviceMapping.DeviceId == "1026 F002")
                    {
                        // Here the count of mappings, not their summed size, is compared with the
                        // cap.
                        if (mappings.Count > MaximumPermitedMappingsPerInstance)
                        {
                            var msgMaxMappings = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                Evsatro.Resources.Strings.ProjectConstraintVerifier_MaxMappingsPerInstance,
                                modbusDeviceMapping.DeviceName, mappings.Count, MaximumPermitedMappingsPerInstance);
                            verifier.SetMessageData(verifier.NotifyError(Guid.Empty, msgMaxMappings), Guid.Empty);
                        }
                    }
                }
            }

            return directMappings;
        }

        /// <summary>
        /// A limit of -1 means unlimited. Only the general limit set: compares the project point
        /// count alone. Only the direct limit set: compares direct points alone against that limit.
        /// Both set: the project count plus direct points are compared against the general limit.
        /// Neither set: nothing is compared and the check passes.
        /// </summary>
        private static bool VerifyMappedPointsLimit(Verifications.IVerifier verifier, int directMappingsCount = 0)
        {
            IDeviceIdentification nextoPlc = verifier.Context.NextoPlcIdentification;
            int maxDirectPointsValue = LocalTargetSettings.GetMaxDirectPointsValue(nextoPlc);
            int maxPointsValue = LocalTargetSettings.GetMaxPointsValue(nextoPlc);
            bool isLimitedDirectPoints = maxDirectPointsValue != -1;
            bool isLimitedPoints = maxPointsValue != -1;
            // The project point count is fetched only when a general limit exists; otherwise
            // counting starts at 0.
            int totalMappingsPoints = isLimitedPoints ? PointsVerifier.GetNumberOfPoints() : 0;

            if (isLimitedDirectPoints)
            {
                // With only a direct limit, that limit becomes the bound: general -1, direct 100
                // and 120 direct points give 120 > 100 and an error. With both limits set, general
                // 500 and direct 100, a project count of 450 plus 60 direct points gives 510 >
                // 500.
                maxPointsValue = !isLimitedPoints ? maxDirectPointsValue : maxPointsValue;
                totalMappingsPoints += directMappingsCount;
            }

            if ((isLimitedPoints || isLimitedDirectPoints) && totalMappingsPoints > maxPointsValue)
            {
                // The message depends only on whether a direct limit exists, so when both limits
                // are set the Modbus mapping message is used even though the general limit is the
                // bound.
                var errorMessage = isLimitedDirectPoints ?
                    Evsatro.Resources.Strings.ModuleDataBase_ValidationModbusMapping : CodeBase.Strings.PointsVerifier_LimitExceeded;
                var msgMaxIO = string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, totalMappingsPoints, maxPointsValue);
                verifier.SetMessageData(verifier.NotifyError(Guid.Empty, msgMaxIO), Guid.Empty);
                return false;
            }

            return true;
        }

        private static void VerifyMappingsLimit(Verifications.IVerifier verifier)
        {
            // -1 means no capacity limit, so counting is skipped entirely.
            int mappingTableCapacity = LocalTargetSettings.GetMaxMappingsValue(verifier.Context.NextoPlcIdentification);
            if (mappingTableCapacity == -1)
            {
                return;
            }

            // Counts the mappable objects in the application through an adapter built for the
            // types the dependencies report as map-rangeable, then compares that count with the
            // capacity.
            var supportedMappingTypes = AP.Deps.TryGetMapRangeableTypes();
            var adapter = AP.Deps.DeviceAdapterFactory.Create(supportedMappingTypes);
            var mappings = adapter.GetDeviceableObjectsFrom(verifier.Context.ApplicationStub);
            var mappingCount = adapter.CountDevices(mappings);

            if (mappingCount > mappingTableCapacity)
            {
                var msgMaxMappings = string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Strings.CpuDataBase_MaxMappings,
                    mappingCount, mappingTableCapacity);
                verifier.NotifyError(Guid.Empty, msgMaxMappings);
            }
        }
    }
}
