using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// RS-232 / RS-485 Cable for NOM (COM 1) for connecting to Weldera HMI H Series.
    /// </summary>
    public class NX9010 : CableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9010"/> class.
        /// </summary>
        public NX9010()
            : base("NX9010", "RS-232/ RS-485 Nexto CPU (COM 1) to H Series IHM Cable")
        {
        }
    }
}
