/*
 * Declares the NX9100 accessory by passing its code and label to AccessoryBase.
 */
namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9100 : DevicesBase.AccessoryBase
    {
        public NX9100()
            : base("NX9100", "Left Side Rack End")
        { }
    }
}
