namespace Evsatro.Devices.Products
{
    /// <summary>
    /// Specify an accessory prouduct.
    /// </summary>
    public class Accessory : Product
    {
        /// <summary>
        /// Adds nothing to Product; the type itself marks an accessory.
        /// </summary>
        public Accessory(string name, string description)
            : base(name, description)
        {
        }
    }
}
