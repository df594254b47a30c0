/*
 * Declares the NX9101 accessory by passing its code and label to AccessoryBase.
 */
namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9101 : DevicesBase.AccessoryBase
    {
        public NX9101()
            : base("NX9101", "Right Side Rack End")
        { }
    }
}
