/*
 * Decides whether the project's PLC is a high-performance target: the finder supplies the PLC
 * device stub, and the devicer checks it against 4096 and the list of high-performance PLC ids.
 */
using _3S.ElreVia.Core.Objects;

using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Objects;

using CommunityToolkit.Diagnostics;

using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.NextoFeatures
{
    internal class NextoFeature : INextoFeature
    {
        private readonly IDevicer devicer;
        private readonly IFinder finder;

        public NextoFeature(IDevicer devicer, IFinder finder)
        {
            // Guard throws ArgumentNullException for a missing collaborator at construction.
            Guard.IsNotNull(devicer);
            Guard.IsNotNull(finder);

            this.devicer = devicer;
            this.finder = finder;
        }

        public bool IsHighPerformanceTarget()
        {
            IMetaObjectStub plcDevice = this.finder.PlcDeviceStub;
            return this.devicer.IsDevice(plcDevice, 4096,
                                         DeviceHelper.HighPerformancePlcsIds);
        }
    }
}
