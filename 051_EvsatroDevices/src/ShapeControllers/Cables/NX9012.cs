/*
 * Declares the NX9012 cable by passing its code and label to CableBase.
 */
namespace Evsatro.Devices.ShapeControllers.Cables
{
    public class NX9012 : DevicesBase.CableBase
    {
        public NX9012()
            : base("NX9012", "DB-25 to No Connector Termination Cable")
        { }
    }
}
