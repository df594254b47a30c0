/*
 * A connector on the plug side. Connection checks go to the parent device with the inward
 * connector passed first.
 */
using Nevron.Diagram;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers
{
  public class OutwardConnector : ShapeConnector
  {
    public OutwardConnector(DeviceBase owner, NConnectionPoint connectionPoint)
      : base(owner, connectionPoint)
    {
    }

    /// <summary>
    /// Only stored here; nothing in this class reads it.
    /// </summary>
    public bool IgnorePlug { get; set; }

    public bool CanConnectTo(InwardConnector inwardConnector)
    {
      return Parent.CanConnect(inwardConnector, this);
    }
  }
}
