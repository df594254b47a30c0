using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// RS-232 Cable for connecting a Nexto CPU (COM 1) to an IBM PC.
    /// </summary>
    public class NX9008 : CableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9008"/> class.
        /// </summary>
        public NX9008()
            : base("NX9008", "RS-232 Nexto CPU (COM 1) to IBM PC (male) Cable")
        {
        }
    }
}
