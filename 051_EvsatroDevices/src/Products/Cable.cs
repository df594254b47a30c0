/*
 * Cable product: a name and description, with Product's comparison and equality.
 */
namespace Evsatro.Devices.Products
{
    public class Cable : Product
    {
        public Cable(string name, string description)
            : base(name, description)
        {
        }
    }
}
