/*
 * Defines Accessory, a Product built only from a name and a description.
 */
namespace Evsatro.Devices.Products
{
    public class Accessory : Product
    {
        public Accessory(string name, string description) : base(name, description)
        {
        }
    }
}
