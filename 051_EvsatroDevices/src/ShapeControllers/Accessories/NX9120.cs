/*
 * Declares the NX9120 accessory by passing its code and label to AccessoryBase.
 */
namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9120 : DevicesBase.AccessoryBase
    {
        public NX9120()
            : base("NX9120", "18-mm Module I/O Label")
        { }
    }
}
