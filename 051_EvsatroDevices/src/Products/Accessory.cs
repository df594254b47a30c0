/*
 * Accessory product: a name and description, adding nothing to Product.
 */
namespace Evsatro.Devices.Products
{
    public class Accessory : Product
    {
        public Accessory(string name, string description)
            : base(name, description)
        {
        }
    }
}
