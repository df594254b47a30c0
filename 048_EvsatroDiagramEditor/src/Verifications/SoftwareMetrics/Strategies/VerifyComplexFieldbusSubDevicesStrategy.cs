/*
 * Supplies the software-metrics check with a used count and a limit for one metric. The limit is
 * the OEM sub-device maximum for the PLC's device identification. The used count is the number of
 * project devices whose identification type is 83 or 120.
 */
using System.Collections.Generic;
using System.Linq;
using CdsObjectsHelper.Objects;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.OemSettings;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies
{
    internal class VerifyComplexFieldbusSubDevicesStrategy : ISoftwareMetricVerificationStrategy
    {
        private readonly IFinder finder;
        private readonly IOemCommonFeatures oemCommonFeatures;

        public VerifyComplexFieldbusSubDevicesStrategy(
            IFinder finder,
            IOemCommonFeatures oemCommonFeatures)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));

            this.finder = finder;
            this.oemCommonFeatures = oemCommonFeatures;
        }

        public string ErrorMessage => Strings.VerifyComplexFieldbusSubDevicesError;

        public string InfoMessage => Strings.VerifyComplexFieldbusSubDevicesInfo;

        public int GetMaxCount() => this.oemCommonFeatures.GetSoftwareMetricsMaxComplexFieldbusSubDevicesCount(this.finder.PlcDeviceIdentification);

        public int GetUsedCount()
        {
            // Each matching device counts once, so types 83, 120, 120 and 64 give 3.
            HashSet<int> complexSubDeviceTypes = new HashSet<int>
            {
                83,
                120,
            };

            // Every device returned by GetAllDevices must convert to IDeviceObject so its type can
            // be read.
            return this.finder.GetAllDevices()
                .Select(x => x.To<IDeviceObject>().DeviceIdentification.Type)
                .Count(x => complexSubDeviceTypes.Contains(x));
        }
    }
}
