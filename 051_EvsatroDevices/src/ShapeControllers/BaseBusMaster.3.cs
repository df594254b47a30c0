/*
 * Abstract base for bus-master devices. It restores no connections, and each shape it creates has
 * every protection flag set.
 */
using Nevron.Diagram;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers
{
  public abstract class BaseBusMaster : DeviceBase, IHasDeviceDescription
  {
    protected BaseBusMaster(int[] deviceCategories, string name, string description)
      : base(deviceCategories, name, description)
    {
    }

    /// <summary>
    /// Empty: bus masters restore no connections.
    /// </summary>
    public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
    {
    }

    public override NShape CreateNewShape(DeviceBase deviceBase)
    {
      // Ignores the deviceBase argument and builds the shape from this instance.
      NShape shape = base.CreateNewShape(this);
      shape.Protection = new NAbilities(AbilitiesMask.All);

      return shape;
    }
  }
}
