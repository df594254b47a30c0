/*
 * Applies the same matching rules as the CPU match above: a listed identification id that is not a
 * module identification, and the first connector whose interface string is listed. The class is
 * registered under a type GUID and implements both IInternalPointsDeviceMatch and IDeviceMatch
 * through the same two methods.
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
	[TypeGuid("{3a0e6ad6-1939-4ebb-b889-b91b1109fdca}")]
	internal class SupportedInternalPoints : IInternalPointsDeviceMatch, IDeviceMatch
	{
		private static readonly string[] _validCpus =
		{
			NX3005.DeviceIdentificationId,
			NX3008.DeviceIdentificationId,
			NX3020.DeviceIdentificationId,
			NX3030.DeviceIdentificationId,
            Evsatro.Devices.ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId
        };

		private static readonly string[] _validConnectors = new[]
		{
			"Nexto.NX3005",
			"Nexto.NX3008",
			"Nexto.NX3020",
			"Nexto.NX3030",
            "Nexto.XP340"
		};

		/// <summary>
		/// A listed id reported by an IModuleIdentification does not match.
		/// </summary>
		public bool IsMatch(IDeviceIdentification deviceIdentification) =>
			_validCpus.Contains(deviceIdentification.Id) && !(deviceIdentification is IModuleIdentification);

		public IConnector FindConnector(IConnectorCollection connectorCollection)
		{
			foreach (IConnector connector in connectorCollection)
			{
				// The comparison is exact, and the first hit in enumeration order wins; null means
				// no connector qualified.
				if (_validConnectors.Contains(connector.Interface))
				{
					return connector;
				}
			}

			return null;
		}
	}
}
