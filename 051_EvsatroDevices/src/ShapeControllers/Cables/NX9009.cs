using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// Cable for connecting to NETO (COM 1) or on Modules CPUs/NOM.
    /// </summary>
    public class NX9009 : CableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9009"/> class.
        /// </summary>
        public NX9009()
            : base("NX9009", "RS-232 Nexto CPU (COM 1) to Generic Device Modules (Female) Cable")
        {
        }
    }
}
