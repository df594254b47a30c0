/*
 * Declares the NX9121 accessory by passing its code and label to AccessoryBase.
 */
namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9121 : DevicesBase.AccessoryBase
    {
        public NX9121()
            : base("NX9121", "36-mm Module I/O Label")
        { }
    }
}
