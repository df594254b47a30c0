/*
 * Abstract holder that pairs an owning device with one Nevron connection point. Subclasses read
 * that point as a port or as a plug.
 */
using Nevron.Diagram;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers
{
  public abstract class ShapeConnector
  {
    private NConnectionPoint _connectionPoint;
    private DeviceBase _parent;

    protected ShapeConnector(DeviceBase owner, NConnectionPoint connectionPoint)
    {
      _parent = owner;
      _connectionPoint = connectionPoint;
    }

    public DeviceBase Parent
    {
      get
      {
        return _parent;
      }
    }

    /// <summary>
    /// Each property is a type test on the same point. A port yields null from Plug, a plug yields
    /// null from Port, and both are null otherwise.
    /// </summary>
    public NPort Port
    {
      get
      {
        return _connectionPoint as NPort;
      }
    }

    public NPlug Plug
    {
      get
      {
        return _connectionPoint as NPlug;
      }
    }
  }
}
