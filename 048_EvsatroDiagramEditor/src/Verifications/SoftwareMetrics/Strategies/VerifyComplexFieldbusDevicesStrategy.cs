/*
 * Supplies the software-metrics check with a used count and a limit for one metric. The limit
 * comes from the OEM features for the PLC's device identification. The used count is the number of
 * project devices whose identification type is in a fixed set.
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
    internal class VerifyComplexFieldbusDevicesStrategy : ISoftwareMetricVerificationStrategy
    {
        private readonly IFinder finder;
        private readonly IOemCommonFeatures oemCommonFeatures;

        public VerifyComplexFieldbusDevicesStrategy(
            IFinder finder,
            IOemCommonFeatures oemCommonFeatures)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));

            this.finder = finder;
            this.oemCommonFeatures = oemCommonFeatures;
        }

        public string ErrorMessage => Strings.VerifyComplexFieldbusDevicesError;

        public string InfoMessage => Strings.VerifyComplexFieldbusDevicesInfo;

        public int GetMaxCount() => this.oemCommonFeatures.GetSoftwareMetricsMaxComplexFieldbusDevicesCount(this.finder.PlcDeviceIdentification);

        public int GetUsedCount()
        {
            // Only membership decides, and each matching device counts once, so types 64, 64, 100
            // and 12 give 3.
            HashSet<int> complexDeviceTypes = new HashSet<int>
            {
                64,
                80,
                100,
            };

            // Every device returned by GetAllDevices must convert to IDeviceObject so its type can
            // be read.
            return this.finder.GetAllDevices()
                .Select(x => x.To<IDeviceObject>().DeviceIdentification.Type)
                .Count(x => complexDeviceTypes.Contains(x));
        }
    }
}
