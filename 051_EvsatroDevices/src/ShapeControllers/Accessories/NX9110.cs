/*
 * Declares the NX9110 accessory by passing its code and label to AccessoryBase.
 */
namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9110 : DevicesBase.AccessoryBase
    {
        public NX9110()
            : base("NX9110", "Side Opening Cover")
        { }
    }
}
