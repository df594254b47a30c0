/*
 * Extension helpers for an ICpuDevice that read and write settings stored as string parameters on
 * the connector matching the CPU's CPUConnectorModuleType. They also check mapping counts against
 * limits taken from the target's settings. Each getter looks a parameter up by numeric id through
 * ParameterHelper, parses it with the invariant culture, and mostly falls back to 0 when the
 * parameter is absent. GetDiagInfo combines the stored start address with cpu.DiagInfoSize, while
 * SetDiagInfo writes the address back. The two Verify methods read their limits through
 * TryGetSettingValue and report to the given IVerifier; both do nothing when
 * ConfigurationOptions.NotVerifyModbusMappings is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using _3S.ElreVia.DeviceObject;

using CodeBase;
using CodeBase.Extensions;
using CodeBase.Utils;
using CodeBase.Verifiers;

using CdsObjectsHelper.Editors;

using CodeObject;

using DeviceBinding;

using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public static class CpuDeviceMethods
    {
        /// <summary>
        /// Connector module types; Eth0ConnectorModuleType selects the connectors that
        /// GetEthernetConnectors returns.
        /// </summary>
        public const int Eth0ConnectorModuleType = 60000;
        public const int ComConnectorModuleType = 60002;
        public const int CpuIOsConnectorModuleType = 60005;

        private const long DownloadHashParameterId = 0x00002710; // DownloadHash

        /// <summary>
        /// Parameter ids read and written on the CPU connector by the diagnostic, retain/persistent
        /// area and DiagFile methods below.
        /// </summary>
        private const long DiagAddrParameterId = 0x80000051;
        private const long DiagAddrOffsetParameterId = 0x80000052;
        private const long DiagSizeParameterId = 0x80000054;
        private const long DiagSizeInTargetParameterId = 0x80000055;
        private const long RetainableOffsetParameterId = 0x80000080;
        private const long RetainableLengthParameterId = 0x80000081;
        private const long PersistentOffsetParameterId = 0x80000082;
        private const long PersistentLengthParameterId = 0x80000083;
        private const long DiagFileParameterId = 0x80000090;

        /// <summary>
        /// Section and key names passed to TryGetSettingValue by the two limit checks.
        /// </summary>
        private const string MasterConfigurationSectionName = @"mastertool_configuration";
        private const string DirectMaxPointSettingName = @"max_direct_points";
        private const string MaxPointSettingName = @"max_points";
        private const string TotalMaxMappingsSettingName = @"max_mappings";

        /// <summary>
        /// The connector is found with the same module type that the parameter lookups below use.
        /// </summary>
        public static IConnector GetDiagVariableNameConnector(ICpuDevice cpuData)
        {
            return ParameterHelper.GetConnector(cpuData.DeviceObject, cpuData.CPUConnectorModuleType);
        }

        public static long GetDownloadHash(this ICpuDevice cpu)
        {
            // The stored string is parsed with NumberStyles.Integer; a non-integer value makes
            // long.Parse throw FormatException.
            return long.Parse(
                ParameterHelper.GetParameter(DownloadHashParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType).Value,
                NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static IecVariableRange GetDiagInfo(this ICpuDevice cpu)
        {
            IParameter8 diagAddrParameter = ParameterHelper.GetParameter(DiagAddrParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            // Without the address parameter the range is empty at address 0, with size 0 rather
            // than DiagInfoSize.
            if (diagAddrParameter == null)
            {
                return DeviceHelper.MakeDiagAddress(0, 0);
            }

            // The stored string is the start address and the length comes from cpu.DiagInfoSize,
            // so an address of "100" with a size of 20 gives a range starting at 100 covering 20.
            return DeviceHelper.MakeDiagAddress(
                Convert.ToInt32(diagAddrParameter.Value, CultureInfo.InvariantCulture),
                cpu.DiagInfoSize);
        }

        public static void SetDiagInfo(this ICpuDevice cpu, IecVariableRange diagInfo)
        {
            IParameter8 diagAddrParameter = ParameterHelper.GetParameter(DiagAddrParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            IParameter8 diagOffsetParameter = ParameterHelper.GetParameter(DiagAddrOffsetParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            IParameter8 diagSizeParameter = ParameterHelper.GetParameter(DiagSizeParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);

            // Only the start address of diagInfo is used; its length is never written.
            string diagAddr = diagInfo.Start.Address.ToString(CultureInfo.InvariantCulture);

            if (diagAddrParameter != null)
            {
                diagAddrParameter.Value = diagAddr;
            }
            // The size parameter is set to the start address plus the stored offset, so address
            // 200 with offset 16 stores "216". This step is skipped unless both parameters exist.
            if (diagOffsetParameter != null && diagSizeParameter != null)
            {
                diagSizeParameter.Value =
                    (int.Parse(diagAddr, CultureInfo.InvariantCulture) + int.Parse(diagOffsetParameter.Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
        }

        public static int GetDiagInfoSize(this ICpuDevice cpu)
        {
            // first, try read from internal diagnostics card
            int diagSize = CoDeSysDeviceHelper.GetInternalDiagnosticsSize(cpu.DeviceObject);
            // A positive size from the internal diagnostics card wins; 0 or less falls through to
            // the connector parameters.
            if (diagSize > 0)
            {
                return diagSize;
            }

            IConnector eth0Connector = ParameterHelper.GetConnector(cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (eth0Connector != null)
            {
                // Offset and size are summed, each counted as 0 if its value does not parse.
                // Offset "100" with size "20" gives 120, and offset "100" with an empty size gives
                // 100.
                int diagOffsetInTarget = 0, diagSizeInTarget = 0;
                bool isGetIntValue = int.TryParse(
                    ParameterHelper.GetConnectorParameter(DiagAddrOffsetParameterId, eth0Connector).Value,
                    NumberStyles.Integer, CultureInfo.InvariantCulture, out diagOffsetInTarget);
                bool isGetIntSize = int.TryParse(
                    ParameterHelper.GetConnectorParameter(DiagSizeInTargetParameterId, eth0Connector).Value,
                    NumberStyles.Integer, CultureInfo.InvariantCulture, out diagSizeInTarget);

                return (isGetIntValue ? diagOffsetInTarget : 0) + (isGetIntSize ? diagSizeInTarget : 0);
            }

            // With no CPU connector the size is 0.
            return 0;
        }

        public static int GetRetainableMemoryOffset(this ICpuDevice cpu)
        {
            // Returns 0 when the parameter is absent, while a present but non-integer value makes
            // int.Parse throw; the retainable length and both persistent getters follow the same
            // pattern.
            IParameter8 parameter = ParameterHelper.GetParameter(RetainableOffsetParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (parameter != null)
            {
                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return 0;
        }

        public static int GetRetainableMemoryLength(this ICpuDevice cpu)
        {
            IParameter8 parameter = ParameterHelper.GetParameter(RetainableLengthParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (parameter != null)
            {
                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return 0;
        }

        public static int GetPersistentableMemoryOffset(this ICpuDevice cpu)
        {
            IParameter8 parameter = ParameterHelper.GetParameter(PersistentOffsetParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (parameter != null)
            {
                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return 0;
        }

        public static int GetPersistentableMemoryLength(this ICpuDevice cpu)
        {
            IParameter8 parameter = ParameterHelper.GetParameter(PersistentLengthParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (parameter != null)
            {
                return int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return 0;
        }

        public static IEnumerable<IExplicitConnector> GetEthernetConnectors(this ICpuDevice cpu)
        {
            // Only explicit connectors of Eth0ConnectorModuleType are returned.
            return ParameterHelper.GetExplicitConnectors(cpu.DeviceObject, Eth0ConnectorModuleType);
        }

        public static void SetEmbeddedFilesParameter(ILegacyVerifyContext context, int size, string value)
        {
            // Nothing is changed when the CPU referenced by the verify context belongs to no
            // configuration.
            Configuration configuration = Configuration.FindConfigurationForTarget(context.NextoCpuDeviceRef);
            if (configuration == null)
            {
                return;
            }

            ICpuDevice cpuDevice = (ICpuDevice)Configuration.FindDevice(context.NextoCpuDeviceRef);
            IEditorDevice device = context.Editors.GetEditorDevice(context.NextoCpuDeviceRef);
            // The connector id is found by the CPU's connector module type on the object fetched
            // with false. Every change below goes through GetConnector(connectorId, true), while
            // reads use false.
            int connectorId = device.GetObject(false).Connectors.GetConnector(cpuDevice.CPUConnectorModuleType).ConnectorId;
            IParameter parameter = device.GetConnector(connectorId, false).HostParameterSet.GetParameter(DiagFileParameterId);
            // An existing DiagFile parameter with a different value is removed so the add below
            // recreates it with the new value and array size; one with the same value is kept as
            // it is.
            if (parameter != null && parameter.Value != value)
            {
                device.GetConnector(connectorId, true).HostParameterSet.RemoveParameter(DiagFileParameterId);
            }

            // Adding only when absent keeps a single parameter under this id. The type is a byte
            // array of size elements, so size 4 declares std:ARRAY[0..3] OF BYTE, and the new
            // parameter's value is set to value.
            if (!device.GetConnector(connectorId, false).HostParameterSet.Contains(DiagFileParameterId))
            {
                device.GetConnector(connectorId, true)
                    .HostParameterSet.AddParameter(
                        DiagFileParameterId,
                        @"DiagFile",
                        AccessRight.ReadWrite,
                        AccessRight.None,
                        ChannelType.None,
                        string.Format(CultureInfo.InvariantCulture, @"std:ARRAY[0..{0}] OF BYTE", size - 1))
                    .Value = value;
            }
        }

        public static bool TryGetSettingValue(this ICpuDevice cpu, string sectionName, string settingName, out int settingValue)
        {
            // Starts as false with output 0, so a missing setting reports false and 0.
            bool isGetIntValue = false;
            settingValue = 0;

            // The setting is looked up by the device identification of the configuration's target
            // device, not by the CPU's own identification.
            object value = TargetDevice.GetTargetSetting(
                    cpu.Configuration.Target.DeviceObject.DeviceIdentification,
                    sectionName,
                    settingName);

            if (value != null)
            {
                // Uses int.TryParse on the value's string form; a non-integer setting returns
                // false with settingValue 0.
                isGetIntValue = int.TryParse(
                    value.ToString(),
                    out settingValue);
            }

            return isGetIntValue;
        }

        public static bool VerifyMappedPointsLimit(this ICpuDevice cpu, IVerifier verifier, int directMappingsCount = 0)
        {
            if (ConfigurationOptions.NotVerifyModbusMappings.Value)
            {
                return true;
            }

            bool isGetDirectPointsLimit = cpu.TryGetSettingValue(MasterConfigurationSectionName, DirectMaxPointSettingName, out int maxDirectPointValue);
            bool isGetPointsLimit = cpu.TryGetSettingValue(MasterConfigurationSectionName, MaxPointSettingName, out int maxPointValue);

            // Configured points are counted only when max_points exists; otherwise only
            // directMappingsCount can add to the total.
            int mappedPoints = isGetPointsLimit ? PointsVerifier.GetNumberOfPoints() : 0;

            // With a direct limit, the direct mappings are added, and the direct limit becomes the
            // bound only if max_points is absent. For example, max_points 100, max_direct_points
            // 50, 90 configured points and 20 direct mappings give 110 > 100, which is an error.
            // If neither setting exists, both sides are 0 and the check passes.
            if (isGetDirectPointsLimit)
            {
                maxPointValue = !isGetPointsLimit ? maxDirectPointValue : maxPointValue;
                mappedPoints += directMappingsCount;
            }

            if (mappedPoints > maxPointValue)
            {
                // The message text depends only on whether the direct limit exists; both texts are
                // formatted with the count and the bound.
                string msg = !isGetDirectPointsLimit ? CodeBase.Strings.PointsVerifier_LimitExceeded : Evsatro.Resources.Strings.ModuleDataBase_ValidationModbusMapping;
                string error = string.Format(CultureInfo.InvariantCulture, msg, mappedPoints, maxPointValue);
                // The error carries an empty Guid, so it is tied to no project object, and the
                // method returns false.
                verifier.SetMessageData(verifier.NotifyError(Guid.Empty, error), Guid.Empty);
                return false;
            }

            return true;
        }

        public static void VerifyMappingsLimit(this ICpuDevice cpu, IVerifier verifier)
        {
            if (ConfigurationOptions.NotVerifyModbusMappings.Value)
            {
                return;
            }

            // Without a max_mappings setting no check is done.
            bool isGetIntValue = cpu.TryGetSettingValue(MasterConfigurationSectionName, TotalMaxMappingsSettingName, out int maxValue);
            if (!isGetIntValue)
            {
                return;
            }

            // Counts devices among the map-rangeable objects under the CPU's meta object, using an
            // adapter built for those types.
            IEnumerable<Type> types = AP.TryGetMapRangeableTypes();
            IDeviceAdapter adapter = AP.DeviceAdapterFactory.Create(types);

            IEnumerable<_3S.ElreVia.Core.Objects.IMetaObjectStub> metaObjects = adapter.GetDeviceableObjectsFrom(Stubber.ToStub(cpu.MetaObject));
            int totalCount = adapter.CountDevices(metaObjects);

            // An equal count passes; only a count above max_mappings raises the error, and no
            // result is returned to the caller.
            if (totalCount > maxValue)
            {
                string error = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.CpuDataBase_MaxMappings, totalCount, maxValue);
                verifier.NotifyError(Guid.Empty, error);
            }
        }
    }
}
