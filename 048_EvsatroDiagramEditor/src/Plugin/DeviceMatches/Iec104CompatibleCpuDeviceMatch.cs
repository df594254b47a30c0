using System;
using System.Linq;
using CoDeSys.Controls;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObject.Modeling;

using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.Plugin.DeviceMatches
{
    /// <summary>
    /// A <see cref="IDeviceMatch"/> for devices compatible with IEC104.
    /// </summary>
    class Iec104CompatibleCpuDeviceMatch: IDeviceMatch
    {
        /// <summary>
        /// Ids of the controller models accepted as hosts for an IEC 104 connection.
        /// </summary>
        private static readonly string[] _validCpus = {
                                                           NX3005.DeviceIdentificationId,
                                                           NX3020.DeviceIdentificationId,
                                                           NX3030.DeviceIdentificationId
                                                       };

        /// <summary>
        /// Connector interface names looked for on those models; must stay in line with the CPU
        /// list.
        /// </summary>
        private static readonly string[] _validConnectors =
        {
            "Nexto.NX3005",
            "Nexto.NX3020",
            "Nexto.NX3030"
        };

        #region Implementation of IDeviceMatch

        /// <summary>
        /// Checks whether the device is a device on which an IEC104 device may be connected.
        /// </summary>
        /// <param name="deviceIdentification">The device identification.</param>
        /// <returns>
        /// Returns <c>true</c> if the device is compatible; otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="deviceIdentification"/> is <c>null</c>.
        /// </exception>
        public bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            // The id alone is not enough: a module identification with the same id is rejected, so
            // only the CPU itself matches.
            return _validCpus.Contains(deviceIdentification.Id) && !(deviceIdentification is IModuleIdentification); 
        }

        /// <summary>
        /// Finds a IEC104 connector in the <paramref name="connectorCollection"/>.
        /// </summary>
        /// <param name="connectorCollection">The connectors to search through.</param>
        /// <returns>An IEC104 connector.</returns>
        /// <remarks>
        /// May return <c>null</c> if no connector exists.
        /// </remarks>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="connectorCollection"/> is <c>null</c>.
        /// </exception>
        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            // Returns the first connector whose interface is listed; order in the collection
            // decides when several qualify.
            foreach(IConnector connector in connectorCollection.Cast<IConnector>())
            {
                if(_validConnectors.Contains(connector.Interface))
                    return connector;
            }
            // No listed interface found, so callers must handle null.
            return null;
        }

        #endregion
    }
}
