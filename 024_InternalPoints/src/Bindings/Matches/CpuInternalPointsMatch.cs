/*
 * Forwards internal-points device matching to an IDeviceMatch read once from the engine's OEM
 * customization under the InternalPoints/DeviceMatch key. Both public methods use one static
 * instance shared by every CpuInternalPointsMatch. When no value is configured, a stub that
 * matches no device and finds no connector is used instead.
 */
using System;
using CodeBase.DeviceBinding;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace InternalPoints.Bindings.Matches
{
    internal class CpuInternalPointsMatch : IDeviceMatch
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Lazy<IDeviceMatch> _deviceMatch = new Lazy<IDeviceMatch>(() =>
        {
            var oemCustomization = (SystemInstances.Engine as IEngine3).OEMCustomization;
            var value = (IDeviceMatch) oemCustomization.GetValue("InternalPoints", "DeviceMatch") ??
                        new EmptyDeviceMatch();
            return value;
        });

        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            return _deviceMatch.Value.FindConnector(connectorCollection);
        }

        public bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            return _deviceMatch.Value.IsMatch(deviceIdentification);
        }

        private class EmptyDeviceMatch : IDeviceMatch
        {
            public IConnector FindConnector(IConnectorCollection connectorCollection)
            {
                return null;
            }

            public bool IsMatch(IDeviceIdentification deviceIdentification)
            {
                return false;
            }
        }
    }
}
