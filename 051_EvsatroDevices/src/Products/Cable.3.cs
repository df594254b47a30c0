namespace Evsatro.Devices.Products
{
    /// <summary>
    /// Specify a cable product.
    /// </summary>
    public class Cable : Product
    {
        /// <summary>
        /// Adds nothing to Product; the type itself marks a cable.
        /// </summary>
        public Cable(string name, string description) 
            : base(name, description)
        {
        }
    }
}
