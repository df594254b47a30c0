/*
 * Declares the NX9102 accessory by passing its code and label to AccessoryBase.
 */
namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9102 : DevicesBase.AccessoryBase
    {
        public NX9102()
            : base("NX9102", "Backplane Connector Cover")
        { }
    }
}
