/*
 * Recognizes a fixed set of CPU devices by identification id and chooses the connector to bind on
 * such a device. IsMatch and FindConnector share nothing but the two static lists and are not
 * linked: a matching device is not checked for a listed connector, and FindConnector accepts any
 * collection.
 */
using System.Linq;
using CodeBase.DeviceBinding;
using InternalPoints;
using _3S.ElreVia;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.DeviceMatches
{
    internal class Iec104CompatibleCpuDeviceMatch : IDeviceMatch
    {
        private static readonly string[] ValidCpus = new string[]
        {
            NX3005.DeviceIdentificationId,
            NX3008.DeviceIdentificationId,
            NX3020.DeviceIdentificationId,
            NX3030.DeviceIdentificationId,
            Evsatro.Devices.ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId
        };

        private static readonly string[] ValidConnectors = new[]
        {
            "Nexto.NX3005",
            "Nexto.NX3008",
            "Nexto.NX3020",
            "Nexto.NX3030",
            "Nexto.XP340"
        };

        /// <summary>
        /// Both conditions must hold, so a module identification that reports one of the listed ids
        /// is still rejected.
        /// </summary>
        public bool IsMatch(IDeviceIdentification deviceIdentification) =>
            ValidCpus.Contains(deviceIdentification.Id) && !(deviceIdentification is IModuleIdentification);

        /// <summary>
        /// Scans in collection order and returns the first connector whose Interface exactly equals
        /// a listed string; returns null when none does, including for an empty collection.
        /// </summary>
        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            foreach (IConnector connector in connectorCollection)
            {
                if (ValidConnectors.Contains(connector.Interface))
                {
                    return connector;
                }
            }

            return null;
        }
    }
}
