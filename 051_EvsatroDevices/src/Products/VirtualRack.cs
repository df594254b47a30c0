namespace Evsatro.Devices.Products
{
    /// <summary>
    /// This class represents a virtual rack.
    /// </summary>
    public class VirtualRack : Rack
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualRack"/> class.
        /// </summary>
        public VirtualRack()
            : base(string.Empty, string.Empty, default(int), default(int))
        {
        }
    }
}
