using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// No Connector Termination Cable for HMI's.
    /// </summary>
    public class NX9011 : CableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9011"/> class.
        /// </summary>
        public NX9011()
            : base("NX9011", "DB-9 to No Connector Termination Cable")
        {
        }
    }
}
