using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches
{
  /// <summary>
  /// Device matching base class for Nexto XF3 I/O modules.
  /// </summary>
  internal class XF3xxDeviceMatchBase : IDeviceMatch2
  {
    /// <summary>
    /// Checks is the <see cref="IDeviceIdentification"/> matches to the device.
    /// </summary>
    /// <param name="deviceIdentification">Device identification to match.</param>
    /// <returns>True if device identification matches Nexto XF device. Otherwise, false.</returns>
    public virtual bool IsMatch(IDeviceIdentification deviceIdentification)
    {
      // Default rule used by bindings that name this class directly; subclasses narrow it by
      // overriding.
      return AP.NextoXF.Looks.Cpu.IsDevice(deviceIdentification);
    }

    /// <summary>
    /// If device info has multiple connectors, tries to find proper connector based on proper connector information.
    /// </summary>
    /// <param name="connectorCollection">Collection of <see cref="IConnectorCollection">connectors</see> proper connectors to find.</param>
    /// <returns>Required connector.</returns>
    public IConnector FindConnector(IConnectorCollection connectorCollection)
    {
      // Takes the first "Nexto.IO" connector; items that are not IConnector are skipped, and the
      // result is null if none matches.
      return connectorCollection.OfType<IConnector>().Where(IsValidConnector).FirstOrDefault();
    }

    /// <summary>
    /// Checks is the connector is valid.
    /// </summary>
    /// <param name="connector">The connector to check.</param>
    /// <returns>True if connector is valid. Otherwise, false.</returns>
    public bool IsValidConnector(IConnector connector)
    {
      // Ordinal, case-sensitive string comparison.
      return connector.Interface == "Nexto.IO";
    }
  }
}
